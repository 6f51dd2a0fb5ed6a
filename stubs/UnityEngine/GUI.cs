// Stand-in for UnityEngine.GUI, GUILayout and Rect (labels drawn this frame are kept in GUI.lines)
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI
    {
        public static List<string> lines = new List<string>(); // not Unity API: this frame's labels, cleared before OnGUI
        public static Color color = Color.white;
        public static void Label(Rect position, string text) { lines.Add(text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { GUI.lines.Add(text); }
    }
}
