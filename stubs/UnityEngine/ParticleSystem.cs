// Stand-in for UnityEngine's ParticleSystem (no Unity here): it holds whether it plays and emits; no particles are simulated.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}
}
