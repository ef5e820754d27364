// Stands in for part of the Unity engine: Behaviour (a component that can be enabled).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; (this as MonoBehaviour)?.Sync(); }
		}
	}
}
