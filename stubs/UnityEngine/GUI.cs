// Stand-in for UnityEngine's immediate-mode GUI (Unity engine): what OnGUI draws each frame is recorded, and that record is the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object
	{
		public Font() {}
		public Font(string name) { this.name = name; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() {}
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public RectOffset padding = new RectOffset();
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public class DrawnLabel
		{
			public string Text; public Rect Rect; public Color Color;
			public DrawnLabel(string text, Rect rect, Color color) { Text = text; Rect = rect; Color = color; }
		}

		public class DrawnTexture
		{
			public string Name; public Rect Rect; public Color Color;
			public DrawnTexture(string name, Rect rect, Color color) { Name = name; Rect = rect; Color = color; }
		}

		// This frame's screen: rects as drawn, in pixels from the top left, after GUI.matrix.
		public static readonly List<DrawnLabel> Labels = new List<DrawnLabel>();
		public static readonly List<DrawnTexture> Textures = new List<DrawnTexture>();

		static readonly GUISkin defaultSkin = new GUISkin { name = "GameSkin" };
		static GUISkin currentSkin = defaultSkin;

		public static GUISkin skin {
			get { return currentSkin; }
			set { currentSkin = value ?? defaultSkin; }
		}
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// Host side: called before the frame's OnGUI calls.
		public static void BeginFrame() {
			Labels.Clear();
			Textures.Clear();
			BeginOnGUI();
		}

		// As Unity, each OnGUI call starts from the default matrix, color and skin.
		public static void BeginOnGUI() {
			matrix = Matrix4x4.identity;
			color = Color.white;
			currentSkin = defaultSkin;
		}

		public static void Label(Rect position, string text) {
			Labels.Add(new DrawnLabel(text, OnScreen(position), color));
		}

		public static void DrawTexture(Rect position, Texture image) {
			if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
			Textures.Add(new DrawnTexture(image.name, OnScreen(position), color));
		}

		// The cells are laid out row by row, xCount to a row; a left press in a cell selects it.
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) {
			if (texts == null || texts.Length == 0) return selected;
			if (xCount < 1) xCount = 1;
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			int result = selected;
			for (int i = 0; i < texts.Length; i++) {
				Rect cell = OnScreen(new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h));
				Labels.Add(new DrawnLabel(texts[i], cell, color));
				if (Input.GetMouseButtonUp(0) && cell.Contains(mouse)) result = i; // as Unity, a cell is chosen when the press ends on it
			}
			return result;
		}

		// Translation and scale of the matrix apply to the rect; under a rotation only its centre moves.
		static Rect OnScreen(Rect r) {
			Matrix4x4 m = matrix;
			if (m.m01 == 0 && m.m10 == 0) return new Rect(m.m00 * r.x + m.m03, m.m11 * r.y + m.m13, m.m00 * r.width, m.m11 * r.height);
			Vector3 c = m.MultiplyPoint3x4(new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0));
			float sx = (float) Math.Round(Math.Sqrt(m.m00 * m.m00 + m.m10 * m.m10), 5), sy = (float) Math.Round(Math.Sqrt(m.m01 * m.m01 + m.m11 * m.m11), 5);
			return new Rect(c.x - r.width * sx / 2, c.y - r.height * sy / 2, r.width * sx, r.height * sy);
		}
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), new Vector3(1, 1, 1))
				* Matrix4x4.TRS(-pivot, Quaternion.identity, new Vector3(1, 1, 1)) * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(-pivot, Quaternion.identity, new Vector3(1, 1, 1)) * GUI.matrix;
		}
	}
}
