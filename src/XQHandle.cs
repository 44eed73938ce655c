/*
 * Shows an interstitial ad after a countdown. XQHandle's static flags gate the check, and
 * XQPlayAD, a lazily created persistent singleton, counts down and then shows an available ad in
 * the main scene or on pause, pass or fail screens.
 */
using UnityEngine;

public class XQHandle
{
	public static bool isPlayAD = false;
	public static bool startAD = false;
}

public class XQPlayAD: MonoBehaviour
{
	static XQPlayAD _instance = null;
    public static XQPlayAD instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject obj = new GameObject("XQPlayAD");
				_instance = obj.AddComponent<XQPlayAD>();

				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}

	private float timer = 0.5f;

	public void InitTimer()
	{
		timer = 60f;
	}

    void Update()
    {
        if (XQHandle.isPlayAD || !XQHandle.startAD)
        {
            return;
        }


        if (Application.isLoadingLevel)
        {
            return;
        }

		// Unscaled time keeps counting while timeScale is 0; nothing here resets timer, so once
		// expired the check repeats each frame until InitTimer runs.
		timer -= Time.unscaledDeltaTime;
        if ( timer <= 0)
        {
            string loadlevelname = Application.loadedLevelName;
            if (loadlevelname.Contains("MainScene") || (Singleton<GameStateManager>.instance && (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GamePause || Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GamePass || Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameFail)))
            {
				if(XQPlugins.XQInsert.instance.haveAD()){
					XQPlugins.XQInsert.instance.showAD (null);
				}
            }
        }
    }
}
