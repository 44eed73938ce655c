/*
 * Stretches this node horizontally by display width over Max_width, a factor of at least 1.
 */
using UnityEngine;

public class UINodeAdaptation : MonoBehaviour {

	// Use this for initialization
	void Start () {

        float fw = GameTools.GetDisplayWidth(gameObject) / GameConfig.Max_width;


        Vector3 v3 = gameObject.transform.localScale;
        v3.x = fw;
        gameObject.transform.localScale = v3;
	}
}
