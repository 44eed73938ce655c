/*
 * Loads the scene named SplashScene 1.5 seconds after Start.
 */
using UnityEngine;

public class SplashInit : MonoBehaviour 
{
    void Start()
    {
        Invoke("LoadSplash",1.5f);
    }



    void LoadSplash()
    {
        Application.LoadLevel("SplashScene");
    }
	
}
