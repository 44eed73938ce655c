/*
 * Plays an intro camera fly-in to the player car. Start finds the camera, controller and car
 * point, hides the UI, turns off the follow camera and builds a three-point path. BeginCruise
 * moves the camera along it while looking at the car, and CameraFade dips to black near the end.
 * OnComplete hands control back to the follow camera, UI and play state.
 */
using UnityEngine;

[AddComponentMenu("NGUI/WalkCircle")]
public class WalkPath : MonoBehaviour {
	public GameObject m_controller;
	public GameObject m_camera;
	public GameObject m_lookAt;
	public CameraFade fade;
	public Vector3[] path;

	public float m_walkTime = 4;
	
	// Use this for initialization
	void Start () 
	{
		m_camera = GameObject.Find("FollowCamera(Clone)");
		m_controller = GameObject.Find("CarController(Clone)");
		m_lookAt = GameObject.Find ("PlayerCarPosition");
		path = new Vector3[3];
		
		HideUI ();
		m_camera.GetComponent<FollowCamera>().enabled = false;
		
		transform.GetComponent<iTweenPath> ().nodeCount = 3;
		
		// The rotation comes from the car point's local angles, so the fixed offsets below turn to
		// stay behind it whichever way it faces.
		Quaternion rotation = Quaternion.Euler(m_lookAt.transform.localEulerAngles.x,
		                                       m_lookAt.transform.localEulerAngles.y,
		                                       m_lookAt.transform.localEulerAngles.z);
		
		
		Vector3 temp = new Vector3 (0, 10, -10);
		
		temp = rotation*temp; 
		
		// Each point is the car position plus a rotated offset: (0,10,-10), then (0,5,-5), then
		// (0,4,-5). For an unrotated car the camera ends 4 up and 5 back.
		path [0] = new Vector3 (m_lookAt.transform.localPosition.x+temp.x,
		                        m_lookAt.transform.localPosition.y+temp.y,
		                        m_lookAt.transform.localPosition.z+temp.z); 
		
		Debug.Log (path[0]);
		temp = new Vector3 (0, 5, -5);
		temp = rotation*temp;
		path [1] = new Vector3 (m_lookAt.transform.localPosition.x+temp.x,
		                        m_lookAt.transform.localPosition.y+temp.y,
		                        m_lookAt.transform.localPosition.z+temp.z); 
		temp =new Vector3 (0, 4, -5);
		temp = rotation*temp;
		path [2] = new Vector3 (m_lookAt.transform.localPosition.x+temp.x,
		                        m_lookAt.transform.localPosition.y+temp.y,
		                        m_lookAt.transform.localPosition.z+temp.z); 

		// This replaces the 4-second default and any inspector value before the fly-in starts.
		m_walkTime = 5;
		
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameCruise;
		
		fade = this.gameObject.AddComponent<CameraFade> ();
		
		BeginCruise ();
		
		
	}
	
	public void BeginCruise()
	{
		
		checkValue ();
		m_camera.transform.localPosition = path [0];
		LookAtIt ();
		
		// iTween uses scaled time, so any other time scale would stretch or shrink the move.
		if(Time.timeScale != 1)
		{
			Time.timeScale = 1;
		}
		iTween.MoveTo (m_camera, iTween.Hash ("path", path, "looktarget", m_lookAt.transform, "up", m_camera.transform.up, "time", m_walkTime,
		                                      "oncomplete", "OnComplete", "oncompletetarget", this.gameObject, "easetype", "linear"));
		fade.Invoke ("FirstFadeOut", 0);
		// FadeIn starts m_fadeInTime before the move ends, e.g. 5 - 1 = 4 seconds. The screen is
		// dark as the camera arrives and clears during the handover.
		fade.Invoke ("FadeIn", m_walkTime - fade.m_fadeInTime);
		
	}
	[ContextMenu("Look at it!")]
	public void LookAtIt()
	{
		checkValue ();
		m_camera.transform.LookAt (m_lookAt.transform.position);
	}
	
	/// <summary>
	/// Finds again any reference that is null or destroyed, looking it up by object name.
	/// </summary>
	void checkValue()
	{
		if (m_camera == null) {
			m_camera = GameObject.Find ("FollowCamera(Clone)");
		}
		
		if (m_controller == null) {
			m_controller = GameObject.Find ("CarController(Clone)");
		}
		
		if (m_lookAt == null) {
			m_lookAt = GameObject.Find ("PlayerCarPosition");
		}
	}
	
	public void HideUI()
	{
		checkValue ();
		if (m_controller != null) {
			m_controller.SetActive (false);
		}
		
		if (GameUIManager.instance != null) {
			GameUIManager.instance.gameObject.SetActive (false);
		}
	}
	
	public void ShowUI()
	{
		checkValue ();
		
		
		if (m_controller != null) {
			m_controller.SetActive (true);
		}
		
		if (GameUIManager.instance != null) {
			GameUIManager.instance.gameObject.SetActive (true);
		}
		
	}
	
	public void OnComplete()
	{
		
		m_camera.GetComponent<FollowCamera>().enabled = true;
		ShowUI ();
		GameUIManager.instance.OnFinishWalkPath ();
		Player.Instance().LoadCameraRotation();
        GameConfig.PlayerState = PlayerState.Play;
	}
}
