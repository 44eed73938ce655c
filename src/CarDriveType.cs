/*
 * Front, rear or four-wheel drive; without a modifier the enum is internal.
 */
using UnityEngine;

enum CarDriveType
{
    FrontWheelDrive,
    RearWheelDrive,
    FourWheelDrive
}
