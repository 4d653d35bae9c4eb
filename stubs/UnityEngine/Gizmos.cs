// Stand-in for the Unity engine (not rebuilt): Gizmos and GUI — editor drawing and immediate-mode GUI; they draw
// nothing. OnGUI runs once a frame (Engine.Step); the host plays the player's input on it with the stand-in's own
// GUI.ClickButton and GUI.TypeText, which the matching call of an OnGUI in the next frame takes (input on nothing
// drawn then is lost).
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		static readonly System.Collections.Generic.List<string> clicks = new System.Collections.Generic.List<string>();
		static string typed;

		/// <summary>True once for each ClickButton of its text.</summary>
		public static bool Button(Rect position, string text) { return clicks.Remove(text); }
		public static string TextArea(Rect position, string text, int maxLength) { return Edit(text, maxLength); }
		public static string TextField(Rect position, string text, int maxLength) { return Edit(text, maxLength); }

		// The host's side

		/// <summary>The player presses the button showing this text.</summary>
		public static void ClickButton(string text) { clicks.Add(text); }

		/// <summary>The player types this text into the first text area or field drawn (it replaces what it held).</summary>
		public static void TypeText(string text) { typed = text; }

		static string Edit(string text, int maxLength)
		{
			if (typed == null) return text;
			string t = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			typed = null;
			return t;
		}

		// Engine.Step, after the frame's OnGUI calls; and Engine.Reset.
		internal static void Reset()
		{
			clicks.Clear();
			typed = null;
		}
	}
}
