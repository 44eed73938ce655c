/*
 * Forwards this trigger collider's enter and exit events, with the other object, to the Baluster
 * on the parent transform.
 */
using UnityEngine;

public class BalusterCollision : MonoBehaviour {

    Baluster _baluster;

	// Use this for initialization
	void Start () {
        _baluster = transform.parent.GetComponent<Baluster>();
	}

    void OnTriggerEnter(Collider other)
    {
        _baluster.In(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        _baluster.Out(other.gameObject);
    }
}
