/*
 * Shows one shop entry as bought or unbought. Awake finds the mask and buy children by name, and
 * UpdateItem, which callers run after setting state, toggles them and swaps the lock sprite.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public GameObject spritelock;
	public GameObject title;
	public GameObject mask;
	public GameObject buy;
	public ShopLayer.EState state = ShopLayer.EState.UNBOUGHT;	

	void Awake () {
		mask = transform.Find ("mask").gameObject;
		spritelock.GetComponent<UISprite> ().spriteName = "shopnotbuy"; 
		buy = transform.Find ("buy").gameObject;
	}

	void Start(){
		if (GameConfig.m_language == GameLanguage.CHINESE) {
			// Chinese builds use the -cn text sprite.
			buy.GetComponent<UISprite> ().spriteName = "shopbuytext" + "-" + "cn";
		}
	}

	public void UpdateItem(){
		if (state == ShopLayer.EState.UNBOUGHT) {
			mask.SetActive (true);
			spritelock.GetComponent<UISprite> ().spriteName = "shopnotbuy";
			buy.gameObject.SetActive (true);
		} else {
			mask.SetActive (false);
			spritelock.GetComponent<UISprite> ().spriteName = "shopbuy";
			buy.gameObject.SetActive (false);
		}
	}

}
