/*
 * Holds each car's skin materials and survives scene loads. GetCurrentMat returns the array for
 * GameSave's current car, or null for any other car type.
 */
using UnityEngine;

public class SkinManager : Singleton<SkinManager> {
	public Material[] car1Mat;
	public Material[] car2Mat;
	public Material[] car3Mat;

	public Material[] GetCurrentMat(){
		if (GameSave.instance.currentCar == CarType.car1) {
			return car1Mat;
		} else if (GameSave.instance.currentCar == CarType.car2) {
			return car2Mat;
		} else if (GameSave.instance.currentCar == CarType.car3) {
			return car3Mat;
		}
		return null;
	}


	// Use this for initialization
	void Awake () {
		InitInstance ();
		DontDestroyOnLoad (gameObject);
	}
	
	void Start () {
	
	}

	/// <summary>
	/// Loads an asset bundle from a fixed local file, logging and stopping on error, then loads the
	/// Level01 scene.
	/// </summary>
	public void TestBundle(){
		string url = "file://"+"E:/dev-work/RoofFly501/obj/test.unity3d";
		WWW www = WWW.LoadFromCacheOrDownload(url,1);
		if(www.error != null){
			Debug.LogError(www.error);
			return;
		}
		AssetBundle bundle = www.assetBundle;
		Application.LoadLevel("Level01");
	}
}
