/*
 * Reads sideways device tilt each frame while IsEnable is set, which starts false, and publishes
 * it as OutputValue between -1 and 1. The gyroscope's gravity is preferred; without a gyroscope,
 * accelerometer x is doubled and clamped the same way, and with neither sensor the last value
 * stays.
 */
using UnityEngine;

public class TiltInput : MonoBehaviour
{
	private bool isEnable = false;
	public float OutputValue
	{
		get { return outputValue; }
		set { outputValue = value; }
	}
	public bool IsEnable
	{
		get { return isEnable; }
		set { isEnable = value; }
	}

	private Gyroscope gyro;
	private bool hasGyro;
	private float outputValue;

	private void Start()
	{
		hasGyro = SystemInfo.supportsGyroscope;
		if (hasGyro)
		{
			gyro = Input.gyro;
			gyro.enabled = true;
		}
	}

	private void Update()
	{
		if (isEnable)
		{
			if (hasGyro)
			{
				// Gyro gravity x runs -1..1; doubling and clamping gives a 0.5 tilt → ±1.
				float gVectorX = gyro.gravity.x;
				gVectorX *= 2;
				if (gVectorX > 1)
				{
					gVectorX = 1;
				}
				outputValue = Mathf.Clamp(gVectorX, -1f, 1f);
			}else
			{
				if (SystemInfo.supportsAccelerometer)
				{
					float gVectorX = Input.acceleration.x * 2;
					if(gVectorX > 1)
					{
						gVectorX = 1;
					}
					outputValue = Mathf.Clamp(gVectorX, -1f, 1f);
				}
			}
		}

	}
}
