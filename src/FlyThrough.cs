/*
 * Moves this object along its own forward axis while a touch is held, using EasyTouch events.
 * Touching the right half of the screen moves it forward, and the left half moves it back.
 * Handlers subscribe in OnEnable and unsubscribe on disable and destroy, so a disabled object
 * stops reacting.
 */
using UnityEngine;

public class FlyThrough : MonoBehaviour {
    float rotationX = 0.0f;
    float rotationY = 0.0f;
    float moveFront = 0.0f;
    float moveUp = 0.0f;
    float lookSpeed = 15.0f;
    float moveSpeed = 1.0f;

    void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;

        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    // Use this for initialization
    void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
       
	}
   

    void On_TouchStart(Gesture gesture)
    {

    }

    /// <summary>
    /// Each event moves it moveSpeed * 30 * deltaTime, e.g. 1 * 30 / 60 = 0.5 units at 60 fps. A
    /// touch exactly at mid-screen counts as the left side.
    /// </summary>
    void On_TouchDown(Gesture gesture) {
        float sw = Screen.width;
        float sh = Screen.height;
        Vector2 p = gesture.position;
     
        if (p.x> sw/2)
        {
            transform.position += transform.forward * moveSpeed * Time.deltaTime * 30;
        }
        else {
            transform.position -= transform.forward * moveSpeed * Time.deltaTime * 30;
        }
    }

    void On_TouchUp(Gesture gesture)
    {

    }
}
