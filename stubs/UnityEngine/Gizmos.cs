// Stand-in for the Unity engine (not rebuilt): Gizmos and GUI — editor drawing and immediate-mode GUI; they draw
// nothing (OnGUI and OnDrawGizmos run only if the host calls them), so no button is ever pressed.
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
		public static bool Button(Rect position, string text) { return false; }
		public static string TextArea(Rect position, string text, int maxLength) { return text; }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
	}
}
