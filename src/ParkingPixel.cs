/*
 * An invisible marker that counts toward parking progress. Each one adds to the total in Start,
 * and the covered count rises and falls as a Noindent-layer collider enters or leaves it.
 */
using UnityEngine;

public class ParkingPixel : MonoBehaviour {

	// Use this for initialization

	void Start () {
		GetComponent<Renderer> ().enabled = false;
		PlayerCarTriggers.ProgressNum ++ ;
	}

	//碰撞到观察者方法
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Noindent"))
		{
            PlayerCarTriggers.CurrentProgress ++;
		}
	}
	void OnTriggerExit(Collider other){
		if (other.gameObject.layer == LayerMask.NameToLayer("Noindent"))
		{
            PlayerCarTriggers.CurrentProgress --;
		}
	}
}
