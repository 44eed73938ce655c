/*
 * Holds wheel transforms; its replay hook applies nothing from the frame.
 */
using UnityEngine;

public class PlayerTrailerMode : MonoBehaviour
{
    public Transform[] wheels;

    public void SetReplayInfo(ReplayInformation replayInfo)
    {
    }
}
