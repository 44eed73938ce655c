/*
 * Lets one object at a time hold the barrier: the first to enter opens the child BalusterRotate,
 * and only that same object leaving closes it.
 */
using UnityEngine;

public class Baluster : MonoBehaviour {
    public BalusterRotate balusterRotate;
    GameObject player;

	// Use this for initialization
	void Start () {
        balusterRotate = transform.Find("GameObject").GetComponent<BalusterRotate>();
	}

    public void In(GameObject gobj)
    {
        // A second object entering while one is held changes nothing, and its exit is ignored.
        if (player == null)
        {
            player = gobj;
            balusterRotate.balusterState = BalusterState.Open;
        }
    }

    public void Out(GameObject gobj)
    {
        if (gobj == player)
        {
            player = null;
            balusterRotate.balusterState = BalusterState.Close;
        }
    }
}
