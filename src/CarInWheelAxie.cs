/*
 * Names one of three axes, X, Y or Z, as 0 to 2.
 */
using UnityEngine;

public enum CarInWheelAxie
{
   X,
   Y,
   Z,
}
