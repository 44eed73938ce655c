using UnityEngine;

public class DirectWheelRotation : MonoBehaviour {

    public Transform wheel;

    /// <summary>
    /// The steer range minus one to one turns the wheel 540 degrees each way.
    /// </summary>
    private float wheelRotate = 180 * 3;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Skips the frame while no TouchUIManager has set its instance.
        if (TouchUIManager.Instance()) { 

        wheel.localRotation = Quaternion.Euler(0, TouchUIManager.Instance().GetSteerInput() * wheelRotate, 0);
        }
    }
}
