/*
 * Shows a path point as four circle renderers whose materials and visibility follow its
 * PathPointState, taking the red or green materials from a shared PathCircleManager. Each frame it
 * turns circle1 and circle2 in opposite directions by the manager's RotationAngle. When an object
 * on the PlayerCar layer enters its trigger while the point is enabled, it reports pathIndex to
 * the manager and plays a sound. The manager must be assigned through PathCircleManager before the
 * first Update or any shown state, since both read it.
 */
using UnityEngine;



public class PathCirclePoint : MonoBehaviour
{


	/// <summary>
	/// Index passed to the manager's SendInformation when the car reaches this point.
	/// </summary>
	public int pathIndex;

	public Transform circle1;
	public Transform circle1_1;
	public Transform circle2;
	public Transform circle2_1;

	PathCircleManager pathCircleManager;

	public PathCircleManager PathCircleManager {
		get {
			return pathCircleManager;
		}
		set {
			pathCircleManager = value;
		}
	}

	private PathPointState pathPointState;
	public PathPointState PathPointState {
		get {
			return pathPointState;
		}
		set {
			// The setter applies the visuals too, so assigning the property is the same as calling
			// ReplacePathPointState.
			ReplacePathPointState (value);
		}
	}

	void Update ()
	{
		
		SetRotation (pathCircleManager.RotationAngle);
	}

	public void ReplacePathPointState (PathPointState state)
	{
		// The state is stored first, so a value outside the three cases is kept with no visual
		// change.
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

	protected void SetHidden ()
	{
		// Only the renderers are turned off; materials keep their last colour and are reassigned
		// when the point is shown again.
		circle1.GetComponent<Renderer> ().enabled = false;
		circle2.GetComponent<Renderer> ().enabled = false;
		circle1_1.GetComponent<Renderer> ().enabled = false;
		circle2_1.GetComponent<Renderer> ().enabled = false;
	}

	protected void SetShowAndEnabled ()
	{
		// Circles 1 and 1_1 share the first material, 2 and 2_1 the second; sharedMaterial uses
		// the manager's assets directly rather than per-renderer copies.
		circle1.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Green1_Material;
		circle2.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Green2_Material;
		circle1_1.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Green1_Material;
		circle2_1.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Green2_Material;
		circle1.GetComponent<Renderer> ().enabled = true;
		circle2.GetComponent<Renderer> ().enabled = true;
		circle1_1.GetComponent<Renderer> ().enabled = true;
		circle2_1.GetComponent<Renderer> ().enabled = true;
	}

	protected void SetShowAndDisabled ()
	{
		circle1.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Red1_Material;
		circle2.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Red2_Material;
		circle1_1.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Red1_Material;
		circle2_1.GetComponent<Renderer> ().sharedMaterial = pathCircleManager.Red2_Material;
		circle1.GetComponent<Renderer> ().enabled = true;
		circle2.GetComponent<Renderer> ().enabled = true;
		circle1_1.GetComponent<Renderer> ().enabled = true;
		circle2_1.GetComponent<Renderer> ().enabled = true;
	}

	private void SetRotation (float angle)
	{
		// Only yaw is replaced, and x and z are read back, so any scene tilt survives; circle2
		// gets the negated angle, e.g. 30 gives yaws 30 and -30, while the _1 circles are not
		// turned here.
		circle1.localRotation = Quaternion.Euler (circle1.localRotation.eulerAngles.x, pathCircleManager.RotationAngle, circle1.localRotation.eulerAngles.z);
		circle2.localRotation = Quaternion.Euler (circle2.localRotation.eulerAngles.x, -pathCircleManager.RotationAngle, circle2.localRotation.eulerAngles.z);

	}

	void OnTriggerEnter (Collider other)
	{
		// Red and hidden points ignore contact, and so does anything not on the PlayerCar layer.
		if (pathPointState == PathPointState.ShowAndEnabled && (other.gameObject.layer == LayerMask.NameToLayer ("PlayerCar"))) {
			pathCircleManager.SendInformation (pathIndex);
			Singleton<SoundControl>.instance.PlaySound (SoundEnum.TeachOut);
		}
	}
}
