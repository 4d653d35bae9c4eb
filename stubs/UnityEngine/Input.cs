// Stand-in for the Unity engine (not rebuilt): Input — no devices; the host plays the player's mouse and touches
// with the stand-in's own SetMousePosition, PressMouseButton, ReleaseMouseButton and SetTouches. A press or
// release shows in GetMouseButtonDown/Up during the next frame (Engine.Step) only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly bool[] pressed = new bool[3];
		static readonly bool[] released = new bool[3];
		static readonly bool[] pressedThisFrame = new bool[3];
		static readonly bool[] releasedThisFrame = new bool[3];
		static Touch[] currentTouches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		public static bool multiTouchEnabled { get; set; }

		public static bool GetMouseButton(int button) { return Valid(button) && held[button]; }

		public static bool GetMouseButtonDown(int button) { return Valid(button) && pressedThisFrame[button]; }

		public static bool GetMouseButtonUp(int button) { return Valid(button) && releasedThisFrame[button]; }

		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

		public static int touchCount { get { return currentTouches.Length; } }

		public static Touch GetTouch(int index) { return currentTouches[index]; }

		// The host's side

		public static void SetMousePosition(Vector3 position) { mousePosition = position; }

		public static void PressMouseButton(int button)
		{
			held[button] = true;
			pressed[button] = true;
		}

		public static void ReleaseMouseButton(int button)
		{
			held[button] = false;
			released[button] = true;
		}

		public static void SetTouches(params Touch[] touches) { currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

		static bool Valid(int button) { return button >= 0 && button < 3; }

		// Engine.Step: presses and releases made before the frame show during it.
		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++)
			{
				pressedThisFrame[i] = pressed[i];
				releasedThisFrame[i] = released[i];
				pressed[i] = released[i] = false;
			}
		}

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) held[i] = pressed[i] = released[i] = pressedThisFrame[i] = releasedThisFrame[i] = false;
			currentTouches = new Touch[0];
			mousePosition = Vector3.zero;
			multiTouchEnabled = false;
		}
	}

	public struct Touch
	{
		/// <summary>The stand-in's own: a touch for Input.SetTouches.</summary>
		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}

		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

	public static class Screen
	{
		/// <summary>Settable by the host (the stand-in's own setter).</summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}
}
