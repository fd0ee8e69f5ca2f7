// Stands in for UnityEngine's yield instructions: Coroutine, WaitForSeconds, AsyncOperation, ResourceRequest.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Done from the next frame on, not when loading really finishes as in Unity.
		/// </summary>
		internal int doneFrame = Time.frameCount + 1;
		public bool isDone { get { return Time.frameCount >= doneFrame; } }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}
}
