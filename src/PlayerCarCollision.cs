/*
 * Turns the player car's collision events into crash, stay and exit calls on the Player singleton.
 * It ignores contacts with NoCrash objects, hits taken by the car's Wheel-layer colliders and
 * touches with other PlayerCar-layer objects. Only the first contact point of each collision is
 * examined.
 */
using UnityEngine;

public class PlayerCarCollision : MonoBehaviour {


    void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            if (collision.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("NoCrash"))
                return;

            // A hit counts as a crash only when all three conditions hold, so a hit on the car's
            // collider named dipan is also excluded through IsSink.
            if (collision.contacts[0].thisCollider.gameObject.layer
                != LayerMask.NameToLayer("Wheel")
                && collision.contacts[0].otherCollider.gameObject.layer
                != LayerMask.NameToLayer("PlayerCar")
                && !IsSink(collision.contacts)
            )
            {
                Player.Instance().OnPlayerCarCrash();
            }
        }
    }
    /// <summary>
    /// Reads only the first contact, so the array must not be empty; OnCollisionEnter checks for
    /// that before calling.
    /// </summary>
    public bool IsSink(ContactPoint[] points)
    {
        if (points[0].thisCollider.name == "dipan")
            return true;
        else
            return false;
    }

    void OnCollisionExit(Collision collision)
    {
        // An exit carries no contact points: the collider left behind comes from the collision
        // itself, and the car's own collider is known only when a contact is given.
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("NoCrash"))
            return;

        if ((collision.contacts.Length == 0 || collision.contacts[0].thisCollider.gameObject.layer
            != LayerMask.NameToLayer("Wheel"))
            &&
            collision.collider.gameObject.layer
            != LayerMask.NameToLayer("PlayerCar")
            )
        {
            Player.Instance().OnPlayerCarCollisionExit();
        }
    }

    /// <summary>
    /// Uses the same filters as a hit but without the dipan exclusion, so resting on that collider
    /// still reports a stay every physics step.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            if (collision.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("NoCrash"))
                return;
            
            if (collision.contacts[0].thisCollider.gameObject.layer
                != LayerMask.NameToLayer("Wheel")
                &&
                collision.contacts[0].otherCollider.gameObject.layer
                != LayerMask.NameToLayer("PlayerCar")
                )
            {
                Player.Instance().OnPlayerCarCollisionStay();
            }
        }
    }
}
