// Stands in for part of the Unity engine: ParticleSystem (state only, nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public int maxParticles = 1000;
		bool _playing;
		public bool isPlaying => _playing;
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
	}
}
