// Stand-in for the engine's immediate-mode GUI: controls answer the mouse and are kept for the start to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public RectOffset padding = new RectOffset();
		public TextAnchor alignment;

		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			font = other.font;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			alignment = other.alignment;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { label, button, box }.Concat(customStyles))
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return GUIStyle.none;
		}

		// Instantiating a skin copies it with its own styles.
		internal override Object CloneAsset()
		{
			return new GUISkin
			{
				name = name,
				font = font,
				label = new GUIStyle(label),
				button = new GUIStyle(button),
				box = new GUIStyle(box),
				customStyles = customStyles.Select(s => new GUIStyle(s)).ToArray()
			};
		}
	}

	/// <summary>
	/// There are no Layout or Used values here, unlike Unity's EventType.
	/// </summary>
	public enum EventType
	{
		MouseDown,
		MouseUp,
		MouseDrag,
		Repaint
	}

	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		internal bool used;

		public void Use()
		{
			// Only this flag is set and the event keeps its type, unlike Unity, where Use()
			// changes the type to EventType.Used.
			used = true;
		}
	}

	public sealed class ExitGUIException : Exception
	{
	}

	public static class GUIUtility
	{
		public static void ExitGUI()
		{
			throw new ExitGUIException();
		}
	}

	// One control drawn in the last frame, as the start's screen command shows it.
	internal class GUIControl
	{
		internal string kind;
		internal Rect rect;
		internal string text;
		internal string style;
		internal bool enabled;
	}

	public static class GUI
	{
		private static GUISkin defaultSkin = new GUISkin { name = "default" };
		private static GUISkin currentSkin;
		private static Vector2 groupOffset;
		private static Stack<Vector2> groups = new Stack<Vector2>();
		private static Vector2 mouse, press;
		internal static List<GUIControl> controls = new List<GUIControl>();
		internal static List<GUIControl> lastFrame = new List<GUIControl>();

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static int depth;
		public static bool enabled = true;

		public static GUISkin skin
		{
			get { return currentSkin ?? defaultSkin; }
			set { currentSkin = value; }
		}

		internal static void BeginFrame()
		{
			lastFrame = controls;
			controls = new List<GUIControl>();
			mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			press = new Vector2(Input.pressPosition.x, Screen.height - Input.pressPosition.y);
			Event.current = new Event
			{
				type = Input.down ? EventType.MouseDown : Input.up ? EventType.MouseUp : Input.GetMouseButton(0) ? EventType.MouseDrag : EventType.Repaint,
				mousePosition = mouse
			};
		}

		internal static void BeginScript(MonoBehaviour b)
		{
			currentSkin = null;
			color = Color.white;
			backgroundColor = Color.white;
			enabled = true;
			depth = b.guiDepth;
			groups.Clear();
			groupOffset = Vector2.zero;
			Event.current.mousePosition = mouse;
		}

		internal static void EndScript(MonoBehaviour b)
		{
			b.guiDepth = depth;
		}

		private static Rect Absolute(Rect rect)
		{
			return new Rect(rect.x + groupOffset.x, rect.y + groupOffset.y, rect.width, rect.height);
		}

		private static Rect Record(string kind, Rect rect, string text, GUIStyle style)
		{
			Rect abs = Absolute(rect);
			controls.Add(new GUIControl { kind = kind, rect = abs, text = text ?? string.Empty, style = style == null ? string.Empty : style.name, enabled = enabled });
			return abs;
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		// True on the frame a press that began inside the button is released inside it.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect abs = Record("Button", position, text, style);
			Event e = Event.current;
			if (!enabled || e.used || e.type != EventType.MouseUp || !abs.Contains(mouse) || !abs.Contains(press))
				return false;
			e.Use();
			return true;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text, style);
		}

		public static void Label(Rect position, Texture image)
		{
			Record("Label", position, image == null ? string.Empty : "[" + image.name + "]", skin.label);
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, text, style);
		}

		// A texture drawn fully transparent is not seen, so it is not kept.
		public static void DrawTexture(Rect position, Texture image)
		{
			if (color.a <= 0f)
				return;
			Record("Texture", position, image == null ? string.Empty : image.name, null);
		}

		public static void BeginGroup(Rect position)
		{
			BeginGroup(position, GUIStyle.none);
		}

		public static void BeginGroup(Rect position, GUIStyle style)
		{
			Record("Group", position, string.Empty, style);
			groups.Push(groupOffset);
			groupOffset += new Vector2(position.x, position.y);
			Event.current.mousePosition = mouse - groupOffset;
		}

		public static void EndGroup()
		{
			groupOffset = groups.Count > 0 ? groups.Pop() : Vector2.zero;
			Event.current.mousePosition = mouse - groupOffset;
		}

		// A press on the track, or a drag that began there, moves the value to the mouse.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect abs = Record("Slider", position, value.ToString("0.##"), skin.box);
			if (enabled && Input.GetMouseButton(0) && abs.Contains(press))
				value = leftValue + Mathf.Clamp01((mouse.x - abs.x) / abs.width) * (rightValue - leftValue);
			return value;
		}
	}
}
