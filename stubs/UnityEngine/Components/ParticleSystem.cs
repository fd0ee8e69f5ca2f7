// Stands in for UnityEngine.ParticleSystem: keeps its settings and play time; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration { get; } = 5f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;

		bool playing;
		float playedAt, simulated;

		public void Play()
		{
			playing = true;
			playedAt = Time.time;
			simulated = 0f;
		}

		// A played system is alive for its duration (time Simulate skipped counts too).
		public bool IsAlive(bool withChildren)
		{
			if (playing && Time.time - playedAt + simulated < duration)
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
