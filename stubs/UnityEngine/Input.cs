// Stand-in for Unity 4's UnityEngine: Input (keys, mouse, touches), fed by EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The keys the game reads, with Unity's values; Mouse0 + n is mouse button n.</summary>
	public enum KeyCode { Escape = 27, S = 115, W = 119, Mouse0 = 323 }

	public enum TouchPhase { Moved = 1 }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
	}

	/// <summary>Keys (and the mouse buttons, from KeyCode.Mouse0 on) pressed with EngineHost.PressKey hold for one frame. There is no touch screen.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> pressedNext = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static Vector3 lastMousePosition, mouseDelta;

		internal static void Press(KeyCode key) { pressedNext.Add(key); }

		internal static void Reset()
		{
			pressedNext.Clear();
			pressed.Clear();
			lastMousePosition = mouseDelta = Vector3.zero;
		}

		internal static void BeginFrame()
		{
			pressed.UnionWith(pressedNext);
			pressedNext.Clear();
			mouseDelta = EngineHost.MousePosition - lastMousePosition;
			lastMousePosition = EngineHost.MousePosition;
		}

		internal static void EndFrame() { pressed.Clear(); }

		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
		public static bool GetMouseButton(int button) { return pressed.Contains(KeyCode.Mouse0 + button); }

		/// <summary>"Mouse X" / "Mouse Y": the mouse movement of this frame times Unity's default sensitivity 0.1.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentOutOfRangeException("index", "Index out of bounds: there are " + touchCount + " touches.");
		}
	}
}
