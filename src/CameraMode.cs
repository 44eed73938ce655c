/*
 * Two camera modes, FOLLOW as 0 and CAR_IN as 1.
 */
using UnityEngine;

public enum CameraMode
{
	FOLLOW,
	CAR_IN,
}
