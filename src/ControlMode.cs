/*
 * Fly is 0, Car is 1, and Length equals 2, their count.
 */
using UnityEngine;

public enum ControlMode
{
	Fly,
	Car,
	Length,
}
