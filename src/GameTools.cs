/*
 * Static helpers used by the UI and save code. They load scenes through an intermediate loading
 * scene, toggle input colliders, and set button and sprite images. They also format times and
 * scores, turn a level time into score and stars against per-level targets, and measure screen
 * width in UI units.
 */
using System.Net.Sockets;
using UnityEngine;

public class GameTools
{
    private static UIFont uiFont_ENG;

    public static void LoadLevel(string name)
    {
        Debug.Log("loading:" + name);
        // Music stops for any scene other than build indexes 0 and 1. timeScale is reset because a
        // paused game may have left it at 0. The target name is left in LoadingScene.curScene for
        // that scene to load asynchronously.
        if (Application.loadedLevel != 0 && Application.loadedLevel != 1)
        {
            Singleton<MusicControl>.instance.StopMusic();
        }
        Time.timeScale = 1f;
        LoadingScene.curScene = name;
        Application.LoadLevel("LoadingScene");
    }

    public static void setScrollViewEnable(GameObject parentObj, bool enable)
    {
        // Disabling the colliders blocks drag input on the children without hiding them.
        UIDragScrollView[] dragViews = parentObj.GetComponentsInChildren<UIDragScrollView>();
        for (int i = 0; i < dragViews.Length; i++)
        {
            Collider collider = dragViews[i].GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = enable;
            }
        }
    }

    public static void setButtonsEnable(GameObject parentObj, bool enable)
    {
        // GetComponentsInChildren by default finds only active objects, so inactive buttons keep
        // their collider state.
        BoxCollider[] colliders = parentObj.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = enable;
        }
    }

    public static void setButtonImages(UIButton imagebutton, string normal)
    {
        GameTools.setButtonImages(imagebutton, normal, normal, normal);
    }

    public static void setButtonImages(UIButton imagebutton, string normal, string pressed)
    {
        GameTools.setButtonImages(imagebutton, normal, pressed, pressed);
    }

    /// <summary>
    /// hover always uses the normal sprite, and the shorter overloads fill the missing states from
    /// normal or pressed. The tween target's sprite is set to normal right away, so the new image
    /// shows immediately.
    /// </summary>
    public static void setButtonImages(UIButton imagebutton, string normal, string pressed, string disabled)
    {
        if (imagebutton == null)
        {
            return;
        }
        imagebutton.normalSprite = normal;
        imagebutton.hoverSprite = normal;
        imagebutton.pressedSprite = pressed;
        imagebutton.disabledSprite = disabled;
        imagebutton.tweenTarget.GetComponent<UISprite>().spriteName = normal;
    }

    public static void SetSpriteImage(UISprite sprite, string name)
    {
        sprite.spriteName = name;
        sprite.MakePixelPerfect();
    }

    private static UIFont uiFont_CN = null;

    public static UIFont updateFont()
    {
        return GameTools.uiFont_CN;
    }

    private static UIFont getFont(string path)
    {
        UIFont result = null;
        GameObject fontObject = null;
        fontObject = (Resources.Load(path) as GameObject);
        if (fontObject)
        {
            result = fontObject.GetComponent<UIFont>();
        }
        else
        {
            UnityEngine.Debug.Log("******************************** no fond :" + path);
        }
        return result;
    }

    /// <summary>
    /// Hours, minutes and seconds, two digits each: 3725 gives 01:02:05.
    /// </summary>
    public static string timeToString(int time)
    {
        return (time / 3600).ToString("d2") + ":" + (time % 3600 / 60).ToString("d2") + ":" + (time % 3600 % 60).ToString("d2");
    }

    /// <summary>
    /// Inserts one thousands separator: 12345 gives 12,345 and 1005 gives 1,005. Values under 1000
    /// print as they are.
    /// </summary>
    public static string scoreToString(int score)
    {
        string result = string.Empty;
        if (score >= 1000)
        {
            result = score / 1000 + "," + (score % 1000).ToString("d3");
        }
        else
        {
            result = score + string.Empty;
        }
        return result;
    }

    /// <summary>
    /// Score grows as time shrinks: target 60, time 30 and DiffDegree 1.5 give 60 / 30 * 1.5 * 1000
    /// = 3000, truncated to int.
    /// </summary>
    public static int getScoreByTime(int level, int time)
    {
        float targetTime = GameLayerCountDown.TIMES[level];
        return (int)(targetTime / time * GameConfig.DiffDegree[level] * 1000f);
    }

    /// <summary>
    /// Stars against the level's target time: with target 60, a time of 60 or less gives 3, up to
    /// 90 gives 2, and anything more gives 1.
    /// </summary>
    public static int getStarNumber(int level, int time)
    {
        float targetTime = GameLayerCountDown.TIMES[level];
        int result = 3;
        if (time <= 1f * targetTime)
        {
            result = 3;
        }
        else if (time <= 1.5f * targetTime)
        {
            result = 2;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    public static float GetDisplayWidth(GameObject obj)
    {
        Camera camera = obj.transform.root.GetComponentInChildren<Camera>();
        UIRoot root = obj.transform.root.GetComponent<UIRoot>();
        // Width is activeHeight times the camera aspect, e.g. 640 * 1136 / 640 = 1136, raised to
        // Max_width when smaller, so the result is never below it.
        float width = root.activeHeight * ((float)camera.pixelWidth / camera.pixelHeight);
        if (width < GameConfig.Max_width)
        {
            width = GameConfig.Max_width;
        }
        return width;
    }
}
