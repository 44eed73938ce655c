using UnityEngine;

/// <summary>
/// Hands the touch and key controls to the car's EVP controller each physics step; back gear
/// reverses the throttle.
/// </summary>
public class PlayerCarInput : MonoBehaviour
{
    void FixedUpdate()
    {
        EVP.VehicleController vehicle = GetComponent<EVP.VehicleController>();
        TouchUIManager controls = TouchUIManager.Instance();
        vehicle.steerInput = controls.GetSteerInput();
        vehicle.throttleInput = controls.GetThrottleInput();
        if (controls.getGearInput() == AutoMaticState.Back)
            vehicle.throttleInput = -vehicle.throttleInput;
        vehicle.brakeInput = controls.getBrakeInput();
    }
}
