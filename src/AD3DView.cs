/*
 * Shows an ad image on a 3D object's renderer and reports taps on it. resetTexture takes a random
 * native ad from XQNative, puts its texture on the material and keeps that data. updateTexture
 * does the same and then steps the material through curTexs. Update detects a short single-finger
 * tap and raycasts against the "3D-AD" layer; if this object is hit, it passes the kept data to
 * XQNative's click handler.
 */
using UnityEngine;
using XQPlugins;

public class AD3DView : MonoBehaviour {
	public Texture2D[] curTexs;

    /// <summary>
    /// Bitmask holding only the "3D-AD" layer, set in Awake, so the pick raycast ignores colliders
    /// on every other layer.
    /// </summary>
    LayerMask mask;

    XQNativeItemGroup.NativeInfo m_NativeData = null;

	// Use this for initialization
	void Awake () {
        // With no textures the object starts hidden; resetTexture turns the renderer back on once
        // a native ad with a texture arrives.
        if (curTexs.Length == 0)
        {
            gameObject.GetComponent<Renderer>().enabled = false;
        }
        mask = 1 << LayerMask.NameToLayer("3D-AD");
	}

	public void updateTexture()
	{
		resetTexture();
		
		if (gameObject.GetComponent<Renderer>().enabled)
		{
            if (curTexs.Length == 0)
                return;

            // Finds the current texture in curTexs and then moves one step forward with
            // wraparound: with three textures and index 2 showing, index becomes 3 and wraps to 0.
            // If the current texture is not in the array, nothing changes.
            int index = -1;
            for (int i = 0; i < curTexs.Length; i++)
            {
                if (gameObject.GetComponent<Renderer>().material.mainTexture == curTexs[i])
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                return;
            }

            index++;
            if (index >= curTexs.Length)
            {
                index = 0;
            }

            gameObject.GetComponent<Renderer>().material.mainTexture = curTexs[index];
		}
	}

	public void resetTexture()
	{
        XQNativeItemGroup.NativeInfo data = XQNative.instance.randomData;
        Debug.Log("nativeData = " + data);
        // When there is no native ad, or it has no texture, the renderer and the kept data stay as
        // they were, so an earlier ad remains clickable.
        if (data == null)
        {
            return;
        }

        if(data.tex == null)
        {
            return;
        }

        m_NativeData = data;

		gameObject.GetComponent<Renderer>().enabled = true;

		gameObject.GetComponent<Renderer>().material.mainTexture = m_NativeData.tex;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchTime = Time.time;
                touchStart = Input.GetTouch(0).position;
            }

            // A tap counts only if it ends within 0.7 seconds of starting and the pointer moved
            // less than 5 pixels on both axes from touchStart.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && Time.time - touchTime < 0.7f)
            {
                if (Mathf.Abs(Input.mousePosition.x - touchStart.x) < 5)
                {
                    if (Mathf.Abs(Input.mousePosition.y - touchStart.y) < 5)
                    {
                        GameObject picked = GetPickedGameObject(Input.mousePosition);
                        if (picked == this.gameObject)
                        {
                            OnClick();
                        }
                    }
                }
            }
        }
    }
	
	GameObject GetPickedGameObject(Vector2 screenPos) {
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		// Unlimited distance, first hit only, restricted to the mask layer.
		if (Physics.Raycast(ray, out hit, float.MaxValue, mask)){
			return hit.collider.gameObject;
		}
		return null;
	}

    void OnClick()
    {
        // Taps are ignored until resetTexture has stored native data at least once.
        if (m_NativeData == null)
        {
            return;
        }
        XQNative.instance.onClick(m_NativeData);
    }

    /// <summary>
    /// Written on TouchPhase.Began and read when the touch ends.
    /// </summary>
    Vector2 touchStart;
    float touchTime = 0;
}
