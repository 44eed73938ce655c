/*
 * Draws one path point as two cubes whose materials come from the manager according to its state,
 * with its BoxCollider on only while the point is enabled. When an object on the PlayerCar layer
 * enters while the point is enabled, it reports pathIndex to the manager's sendInformation and
 * plays a sound. PathManager must be set before any shown state is applied, since that reads the
 * manager's materials.
 */
using UnityEngine;



public class PathPointNew : MonoBehaviour {

	/// <summary>
	/// Set by the manager in Awake from the child order.
	/// </summary>
	public int pathIndex;

	public Transform cubeDown;
	
	public Transform cubeUV;

	PathManagerNew pathManager;

	public PathManagerNew PathManager
	{
		get {
			return pathManager;
		}
		set {
			pathManager=value;
		}
	}

	private PathPointState pathPointState;
	public PathPointState PathPointState
	{
		get
		{
			return pathPointState;
		}
		set
		{
			// Assigning the property also updates renderers and collider.
			ReplacePathPointState(value);
		}
	}

	void Update ()
	{	
	}

	public void ReplacePathPointState(PathPointState state)
	{
		pathPointState = state;
		switch (state) {
		case PathPointState.Hidden:
			SetHidden ();
			break;
		case PathPointState.ShowAndDisabled:
			SetShowAndDisabled ();
			break;
		case PathPointState.ShowAndEnabled:
			SetShowAndEnabled ();
			break;
		}
	}

	void SetHidden ()
	{
		// The collider is left as it was, so the state check in OnTriggerEnter is what stops a
		// hidden point reporting again.
		cubeDown.GetComponent<Renderer> ().enabled = false;
		cubeUV.GetComponent<Renderer> ().enabled = false;
	}

	void SetShowAndEnabled ()
	{
		cubeDown.GetComponent<Renderer> ().sharedMaterial = pathManager.GreenDown_Material;
		cubeUV.GetComponent<Renderer> ().sharedMaterial = pathManager.GreenUV_Material;
		cubeDown.GetComponent<Renderer> ().enabled = true;
		cubeUV.GetComponent<Renderer> ().enabled = true;
		// Only the green point can be triggered; the red state turns this collider off.
		transform.GetComponent<BoxCollider>().enabled=true;
	}

	void SetShowAndDisabled ()
	{
		cubeDown.GetComponent<Renderer> ().sharedMaterial = pathManager.RedDown_Material;
		cubeUV.GetComponent<Renderer> ().sharedMaterial = pathManager.RedUV_Material;
		cubeDown.GetComponent<Renderer> ().enabled = true;
		cubeUV.GetComponent<Renderer> ().enabled = true;
		transform.GetComponent<BoxCollider>().enabled=false;
	}

	public void SetTextureOffset(Material material,float offset){
		// Sets the main texture's vertical tiling scale, not its offset, and since materials are
		// shared, every renderer using this material changes.
		material.SetTextureScale("_MainTex",new Vector2(1,offset));
	}

	void OnTriggerEnter (Collider other)
	{
		// Logs the layer name of every collider that enters, not only the car's.
		Debug.Log (LayerMask.LayerToName (other.gameObject.layer));
		if (pathPointState == PathPointState.ShowAndEnabled && (other.gameObject.layer == LayerMask.NameToLayer ("PlayerCar"))) {
			pathManager.sendInformation (pathIndex);
			Singleton<SoundControl>.instance.PlaySound(SoundEnum.TeachOut);
		}
	}
}
