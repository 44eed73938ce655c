// Stand-in for iTween (path moves and camera fade), written for this project from the game's calls; not iTween's source.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Holds the values only and draws nothing, whereas iTween's camera fade lays a texture over
    /// the whole screen.
    /// </summary>
    public class Fade : MonoBehaviour { public Texture2D texture; public int depth; public float alpha; }

    Action<float> apply;
    float time = 1f, elapsed;
    Transform look;
    Vector3 up = Vector3.up;
    string oncomplete;
    object oncompleteparams;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Moves along straight segments at an even rate; iTween itself curves a path through the
    /// points and eases the motion, with easeOutExpo by default.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var pts = new System.Collections.Generic.List<Vector3> { target.transform.position };
        pts.AddRange((Vector3[])args["path"]);
        float length = 0;
        for (int i = 1; i < pts.Count; i++) length += Vector3.Distance(pts[i - 1], pts[i]);
        var tw = Launch(target, args, f =>
        {
            float d = f * length;
            for (int i = 1; i < pts.Count; i++)
            {
                float seg = Vector3.Distance(pts[i - 1], pts[i]);
                if (d <= seg || i == pts.Count - 1) { target.transform.position = Vector3.Lerp(pts[i - 1], pts[i], seg > 0 ? d / seg : 1f); return; }
                d -= seg;
            }
        });
        if (args.ContainsKey("speed")) tw.time = length / Convert.ToSingle(args["speed"]);
        tw.look = args["looktarget"] as Transform;
        if (args.ContainsKey("up")) tw.up = (Vector3)args["up"];
    }

    static iTween Launch(GameObject target, Hashtable args, Action<float> apply)
    {
        var tw = target.AddComponent<iTween>();
        tw.apply = apply;
        if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
        tw.oncomplete = args["oncomplete"] as string;
        tw.oncompleteparams = args["oncompleteparams"];
        tw.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        return tw;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        apply(f);
        if (look != null) transform.LookAt(look, up);
        if (f < 1f) return;
        enabled = false;
        Destroy(this);
        if (!string.IsNullOrEmpty(oncomplete)) oncompletetarget.SendMessage(oncomplete, oncompleteparams, SendMessageOptions.DontRequireReceiver);
    }

    public static GameObject CameraFadeAdd(Texture2D texture, int depth)
    {
        var go = GameObject.Find("iTween Camera Fade");
        if (go == null) go = new GameObject("iTween Camera Fade");
        var fade = go.GetComponent<Fade>() ?? go.AddComponent<Fade>();
        fade.texture = texture; fade.depth = depth; fade.alpha = 0;
        return go;
    }

    public static void CameraFadeTo(float amount, float time) { FadeTween(null, amount, time); }
    public static void CameraFadeFrom(float amount, float time) { FadeTween(amount, null, time); }

    static void FadeTween(float? from, float? to, float time)
    {
        var go = GameObject.Find("iTween Camera Fade");
        var fade = go != null ? go.GetComponent<Fade>() : null;
        if (fade == null) { Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before atttempting to use camera fading."); return; }
        float a = from ?? fade.alpha, b = to ?? fade.alpha;
        fade.alpha = a;
        Launch(go, Hash("time", time), f => fade.alpha = Mathf.Lerp(a, b, f));
    }
}

public class iTweenPath : MonoBehaviour
{
    public int nodeCount;
}
