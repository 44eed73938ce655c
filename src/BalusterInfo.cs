/*
 * Pairs a float X rotation with an Open, Close or Wait state.
 */
using UnityEngine;

public struct BalusterInfo
{
	public float rotationX;
	public BalusterState balusterState;
}
