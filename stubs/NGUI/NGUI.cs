// Stand-in for the NGUI widgets, written for this project from the game's calls; not NGUI's source.
// Widgets keep their state (text, sprite name, size, alpha); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
    public float alpha { get { return color.a; } set { var c = color; c.a = value; color = c; } }
    /// <summary>No atlas or font is loaded here, so the widget keeps its size.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIFont : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 1080;
    /// <summary>
    /// Always equals manualHeight here; NGUI derives activeHeight from the root's scaling style and
    /// the screen height.
    /// </summary>
    public int activeHeight { get { return manualHeight; } }
}

public class UIDragScrollView : MonoBehaviour { }

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite = "", hoverSprite = "", pressedSprite = "", disabledSprite = "";
    /// <summary>
    /// A plain field in this stub, so changing it leaves the collider and sprite alone; NGUI's
    /// UIImageButton.isEnabled switches both.
    /// </summary>
    public bool isEnabled = true;
}

public class UIButton : MonoBehaviour
{
    GameObject target;
    public GameObject tweenTarget { get { return target != null ? target : gameObject; } set { target = value; } }
    public string hoverSprite = "", pressedSprite = "", disabledSprite = "";
    string normal = "";
    bool on = true;
    public string normalSprite { get { return normal; } set { normal = value; if (on) Show(value); } }
    public bool isEnabled
    {
        get { return on; }
        set { on = value; var c = GetComponent<Collider>(); if (c != null) c.enabled = value; Show(value ? normal : disabledSprite); }
    }
    void Show(string sprite)
    {
        var s = tweenTarget.GetComponent<UISprite>();
        if (s != null && !string.IsNullOrEmpty(sprite)) s.spriteName = sprite;
    }
}

/// <summary>Advances with real time (NGUI's default ignores the time scale).</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style = Style.Once;
    public float duration = 1f, delay;
    public bool ignoreTimeScale = true;
    public GameObject eventReceiver;
    public string callWhenFinished;
    protected float factor;
    float direction = 1f, delayLeft;

    public float tweenFactor { get { return factor; } }

    public void ResetToBeginning() { factor = 0; direction = 1f; delayLeft = delay; Sample(0); }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delayLeft > 0) { delayLeft -= dt; return; }
        factor += direction * (duration > 0 ? dt / duration : 1f);
        bool finished = false;
        if (style == Style.Loop && factor > 1f) factor -= Mathf.Floor(factor);
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        else if (style == Style.Once && factor >= 1f) { factor = 1f; finished = true; }
        Sample(factor);
        if (finished)
        {
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected abstract void Sample(float f);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tw = go.GetComponent<T>() ?? go.AddComponent<T>();
        tw.style = Style.Once;
        tw.duration = duration;
        tw.factor = 0; tw.direction = 1f; tw.delayLeft = tw.delay;
        tw.enabled = true;
        return tw;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get { var w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
        set { var w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }
    protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tw = Begin<TweenAlpha>(go, duration);
        tw.from = tw.value;
        tw.to = alpha;
        if (duration <= 0f) { tw.Sample(1f); tw.enabled = false; }
        return tw;
    }
}

public static class NGUITools
{
    /// <summary>Every clip played, in order (nothing is heard).</summary>
    public static readonly List<AudioClip> Played = new List<AudioClip>();

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }
    /// <summary>
    /// Plays nothing and always returns null, unlike NGUI, which plays the clip on an AudioSource
    /// by the audio listener and returns that source.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null) return null;
        Played.Add(clip);
        Debug.Log("Sound: " + clip.name);
        return null;
    }
}
