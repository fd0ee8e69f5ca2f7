// Stands in for UnityEngine.Rect: a 2D rectangle, of which the game reads the size.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float width, height;

		public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
	}
}
