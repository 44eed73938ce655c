// Stand-in for Unity's rendering state (renderers, lights, projector, particles, render/quality settings): kept, never drawn.
using System;

namespace UnityEngine
{
    /// <summary>Shares its materials until material(s) is read, which gives it its own copies, as Unity does.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        bool own;
        void Own()
        {
            if (own) return;
            mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
            own = true;
        }
        void SetFirst(Material m) { mats = mats.Length == 0 ? new Material[1] : (Material[])mats.Clone(); mats[0] = m; }
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { SetFirst(value); own = false; } }
        public Material material { get { Own(); return sharedMaterial; } set { SetFirst(value); own = true; } }
        public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = true; } }
    }
    public class MeshRenderer : Renderer { }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1f, shadowStrength = 1f;
        public bool alreadyLightmapped;
    }
    public class Projector : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This only sets the flag; no particles are emitted or simulated.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
    }
    public class LightmapData { }
    public static class LightmapSettings { public static LightmapData[] lightmaps { get; set; } = new LightmapData[0]; }
    public static class QualitySettings { public static int antiAliasing { get; set; } }
    /// <summary>
    /// Does nothing here, where Unity merges the static meshes under the root into batches.
    /// </summary>
    public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }
    public static class GL
    {
        public static bool invertCulling { get; set; }
        public static void SetRevertBackfacing(bool revertBackFaces) { invertCulling = revertBackFaces; }
    }
}
