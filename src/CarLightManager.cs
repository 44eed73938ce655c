/*
 * Switches the car's light objects each frame: front lights follow the night flag in GameConfig,
 * brake lights follow the brake input and rear lights follow whether the touch gear is in reverse.
 */
using UnityEngine;

public class CarLightManager : MonoBehaviour {

    public GameObject frontLights;
    public GameObject brakeLights;
    public GameObject rearLights;

    bool isOpenFrontLight = true;
    public bool IsOpenFrontLight
    {
        get { return isOpenFrontLight; }
        set { isOpenFrontLight = value; }
    }
    // Use this for initialization
    void Start () {
 
        isOpenFrontLight = GameConfig.NNight;
        if (isOpenFrontLight)
            SetObjectActived(frontLights, true);
        else
            SetObjectActived(frontLights, false);
    }
	
	// Update is called once per frame
	void Update () {
        // Acts only when the night flag has changed since the last frame, so the front lights
        // follow GameConfig at runtime.
        if (isOpenFrontLight != GameConfig.NNight)
        {
            isOpenFrontLight = GameConfig.NNight;
            if (isOpenFrontLight )
                SetObjectActived(frontLights, true);
            else
                SetObjectActived(frontLights, false);
        }

        if (GameConfig.NNight)                
        { 
            if (TouchUIManager.Instance().getGearInput()== AutoMaticState.Back)
                SetObjectActived(rearLights, true);
            else
                SetObjectActived(rearLights, false);
        }
        // A brake input above half, for example 0.6, lights the brake lights; 0.5 or less turns
        // them off.
        if (TouchUIManager.Instance().getBrakeInput()>0.5f)
        { 
            SetObjectActived(brakeLights, true);
        }
        else
        { 
            SetObjectActived(brakeLights, false);
        }

        // This check runs every frame whatever the night flag, so its result is what the rear
        // lights end the frame with.
        if (TouchUIManager.Instance().getGearInput()== AutoMaticState.Back)
            SetObjectActived(rearLights, true);
        else
            SetObjectActived(rearLights, false);
    }

    /// <summary>
    /// Null objects are skipped, and SetActive is called only when the state differs.
    /// </summary>
    void SetObjectActived(GameObject obj, bool b)
    {
        if (obj && obj.activeSelf != b)
        {
            obj.SetActive(b);
        }
    }
}
