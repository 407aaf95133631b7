// Stand-in for UnityEngine (Unity engine): input from the host (mouse, keys, device orientation), and the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Mouse0 = 323 }

	public struct Touch
	{
		public Vector2 position;
	}

	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> pressed = new HashSet<string>();
		static readonly HashSet<string> released = new HashSet<string>();

		public static Vector3 mousePosition { get; private set; }
		public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
		/// <summary>
		/// Always empty in this stub, unlike Unity, which reports the current touches.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool anyKey { get { return held.Count > 0; } }

		public static bool GetMouseButton(int button) { return held.Contains(MouseName(button)); }
		public static bool GetMouseButtonDown(int button) { return pressed.Contains(MouseName(button)); }
		public static bool GetMouseButtonUp(int button) { return released.Contains(MouseName(button)); }
		public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return held.Contains(KeyName(key)); }
		public static bool GetKeyDown(string name) { return pressed.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(KeyName(key)); }

		/// <summary>
		/// Only up, down, left and right exist here, each 1 while its arrow key is held and 0
		/// otherwise, with none of the negative values or smoothing of Unity's configured axes.
		/// </summary>
		public static float GetAxis(string axisName) {
			switch (axisName) {
				case "up": return GetKey("up arrow") ? 1 : 0;
				case "down": return GetKey("down arrow") ? 1 : 0;
				case "left": return GetKey("left arrow") ? 1 : 0;
				case "right": return GetKey("right arrow") ? 1 : 0;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		static string MouseName(int button) { return "mouse " + button; }

		static string KeyName(KeyCode key) { return MouseName(key - KeyCode.Mouse0); }

		// Host side. Pixels from the bottom left, as Unity's mousePosition.
		public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void SetMouseButton(int button, bool down) { SetKey(MouseName(button), down); }

		// Unity's key names: "space", "escape", "up arrow", ...; the host sets them between frames.
		public static void SetKey(string name, bool down) {
			name = name.ToLowerInvariant();
			if (down) { if (held.Add(name)) pressed.Add(name); }
			else if (held.Remove(name)) released.Add(name);
		}

		public static void EndFrame() {
			pressed.Clear();
			released.Clear();
		}
	}
}
