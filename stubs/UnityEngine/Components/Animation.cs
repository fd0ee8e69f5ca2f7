// Stands in for UnityEngine.Animation (legacy clips): keeps what plays; nothing animates.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		// The clip named in the last Play(string); Play() starts the default clip.
		public string CurrentClip { get; private set; }
		public bool isPlaying { get; private set; }

		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation)
		{
			CurrentClip = animation;
			return Play();
		}

		public void Stop() { isPlaying = false; }
	}
}
