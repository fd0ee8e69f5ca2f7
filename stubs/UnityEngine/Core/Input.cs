// Stands in for UnityEngine.Input, Touch, TouchPhase and KeyCode: taps and keys come from Engine.Tap/PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The keys the game reads.
	public enum KeyCode { Escape, Space, C, V, X, Z }

	// A tap is a touch (and left mouse button) that begins in one frame and ends in the next.
	public static class Input
	{
		internal static readonly Queue<Vector2> taps = new Queue<Vector2>();
		internal static readonly List<KeyCode> keyQueue = new List<KeyCode>();
		static List<KeyCode> down = new List<KeyCode>(), up = new List<KeyCode>();
		static bool touching;
		static TouchPhase phase;
		static Vector2 point;

		internal static void Advance()
		{
			if (touching && phase == TouchPhase.Began) phase = TouchPhase.Ended;
			else if (touching) touching = false;
			if (!touching && taps.Count > 0) { point = taps.Dequeue(); touching = true; phase = TouchPhase.Began; }
			up = down;
			down = new List<KeyCode>(keyQueue);
			keyQueue.Clear();
		}

		internal static void Reset()
		{
			taps.Clear(); keyQueue.Clear(); down.Clear(); up.Clear();
			touching = false; point = Vector2.zero;
		}

		public static bool touchSupported { get { return true; } }
		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = point, phase = phase };
		}

		public static Vector3 mousePosition { get { return new Vector3(point.x, point.y, 0f); } }
		public static bool GetMouseButton(int button) { return button == 0 && touching && phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touching && phase == TouchPhase.Ended; }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// A key counts as down only in the frame it is fed, so GetKey equals GetKeyDown, unlike
		/// Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}
}
