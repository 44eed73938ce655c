/*
 * Scene name constants. LevelName turns a zero-based level index into a two-digit scene name: 0
 * gives Level01 and 9 gives Level10.
 */
using UnityEngine;

public struct SceneName
{
    public const string nSplash = "SplashScene";
    public const string nMain = "MainScene";
    public const string nLoading = "LoadingScene";
    const string nGame = "Level";

    public static string LevelName(CarType carMode, int index)
    {
        int levelid = index + 1;
        return nGame + levelid.ToString("D2");
    }
}
