/*
 * Lays the btns objects out once, in Start, as a centred two-by-two grid sized from
 * ShopLayer.instance's pageWidth and pageHeight, which ShopLayer's Awake fills.
 */
using UnityEngine;
// 这个类是方便要求大小一样用的
public class NGUIShopAdjustLocation : MonoBehaviour {
	public GameObject[] btns;
	float row = 2f;
	float column = 2f;
	public float pageWidth = 1000f;
	public float pageHeight = 400f;
	public float scale = 2f;
	// Use this for initialization
	void Start () {
		int length = btns.Length;

		pageWidth = ShopLayer.instance.pageWidth - 250f;
		pageHeight = ShopLayer.instance.pageHeight;

		float offsetX = pageWidth / column;
		float offsetY = pageHeight / row;

		float posX = 0;
		float posY = 0;

		float tempX = 0f;
		float tempY = 0f;
		for(int i=0 ; i<length; i++){
			int index = i % length;
			int modx = index % (int)(length / column);
			// With 4 buttons and a 1000 by 400 page, button 3 gets x = (1 - 0.5) * 500 = 250 and y
			// = -(1 - 0.5) * 200 = -100.
			posX = modx - (column - 1)/2 ;
			tempX = posX * offsetX;
			int mody = index / (int)(length / row);
			tempY = mody -(row - 1)/2;
			posY = -tempY * offsetY;
			Debug.Log(tempX + " " + posY);
			btns[i].transform.localPosition = new Vector3(tempX,posY,0);
		}
	}
}
