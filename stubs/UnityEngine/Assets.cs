// Stand-ins for Unity's assets and state-only components (audio, camera, textures, materials), written for
// this project from the game's calls; not Unity's source. Nothing is rendered or heard: they keep state.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Defaults to one second and can be set; Unity's length is read-only and taken from the
        /// clip's data.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from a PNG or JPEG header; false when the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC2) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; return true; }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity's Find returns null for a shader it doesn't
        /// know.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Offsets and scales set on the source aren't copied, unlike Unity, which copies all of a
        /// material's properties.
        /// </summary>
        public Material(Material source) { shader = source.shader; name = source.name; mainTexture = source.mainTexture; color = source.color; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out var v) ? v : Vector2.zero; }
        public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
        public Vector2 GetTextureScale(string property) { return scales.TryGetValue(property, out var v) ? v : Vector2.one; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    /// <summary>Keeps what plays; Play and Stop log nothing, the host reads clip and isPlaying.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true, loop, mute;
        public float volume = 1f, pitch = 1f, maxDistance = 500f, spatialBlend;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause; in Unity it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        /// <summary>
        /// Nothing plays here; Unity plays the clip on this source alongside whatever else it
        /// plays.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f, depth, orthographicSize = 5f;
        public bool orthographic;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor;
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public float aspect { get { return pixelWidth / (float)pixelHeight; } }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        Matrix4x4? customProjection;
        public Matrix4x4 projectionMatrix { get { return customProjection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); } set { customProjection = value; } }
        /// <summary>Viewport (0..1 across the camera's rect) at depth z in front of the camera, to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h * aspect, (v.y * 2 - 1) * h, v.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            float vx = (p.x - rect.x * Screen.width) / pixelWidth, vy = (p.y - rect.y * Screen.height) / pixelHeight;
            var near = ViewportToWorldPoint(new Vector3(vx, vy, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }
}
