/*
 * Two movement directions, Forword and Back; Length counts them, 2.
 */
using UnityEngine;

public enum AutoMaticState
{
	Forword,
	Back,
	Length,
}
