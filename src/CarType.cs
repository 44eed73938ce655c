/*
 * Explicit values: car1 and CAR_C are 0, TypeNUM and CAR_MAXNUM are 1.
 */
using UnityEngine;

public enum CarType
{
	car1,
	car2 = 2,
	car3 = 3,
	TypeNUM = 1,
	CAR_C = car1,
	CAR_MAXNUM = TypeNUM,
}
