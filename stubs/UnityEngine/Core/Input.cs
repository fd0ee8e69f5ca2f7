// Stands in for UnityEngine.Input, Touch, TouchPhase and KeyCode: taps and keys come from Engine.Tap/PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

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
		public static bool GetMouseButtonDown(int button) { return GetMouseButton(button); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touching && phase == TouchPhase.Ended; }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}
}
