// Stands in for UnityEngine.ParticleSystem: keeps its settings and play time; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; }
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;

		bool playing;
		float playedAt, simulated;

		float elapsed { get { return Time.time - playedAt + simulated; } }

		// A system that does not loop stops after its duration.
		public bool isPlaying { get { return playing && (loop || elapsed < duration); } }

		public void Play()
		{
			playing = true;
			playedAt = Time.time;
			simulated = 0f;
		}

		public void Stop() { playing = false; }

		public bool IsAlive(bool withChildren)
		{
			if (isPlaying)
				return true;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this && child.IsAlive(false))
						return true;
			return false;
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			if (restart)
				Play();
			simulated += t;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this)
						child.Simulate(t, false, restart);
		}
	}
}
