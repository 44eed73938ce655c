/*
 * Advances a shared static horizontal offset at offsetShiftY per second while not replaying and
 * while IsEnable is set, wrapping it back below 1.
 */
using UnityEngine;

public class PathDoorChange : MonoBehaviour {

	public Material over01;

	public float offsetShiftY=0.1f;
	public static float offsetX=0f;
	
	private static bool isEnable=true;
	
	public static Color enableColor = new Color(0f, 1f, 0.16f, 1f);
	public static Color disenableColor = new Color(0.89f, 0.286f, 0f, 1f);
	

	public static bool IsEnable {
		get {
			return isEnable;
		}
		set {
			isEnable = value;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if((GameConfig.PlayerState!=PlayerState.Replay)&&IsEnable){
			// Wrap example: 0.98 plus 0.1 × 0.5 s gives 1.03, which drops to 0.03.
			if ((offsetX+= offsetShiftY*Time.deltaTime)>1) {
				offsetX--;
			}
		}
	}
	
	public void SetTextureOffset(float offset){
	}
}
