using UnityEngine;

public class Parking : MonoBehaviour {

	/// <summary>
	/// pass1 = true pass2 =false
	/// </summary>
	public Material mmove1,mmove2;
	public Transform move;
	bool isOverPath;

	// Use this for initialization
	void Start () {
		isOverPath = GameConfig.IsPathOver;
		SetIsPass (isOverPath);
	}
	
	// Update is called once per frame
	void Update () {
		// Polls GameConfig.IsPathOver every frame but swaps the material only when the value
		// changes.
		if (isOverPath != GameConfig.IsPathOver) {
			isOverPath = GameConfig.IsPathOver;
			SetIsPass (isOverPath);
		}
	}

	/// <summary>
	/// Sets the is pass.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetIsPass(bool b){
		// True selects mmove1 and false selects mmove2, as the field summary says.
		if(b){
			move.GetComponent<Renderer> ().sharedMaterial = mmove1;
		}else{
			move.GetComponent<Renderer> ().sharedMaterial = mmove2;
		}
	}
}
