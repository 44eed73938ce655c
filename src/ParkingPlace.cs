/*
 * Tracks whether the parking spot is being rendered by a camera and holds two settable flags, one
 * for the border trigger and one for the centre trigger. While visible, Update nudges the object
 * up and straight back down by 0.001, so its net position is unchanged.
 */
using UnityEngine;

public class ParkingPlace : MonoBehaviour {

    private bool isVisible = false;

    public bool IsVisible
    {
        get
        {
            return isVisible;
        }
        set
        {
            isVisible = value;
        }
    }

    private bool isParkingBorderOnTriggered = false;
    private bool isParkingCenterOnTriggered = false;

    /// <summary>
    /// Unity calls these when a camera starts or stops rendering this object's renderer.
    /// </summary>
    void OnBecameVisible()
    {
        IsVisible = true;
    }

    void OnBecameInvisible()
    {
        IsVisible = false;
    }

	public bool IsParkingBorderOnTriggered {
		get {
			return isParkingBorderOnTriggered;
		}
		set {
			isParkingBorderOnTriggered = value;
		}
	}

	public bool IsParkingCenterOnTriggered {
		get {
			return isParkingCenterOnTriggered;
		}
		set {
			isParkingCenterOnTriggered = value;
		}
	}

	// Update is called once per frame
	void Update () {
		if (IsVisible)
		{
			transform.Translate(0, 0.001f, 0);
			transform.Translate(0, -0.001f, 0);
		}
	}
}
