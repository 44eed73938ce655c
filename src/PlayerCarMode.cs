/*
 * Poses a display copy of the car from one replay frame: body world position and rotation, then
 * each wheel's local pose by index. wheels must hold at least as many entries as the frame.
 */
using UnityEngine;

public class PlayerCarMode : MonoBehaviour
{
    public Transform[] wheels;

    public void SetReplayInfo(ReplayInformation replayInfo)
    {
        transform.position = replayInfo.playerCarBadyInfo.position;
        transform.rotation = replayInfo.playerCarBadyInfo.rotation;


        for (int i = 0; i < replayInfo.wheelsRotation.Length; ++i)
        {
        	wheels[i].localRotation = replayInfo.wheelsRotation[i].rotation;
            wheels[i].localPosition = replayInfo.wheelsRotation[i].position;
        }
    }
}
