// Stands in for part of the Unity engine: GUI (drawn items recorded in EngineHost.GUILabels).
namespace UnityEngine
{
	public static class GUI
	{
		// True once when EngineHost.PressedButtons holds the text.
		public static bool Button(Rect position, string text)
		{
			EngineHost.GUILabels.Add("[" + text + "]");
			return EngineHost.PressedButtons.Remove(text);
		}
		public static void Label(Rect position, string text) => EngineHost.GUILabels.Add(text);
		public static void DrawTexture(Rect position, Texture image) => EngineHost.GUILabels.Add("<" + (image != null ? image.name : "null") + ">");
	}
}
