// Stands in for UnityEngine.Application, NetworkReachability, Handheld (a vibration prints a line), Screen, SleepTimeout and Time (a fixed frame step scaled by timeScale).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestScene(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { doneFrame = int.MaxValue };
			Engine.RequestScene(name, op);
			return op;
		}
		public static string loadedLevelName { get { return Engine.sceneName; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
		/// <summary>
		/// Only prints the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { Console.WriteLine("[Quit]"); Engine.QuitRequested = true; }
		// Online: the sign-in and sharing stand-ins answer without a network.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
	}

	/// <summary>
	/// Unity's enum also has ReachableViaCarrierDataNetwork, which this one lacks.
	/// </summary>
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("[Vibrate]"); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Time
	{
		static float m_time, m_delta, m_realDelta, m_scale = 1f;
		static int m_frame;

		public static float time { get { return m_time; } }
		public static float deltaTime { get { return m_delta; } }
		public static float timeScale { get { return m_scale; } set { m_scale = value; } }
		public static float unscaledDeltaTime { get { return m_realDelta; } }
		public static int frameCount { get { return m_frame; } }

		/// <summary>
		/// Every frame gets the same given step, while Unity measures the real time elapsed.
		/// </summary>
		internal static void Advance(float step)
		{
			m_frame++;
			m_realDelta = step;
			m_delta = step * m_scale;
			m_time += m_delta;
		}

		internal static void Reset() { m_time = m_delta = m_realDelta = 0f; m_scale = 1f; m_frame = 0; }
	}
}
