// Level01..Level20: a level and its prefabs.
using UnityEngine;

public static partial class Scenes
{
    static void Level(int level)
    {
        Make(null, "Level" + level.ToString("D2"));
    }
}
