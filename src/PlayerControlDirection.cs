using UnityEngine;

/// <summary>
/// The side the pedals sit on, stored as 0 and 1.
/// </summary>
public enum PlayerControlDirection
{
	LEFT,
	RIGHT,
}
