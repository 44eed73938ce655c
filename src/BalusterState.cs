/*
 * Three baluster states, Open, Close and Wait, numbered 0 to 2.
 */
using UnityEngine;

public enum BalusterState
{
	Open,
	Close,
	Wait
}
