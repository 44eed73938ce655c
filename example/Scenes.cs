// The scenes and prefabs the game loads by name, assembled in code with only the fields and child names the scripts use.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Registers every scene in build order ("Boot" first).</summary>
    public static void Register()
    {
        Engine.RegisterScene("Boot", Boot);
        Engine.RegisterScene("SplashScene", Splash);
        Engine.RegisterScene("LoadingScene", Loading);
        Engine.RegisterScene("MainScene", Menu);
        for (int i = 1; i <= 20; i++) { int level = i; Engine.RegisterScene("Level" + level.ToString("D2"), () => Level(level)); }
        Engine.RegisterScene("Example", Plugins);
    }

    /// <summary>A new object named by its path under parent (or a root when parent is null), made of the given components.</summary>
    public static GameObject Make(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A child with one component, returned for wiring a field.</summary>
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Make(parent, name, typeof(T)).GetComponent<T>();
    }

    /// <summary>A prefab: built without waking, kept as an asset until instantiated.</summary>
    public static GameObject Prefab(Func<GameObject> build)
    {
        GameObject go = null;
        Engine.Deferred(() => go = Engine.Prefab(build()));
        return go;
    }

    static void Boot()
    {
        Make(null, "SplashInit", typeof(SplashInit));
        Make(null, "XQPluginsInit", typeof(XQPlugins.XQPluginsInit));
    }

    static void Splash()
    {
        var root = Make(null, "UI Root", typeof(UIRoot));
        var splash = Make(root, "Splash", typeof(BoxCollider));
        var scene = splash.AddComponent<SpalshScene>();
        scene.logo = Make(splash, "logo", typeof(UISprite));
        scene.tips = Add<UILabel>(splash, "tips");
    }

    static void Loading()
    {
        var root = Make(null, "UI Root", typeof(UIRoot));
        var scene = root.AddComponent<LoadingScene>();
        scene.loading = Add<UILabel>(root, "loading");
        scene.logo = Add<UISprite>(root, "logo");
    }
}
