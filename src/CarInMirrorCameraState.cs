/*
 * Three states, In, Out and Wait, numbered 0 to 2.
 */
using UnityEngine;

public enum CarInMirrorCameraState
{
	In,
	Out,
	Wait,
}
