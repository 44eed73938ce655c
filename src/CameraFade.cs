/*
 * Drives an iTween full-screen fade overlay, made in Start from a texture loaded from Resources,
 * and hides a flare object while the screen is dark. FadeIn queues FadeOut to start once it ends,
 * giving one dark-then-clear dip, while FirstFadeOut starts fully dark and clears.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {

	public Texture2D cameraTexture;
	public float m_fadeInTime = 1;
	public float m_fadeOutTime = 0.5f;
	public GameObject m_flare;
	public GameObject m_cameraFade;
	
	public WalkPath walkPath;
	
	// Use this for initialization
	void Start () 
	{
		cameraTexture = Resources.Load("CameraFade/CameraFade",typeof(Texture2D)) as Texture2D;
		if(cameraTexture != null)
		{
			iTween.CameraFadeAdd(cameraTexture,200);
		}
		
		m_flare = GameObject.Find("ProFlareSetup");
		m_cameraFade = GameObject.Find("iTween Camera Fade");
		
		walkPath = GetComponent<WalkPath> ();
	}
	

	public void FadeIn()
	{
		Debug.Log ("FadeIn");
		if(m_flare != null)
		{
			m_flare.SetActive(false);
		}
		iTween.CameraFadeTo(1.0f,m_fadeInTime);
		
		// FadeOut starts once the fade to black has had its full time, e.g. 1 second in with the
		// defaults, then 0.5 seconds back.
		Invoke("FadeOut",m_fadeInTime);
		
	}
	
	public void FadeOut()
	{
		if(m_flare != null)
		{
			m_flare.SetActive(true);
		}
		iTween.CameraFadeTo(0.0f,m_fadeOutTime);
	}
	
	public void FirstFadeOut()
	{
		if(m_flare != null)
		{
			m_flare.SetActive(true);
		}
		iTween.CameraFadeFrom (1, 1);
	}
}
