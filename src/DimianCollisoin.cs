/*
 * Reports a crash to the Player singleton when a collider tagged PlayerCar hits this object.
 */
using UnityEngine;

public class DimianCollisoin : MonoBehaviour {

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("PlayerCar"))
        {
            Player.Instance().OnPlayerCarCrash();
        }
    }
}
