// Stands in for part of the Unity engine: namespace UnityEngine.SocialPlatforms (imported by the scripts, nothing used).
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { }
}
