/*
 * Scrolls the border texture's vertical offset down by offsetShiftY per second while enabled and
 * not in replay. Offsets below zero wrap back up by one.
 */
using UnityEngine;

public class ParkingBorder : MonoBehaviour {
	public static float offsetShiftY = 0.1f;
	public float offsetY = 1f;
	bool isEnable = true;

	public bool IsEnable {
		get {
			return isEnable;
		}
		set {
			isEnable = value;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (GameConfig.PlayerState != PlayerState.Replay)
		{
			if (IsEnable)
			{
				float newOffset = this.offsetY - offsetShiftY * Time.deltaTime;
				if (newOffset < 0)
				{
					// Wraps below zero, e.g. 0.05 - 0.1 = -0.05 becomes 0.95.
					newOffset++;
				}
				SetTextureOffset(newOffset);
			}
		}
	}

	public void SetTextureOffset(float offset)
	{
		this.offsetY = offset;
		this.transform.GetComponent<Renderer> ().material.SetTextureOffset("_MainTex", new Vector2(0, this.offsetY));			
	}
}
