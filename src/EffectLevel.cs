/*
 * Three effect levels, Fast, Simple and Good, valued 0, 1 and 2.
 */
using UnityEngine;

public enum EffectLevel
{
	Fast,
	Simple,
	Good,
}
