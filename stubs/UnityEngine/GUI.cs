// Stand-in for Unity's immediate-mode GUI: OnGUI each frame, state kept, nothing drawn; the host presses buttons by text.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Texture2D background; public Color textColor; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
    }
    public class GUISkin : Object { public GUIStyle label = new GUIStyle(); }
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        static readonly List<string> pressed = new List<string>();
        /// <summary>The label texts drawn in the last OnGUI pass.</summary>
        public static readonly List<string> Labels = new List<string>();
        static GUISkin m_skin = new GUISkin();
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static GUISkin skin { get { return m_skin; } set { m_skin = value ?? new GUISkin(); } }

        [ModuleInitializer]
        internal static void Hook()
        {
            // Broadcasts OnGUI once per frame after resetting matrix and color; Unity can call
            // OnGUI several times a frame, once per GUI event.
            Engine.LateFrame += () => { matrix = Matrix4x4.identity; color = Color.white; Labels.Clear(); Engine.Broadcast("OnGUI"); };
            Engine.OnReset += () => pressed.Clear();
        }

        /// <summary>Host: the next Button (GUI or GUILayout) showing this text reports one press.</summary>
        public static void Press(string text) { pressed.Add(text); }
        internal static bool Take(string text) { return pressed.Remove(text); }

        /// <summary>
        /// Draws nothing, unlike Unity.
        /// </summary>
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { Labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
        public static void DrawTexture(Rect position, Texture image) { }
        /// <summary>
        /// True only when Press queued this exact text, and each true result uses up one queued
        /// entry; in Unity it is true when the user clicks the button.
        /// </summary>
        public static bool Button(Rect position, string text) { return Take(text); }
    }

    public static class GUILayout
    {
        static readonly Stack<Rect> areas = new Stack<Rect>();
        /// <summary>The area's label, so the host can name a button as "LABEL TEXT" where texts repeat across areas.</summary>
        static string areaLabel;
        public static void BeginArea(Rect screenRect) { areas.Push(screenRect); areaLabel = null; }
        public static void EndArea() { if (areas.Count > 0) areas.Pop(); }
        public static void Label(string text, params GUILayoutOption[] options) { areaLabel = text; }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Take(text) || areaLabel != null && GUI.Take(areaLabel + " " + text); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = pivotPoint;
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return GUI.matrix.inverse.MultiplyPoint(screenPoint); }
    }
}
