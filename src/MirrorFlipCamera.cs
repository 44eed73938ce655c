/*
 * Calls MathTools.MirrorFlipCamera once on this camera and reverses backface culling only while it
 * renders.
 */
using UnityEngine;

public class MirrorFlipCamera : MonoBehaviour {

	void Start () 
	{
		MathTools.MirrorFlipCamera(GetComponent<Camera>());
	}
	
	void OnPreRender()
	{
		GL.SetRevertBackfacing(true);		
	}
	
	void OnPostRender()
	{
		GL.SetRevertBackfacing(false);
	}

}
