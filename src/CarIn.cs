/*
 * Slides two mirror camera viewports on and off screen. ChangeState picks In or Out, and Update
 * then eases the left camera's x toward the target each frame until it snaps into place and
 * returns to Wait. The right camera is always placed as the left's mirror image.
 */
using UnityEngine;

public class CarIn : MonoBehaviour {


	Camera Camera_left;
	Camera Camera_right;
	Rect cameraLeftRect;
	Rect cameraRightRect;
	Rect cameraLeftInRect = new Rect(0.2f,0.55f,0.2f,0.4f);
	Rect cameraRightInRect = new Rect(0.6f,0.55f,0.2f,0.4f);
	Rect cameraLeftOutRect = new Rect(-0.2f,0.55f,0.2f,0.4f);
	Rect cameraRightOutRect = new Rect(1f,0.55f,0.2f,0.4f);

	CarInMirrorCameraState carInMirrorState = CarInMirrorCameraState.Wait;

	void Start()
	{
		Camera_left = transform.Find("Camera_Left").GetComponent<Camera>();
		Camera_right = transform.Find("Camera_Right").GetComponent<Camera>();
	}
	
	void Update()
	{
		cameraLeftRect = Camera_left.rect;
		cameraRightRect = Camera_right.rect;

		switch(carInMirrorState)
		{
		case CarInMirrorCameraState.In:
			CameraIn();
			break;
		case CarInMirrorCameraState.Out:
			CameraOut();
			break;
		case CarInMirrorCameraState.Wait:
			break;
		}
	}

	public void ChangeState(CarInMirrorCameraState state)
	{
		cameraLeftRect = Camera_left.rect;
		cameraRightRect = Camera_right.rect;

		// Only the left camera's x is compared, and a request for the current position is ignored,
		// leaving the state unchanged.
		if(!isCameraAtPost(state))
		{
			carInMirrorState = state;
		}
	}

	private bool isCameraAtPost(CarInMirrorCameraState state)
	{
		bool isAtPost = false;
		switch(state)
		{
		case CarInMirrorCameraState.In:
			if(cameraLeftRect.x == cameraLeftInRect.x)
			{
				isAtPost = true;
			}
			break;
		case CarInMirrorCameraState.Out:
			if(cameraLeftRect.x == cameraLeftOutRect.x)
			{
				isAtPost = true;
			}
			break;
		}
		return isAtPost;
	}

	void CameraIn()
	{
		float leftX = cameraLeftRect.x;
		float targetX = cameraLeftInRect.x;
		
		// Each frame closes 60% of the gap: from -0.2 to 0.2 the gap goes 0.4, 0.16, 0.064,
		// 0.0256, 0.01024, 0.0041, so it snaps on the fifth frame.
		leftX = Mathf.Lerp(leftX,targetX,0.6f);
		
		cameraLeftRect.x = leftX;
		
		if(cameraLeftRect.x - cameraLeftInRect.x >-0.01f)
		{
			cameraLeftRect.x = cameraLeftInRect.x;
			carInMirrorState = CarInMirrorCameraState.Wait;
		}
		
		Camera_left.rect = cameraLeftRect;
		
		// Right x = 1 - left x - width: left 0.2 gives 0.6, left -0.2 gives 1.0, matching the
		// stored In and Out rects.
		Camera_right.rect =new Rect(1-Camera_left.rect.x-Camera_left.rect.width,Camera_right.rect.y,Camera_right.rect.width,Camera_right.rect.height);
	}

	void CameraOut()
	{
		float leftX = cameraLeftRect.x;
		float targetX = cameraLeftOutRect.x;
		
		leftX = Mathf.Lerp(leftX,targetX,0.6f);
		
		cameraLeftRect.x = leftX;
		
		if(cameraLeftRect.x - cameraLeftOutRect.x <0.01f)
		{
			cameraLeftRect.x = cameraLeftOutRect.x;
			carInMirrorState = CarInMirrorCameraState.Wait;
		}
		
		Camera_left.rect = cameraLeftRect;
		
		Camera_right.rect =new Rect(1-Camera_left.rect.x-Camera_left.rect.width,Camera_right.rect.y,Camera_right.rect.width,Camera_right.rect.height);
	}

	public Rect RightCameraRect()
	{
		return Camera_right.rect;
	}
	public Rect LeftCameraRect()
	{
		return Camera_left.rect;
	}
}
