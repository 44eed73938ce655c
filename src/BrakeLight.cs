using UnityEngine;

public class BrakeLight : MonoBehaviour {

	public GameObject frontLightO;
	public GameObject frontLightI;

	public GameObject rearUpLightO;
	public GameObject rearUpLightI;

	public GameObject rearDownLightO;
	public GameObject rearDownLightI;

	// Use this for initialization
	void Start () {
		ControlFrontLight (false);
		ControlRearLight (false);
	}

	/// <summary>
	/// 控制前灯
	/// </summary>
	/// <param name="open">If set to <c>true</c> open.</param>
	public void ControlFrontLight(bool open){
		frontLightI.SetActive (open);
		frontLightO.SetActive (!open);
	}

	/// <summary>
	/// 控制后尾赋
	/// </summary>
	/// <param name="open">If set to <c>true</c> open.</param>
	public void ControlRearLight(bool open){
		rearDownLightI.SetActive (open);
		rearDownLightO.SetActive (!open);
		rearUpLightI.SetActive (open);
		rearUpLightO.SetActive (!open);
	}
		
	
	// Update is called once per frame
	public void Update () {
		// Any brake input above zero lights the rear; the MinBrakeValue threshold is not used
		// here.
		if(TouchUIManager.Instance().getBrakeInput() > float.Epsilon){
			ControlRearLight (true);
		}else{
			ControlRearLight (false);
		}
	}
}
