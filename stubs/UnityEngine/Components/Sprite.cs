// Stands in for UnityEngine.Sprite and Texture2D: image assets; a sprite keeps its size and pivot, nothing is drawn.
namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		// A blank sprite is 100 x 100 pixels at 100 pixels a unit, centred.
		public Rect rect { get; private set; } = new Rect(0f, 0f, 100f, 100f);
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		float pixelsPerUnit = 100f;

		// pivot is relative to the rect (0..1), as Sprite.Create takes it.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
			}
		}
	}
}
