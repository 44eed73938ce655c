/*
 * Draws a test panel of IMGUI buttons that call the XQPlugins ad, social-sharing and rating
 * singletons directly, one column per service. Each column is an area one fifth of the screen
 * wide, placed side by side from the left edge, so the layout scales with the screen. Button sizes
 * are minimums given as fractions of the screen. Nothing is kept between frames: each button acts
 * in the frame that reports its click.
 */
using UnityEngine;
using XQPlugins;

public class Example : MonoBehaviour
{
    /// <summary>
    /// Reads the statistics and social instance properties as soon as the component wakes, before
    /// any button is pressed.
    /// </summary>
    void Awake()
    {
        XQUmengStatistics statistics = XQUmengStatistics.instance;
        XQUMengSocial social = XQUMengSocial.instance;
    }

    void OnGUI()
    {
		// Banner column: x from 0 to 20% of the width, top half of the screen. Example at
		// 1920x1080: a 384x540 area whose buttons are at least 192x108.
		GUILayout.BeginArea(new Rect ( Screen.width * 0, Screen.height * 0, Screen.width * 0.2f , Screen.height * 0.5f));

		GUILayout.Label ("Banner",GUILayout.MinWidth(Screen.width * 0.1f),GUILayout.MinHeight(Screen.height*0.1f));

		// The labels here mean initialize, show and hide. All three act on
		// XQBannerManager.instance.
		if (GUILayout.Button ("初始化",
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQBannerManager ad = XQBannerManager.instance;
			XQBannerManager.instance.initAD ();

		}

		if (GUILayout.Button ("展示",
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQBannerManager.instance.showAD ();
		
		}

		if (GUILayout.Button ("隐藏", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQBannerManager.instance.hideAD ();
		}

		

		GUILayout.EndArea ();

		GUILayout.BeginArea (new Rect (Screen.width*0.2f, Screen.height * 0, Screen.width * 0.2f , Screen.height * 0.5f));
		
		GUILayout.Label ("Insert",GUILayout.MinWidth (Screen.width * 0.1f), GUILayout.MinHeight (Screen.height * 0.1f));
		
		// The insert ad initializes through XQInsert, but it requests and shows through
		// XQInsertManager.
		if (GUILayout.Button ("初始化",
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQInsert ad = XQInsert.instance;
			XQInsert.instance.initAD ();
		}

		// The labels mean request and show. Show here is not gated on a loaded ad, unlike in
		// ExampleInsert.
		if (GUILayout.Button ("请求", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQInsertManager.instance.requestAD ();
		}

		if (GUILayout.Button ("展示", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQInsertManager.instance.showAD ();
		}

		GUILayout.EndArea ();



		GUILayout.BeginArea (new Rect (Screen.width*0.4f, Screen.height * 0, Screen.width * 0.2f , Screen.height * 0.5f));
		
		GUILayout.Label ("Vedio",GUILayout.MinWidth (Screen.width * 0.1f), GUILayout.MinHeight (Screen.height * 0.1f));
		
		// The video ad initializes through XQVedio but plays through XQVedioManager: once for
		// revive, and once for unlock with the argument 1.
		if (GUILayout.Button ("初始化", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQVedio ad = XQVedio.instance;
			XQVedio.instance.initAD();
		}

		if (GUILayout.Button ("展示Reilve", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQVedioManager.instance.playADOfRelive ();
		}

		if (GUILayout.Button ("展示Unlock", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQVedioManager.instance.playADOfUnLock (1);
		}

		GUILayout.EndArea ();
		// The sharing and Other columns take the full screen height because they hold more buttons
		// than the ad columns.
		GUILayout.BeginArea (new Rect (Screen.width*0.6f, Screen.height * 0, Screen.width * 0.2f , Screen.height));
		
		GUILayout.Label ("UMeng",GUILayout.MinWidth (Screen.width * 0.1f), GUILayout.MinHeight (Screen.height * 0.1f));
		
		// Opens the share panel with a fixed test text. The buttons below send the same text to
		// one platform each, chosen by SocialType.
		if (GUILayout.Button ("打开分享面板", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQUMengSocial.instance.openShare("分享测试");
		}

		if (GUILayout.Button ("分享-QQ", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQUMengSocial.instance.openShareWithType(SocialType.QQ,"分享测试");

		}

		if (GUILayout.Button ("分享-Wechat", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {
			
			XQUMengSocial.instance.openShareWithType(SocialType.Wechat,"分享测试");
		}

		if (GUILayout.Button ("分享-Facebook",
		                      GUILayout.MinWidth (Screen.width * 0.1f),
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {
			
			XQUMengSocial.instance.openShareWithType(SocialType.Facebook,"分享测试");
		}

		if (GUILayout.Button ("分享-Twitter",
		                      GUILayout.MinWidth (Screen.width * 0.1f),
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

			XQUMengSocial.instance.openShareWithType(SocialType.Twitter,"分享测试");
		}
		
		GUILayout.EndArea ();
		
		GUILayout.BeginArea (new Rect (Screen.width*0.8f, Screen.height * 0, Screen.width * 0.2f, Screen.height));

		GUILayout.Label ("Other",GUILayout.MinWidth (Screen.width * 0.1f), GUILayout.MinHeight (Screen.height * 0.1f));
		
		// The label means rate. This button and the next two go through XQPopUpRate.
		if (GUILayout.Button ("评价", 
		                      GUILayout.MinWidth (Screen.width * 0.1f), 
		                      GUILayout.MinHeight (Screen.height * 0.1f))) {

            XQPopUpRate.instance.openRate();
		}

        if (GUILayout.Button("打开itunes链接",
							  GUILayout.MinWidth(Screen.width * 0.1f),
							  GUILayout.MinHeight(Screen.height * 0.1f))) {

			string apple_link = "YOUR_APP_STORE_ID";

            XQPopUpRate.instance.openiTunesLink(apple_link);
		}

        if (GUILayout.Button("MoreGames",
			                     		  GUILayout.MinWidth(Screen.width * 0.1f),
			                     		  GUILayout.MinHeight(Screen.height * 0.1f)))
        {
                    XQPopUpRate.instance.openMoreGame("www.baidu.com");
        }

		GUILayout.EndArea ();


    }
}
