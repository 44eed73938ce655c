/*
 * Holds one recorded replay frame. ObjectInfo pairs a rotation with a position, and
 * ReplayInformation bundles car body pose, wheel poses, path point states, parking UV, countdown,
 * balusters and camera distance. Player builds one per physics step in Play and feeds them back
 * during replay.
 */
using UnityEngine;

public struct ObjectInfo
{
    public Quaternion rotation;
    public Vector3 position;
}

/// <summary>
/// ／／프레임 정보
/// </summary>
public class ReplayInformation{
    public ObjectInfo playerCarBadyInfo;
    /// <summary>
    /// Local wheel poses, in the car's wheel order.
    /// </summary>
    public ObjectInfo[] wheelsRotation;
    public PathPointState[] pathPointStates;
    public float pathPointRotationAngle;
    public float pathPointUV;
    public float parkingPlaceUV;
    /// <summary>
    /// Whole seconds, floored when recorded.
    /// </summary>
    public int gameTime;

    public float cameraDis;
    //**Baluster info**
    public BalusterInfo[] balusterInfos;

    /// <summary>
    /// Arrays are stored as given, not copied; Player passes freshly built arrays for each frame.
    /// </summary>
    public ReplayInformation(ObjectInfo carbody,
                             ObjectInfo[] _wheelsRotation,
                             PathPointState[] _pathPointStates,
                             float _parkingPlaceUV,
                             int _gametime,
                             BalusterInfo[] _balusterInfos,
                             float pathRotationAngle,
                             float dis
        )
    {
        playerCarBadyInfo = carbody;
        wheelsRotation = _wheelsRotation;
        pathPointStates = _pathPointStates;
        parkingPlaceUV = _parkingPlaceUV;
        gameTime = _gametime;
        balusterInfos = _balusterInfos;
        pathPointRotationAngle = pathRotationAngle;
        cameraDis = dis;
    }

    /// <summary>
    /// Reports only the body pose.
    /// </summary>
    public override string ToString()
    {
        return " playerCarBadyInfo.position " + playerCarBadyInfo.position.ToString()
             + " playerCarBadyInfo.rotation " + playerCarBadyInfo.rotation.ToString();
    }
}
