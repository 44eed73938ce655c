/*
 * Swings a barrier about its local X axis between 0 (Close) and minAngle (Open) at speed degrees
 * per second, then settles in Wait. It moves only while GameConfig.PlayerState is Play.
 * GetRotation and SetRotation snapshot and restore the angle and state for replays.
 */
using UnityEngine;

public class BalusterRotate : MonoBehaviour {

    public float currentRotation;
    public float minAngle = -45;
    public float speed = 10;

    public BalusterState balusterState = BalusterState.Wait;
	// Use this for initialization
	void Start () {
        currentRotation = transform.localEulerAngles.x;
	}
	
	// Update is called once per frame
    void Update()
    {
        // Outside Play, for example during Pause or Replay, the barrier holds still and only
        // SetRotation can move it.
        if (GameConfig.PlayerState == PlayerState.Play)
        {
            if (balusterState == BalusterState.Close)
            {
                // With speed 10 and minAngle -45, a full swing takes 4.5 s, about 0.17 degrees per
                // frame at 60 fps.
                currentRotation += Time.deltaTime * speed;
                if (currentRotation >= 0)
                {
                    currentRotation = 0;
                    balusterState = BalusterState.Wait;
                }
            }
            else if (balusterState == BalusterState.Open)
            {
                currentRotation -= Time.deltaTime * speed;
                if (currentRotation <= minAngle)
                {
                    currentRotation = minAngle;
                    balusterState = BalusterState.Wait;
                }
            }

            // Y and Z are kept from the current rotation, and the pose is rebuilt every frame even
            // in Wait.
            transform.localRotation = Quaternion.Euler(currentRotation, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }
    }

    /// <summary>
    /// The pose is applied at once, so a replayed frame shows even while the game is not in Play.
    /// </summary>
    public void SetRotation(BalusterInfo _balusterInfo)
    {
        currentRotation = _balusterInfo.rotationX;
        balusterState = _balusterInfo.balusterState;
        transform.localRotation = Quaternion.Euler(currentRotation, transform.localEulerAngles.y, transform.localEulerAngles.z);
    }

    public BalusterInfo GetRotation()
    {
        BalusterInfo tempBalusterInfo;
        tempBalusterInfo.balusterState = balusterState;
        tempBalusterInfo.rotationX = currentRotation;
        return tempBalusterInfo;
    }
}
