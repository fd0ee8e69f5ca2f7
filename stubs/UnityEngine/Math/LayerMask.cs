// Stands in for UnityEngine.LayerMask: a bit mask of layers, used as an int.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
	}
}
