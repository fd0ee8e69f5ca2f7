// Stands in for UnityEngine's yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ResourceRequest.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done, atEndOfFrame;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal int doneFrame = Time.frameCount + 1;
		public bool isDone { get { return Time.frameCount >= doneFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}
}
