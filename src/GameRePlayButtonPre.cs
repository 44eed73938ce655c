using UnityEngine;

/// <summary>
/// Component with empty Start and Update methods and no behaviour.
/// </summary>
public class GameRePlayButtonPre : MonoBehaviour {

	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {

	}


}
