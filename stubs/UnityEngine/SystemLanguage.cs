// Stands in for part of the Unity engine: the SystemLanguage enum.
namespace UnityEngine
{
	public enum SystemLanguage { English, Korean }
}
