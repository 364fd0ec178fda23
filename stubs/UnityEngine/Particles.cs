// Stand-in for the engine (UnityEngine): the particle system, a holder of its settings and of its
// play state. No particle is simulated or drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing = true;

		/// <summary>The engine's defaults; a system plays from the start (play on awake).</summary>
		public ParticleSystem()
		{
			duration = 5f;
			startLifetime = 5f;
			startSpeed = 5f;
			startSize = 1f;
			startColor = Color.white;
			emissionRate = 10f;
			enableEmission = true;
		}

		public float duration { get; private set; }
		public float startLifetime { get; set; }
		public float startSpeed { get; set; }
		public float startSize { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; }
		public float emissionRate { get; set; }
		public bool enableEmission { get; set; }

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}
}
