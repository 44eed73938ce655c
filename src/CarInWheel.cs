/*
 * Turns a steering-wheel model about one chosen local axis to follow the steer input, keeping the
 * other two angles.
 */
using UnityEngine;

public class CarInWheel : MonoBehaviour {

	public CarInWheelAxie _carInWheelAxie;
	void Update()
	{
		switch(_carInWheelAxie)
		{
		case CarInWheelAxie.X:
			// The angle is absolute, not accumulated: an input of 1 sets 540 degrees.
			transform.localRotation=Quaternion.Euler(TouchUIManager.Instance().GetSteerInput()*540,transform.localRotation.eulerAngles.y,transform.localRotation.eulerAngles.z);			
			break;
		case CarInWheelAxie.Y:			
			transform.localRotation=Quaternion.Euler(transform.localRotation.eulerAngles.x,TouchUIManager.Instance().GetSteerInput()*540,transform.localRotation.eulerAngles.z);			
			break;
		case CarInWheelAxie.Z:			
			transform.localRotation=Quaternion.Euler(transform.localRotation.eulerAngles.x,transform.localRotation.eulerAngles.y,TouchUIManager.Instance().GetSteerInput()*540);			
			break;
			
		}
	}
}
