// Stand-in for UnityEngine.GUI and GUILayout (labels drawn this frame are kept in GUI.lines)
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static List<string> lines = new List<string>(); // not Unity API: this frame's labels, cleared before OnGUI
        public static Color color = Color.white;
    }

    public static class GUILayout
    {
        public static void Label(string text) { GUI.lines.Add(text); }
    }
}
