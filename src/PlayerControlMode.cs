using UnityEngine;

/// <summary>
/// How the car is steered: steer buttons, tilting the device or the steering wheel (the default, 2).
/// </summary>
public enum PlayerControlMode
{
	BUTTONS,
	TILT,
	WHEEL,
}
