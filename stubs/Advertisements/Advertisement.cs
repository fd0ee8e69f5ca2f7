// Stands in for UnityEngine.Advertisements (Unity Ads): always supported, ready from the frame after the first Initialize; Show reports the result the host sets.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// The result the next shown ad reports; the host or a test sets it.
		public static ShowResult NextResult = ShowResult.Finished;
		public static bool allowPrecache;

		public static bool isSupported { get { return true; } }

		/// Null until the first Initialize, then false until the service has initialised on the next frame.
		internal static bool? ready;

		public static void Initialize(string appId, bool testMode) { if (ready == null) { ready = false; NextFrame.Run(() => ready = true); } }

		public static bool isReady(string zoneId = null) { return ready == true; }

		/// The result comes on the next frame, when the ad has closed.
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			ShowResult result = NextResult;
			NextFrame.Run(() => { if (options != null && options.resultCallback != null) options.resultCallback(result); });
		}
	}
}
