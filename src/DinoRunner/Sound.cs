/*
 * Component that holds a sound's type, name and clip for lookup elsewhere.
 */
using UnityEngine;

namespace DinoRunner
{
	public class Sound : MonoBehaviour
	{
		public SoundTypes SoundType;
		public SoundNames Name;
        public AudioClip AudioClip;
	}
}
