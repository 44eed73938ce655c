using UnityEngine;

/// <summary>
/// Simple rotation script for use with Act examples. 
/// 
/// This expects the object its attached to to be the one you want to rotate.
/// </summary>
public class ActRotatorExample : MonoBehaviour {

	/// <summary>
	/// Rotation speed in degrees per second. 
	/// </summary>
	[Range(1,100)]
	public float speed = 5.0f;

	void Update () {
		// The same speed is applied on all three axes, in degrees per second, independent of frame
		// rate.
		this.transform.Rotate(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
	}
}
