// MainScene: the main menu.
using UnityEngine;

public static partial class Scenes
{
    static void Menu()
    {
        Make(null, "UI Root", typeof(UIRoot));
    }
}
