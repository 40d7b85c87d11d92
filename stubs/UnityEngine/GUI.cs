// Stand-in for the engine's immediate-mode GUI: groups nest and clip, buttons are hit-tested, and
// what a frame drew is kept (EngineHost.drawn) for the host to print. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }
    public enum TextClipping { Clip, Overflow }
    public enum EventType { Repaint }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
        public TextAnchor alignment;
        public TextClipping clipping;
        public float fixedHeight;
        public Font font;
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle label = new GUIStyle { name = "Label" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            return styleName == "Label" ? label : customStyles.FirstOrDefault(s => s.name == styleName);
        }
    }

    /// <summary>One thing a frame drew: its kind, text, the rect it was given (in its group) and the
    /// screen area left visible after the groups' clipping.</summary>
    public class GUIDrawn
    {
        public string kind, text;
        public Rect rect, area;
    }

    public class Event
    {
        public static Event current = new Event();
        /// <summary>The host runs OnGUI once a frame, as the engine's repaint.</summary>
        public EventType type { get { return EventType.Repaint; } }
        /// <summary>Relative to the current group.</summary>
        public Vector2 mousePosition { get { return EngineHost.mousePosition - GUI.origin; } }
    }

    public static class GUIUtility
    {
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint - GUI.origin; }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.Translate(pivotPoint) * Matrix4x4.RotateZ(angle) * Matrix4x4.Translate(new Vector2(-pivotPoint.x, -pivotPoint.y)) * GUI.matrix;
        }
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static readonly Stack<Rect[]> groups = new Stack<Rect[]>();
        static bool eventUsed;

        internal static Vector2 origin { get { return groups.Count == 0 ? new Vector2(0, 0) : new Vector2(groups.Peek()[0].x, groups.Peek()[0].y); } }
        static Rect clip { get { return groups.Count == 0 ? new Rect(0, 0, Screen.width, Screen.height) : groups.Peek()[1]; } }

        /// <summary>Called by the host before each behaviour's OnGUI.</summary>
        internal static void Reset(bool newFrame)
        {
            groups.Clear();
            skin = EngineHost.defaultSkin;
            matrix = Matrix4x4.identity;
            if (newFrame)
            {
                eventUsed = false;
                EngineHost.drawn = new List<GUIDrawn>();
            }
        }

        static Rect Intersect(Rect a, Rect b)
        {
            float x = System.Math.Max(a.x, b.x), y = System.Math.Max(a.y, b.y);
            return new Rect(x, y, System.Math.Max(0, System.Math.Min(a.xMax, b.xMax) - x), System.Math.Max(0, System.Math.Min(a.yMax, b.yMax) - y));
        }

        static Rect Draw(string kind, Rect position, string text)
        {
            Rect area = Intersect(clip, new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height));
            EngineHost.drawn.Add(new GUIDrawn { kind = kind, text = text, rect = position, area = area });
            return area;
        }

        public static void BeginGroup(Rect position)
        {
            Rect screen = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
            groups.Push(new[] { screen, Intersect(clip, screen) });
        }

        public static void EndGroup() { groups.Pop(); }

        /// <summary>True on a left-button release inside the visible part of the button; the event is then used.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect area = Draw("button", position, text);
            if (eventUsed || !Input.GetMouseButtonUp(0) || !area.Contains(EngineHost.mousePosition))
                return false;
            eventUsed = true;
            return true;
        }

        public static void Label(Rect position, string text) { Draw("label", position, text); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, text); }
        public static void Box(Rect position, string text) { Draw("box", position, text); }
        public static void Box(Rect position, string text, GUIStyle style) { Draw("box", position, text); }
        public static void DrawTexture(Rect position, Texture image) { Draw("texture", position, image == null ? string.Empty : image.name); }
    }
}
