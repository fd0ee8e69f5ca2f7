// Stands in for UnityEngine.Renderer and SpriteRenderer: they keep what is shown; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// A unit square at the transform, scaled like it.
		public virtual Bounds bounds { get { return Box(Vector3.zero, Vector3.one); } }

		protected Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 s = transform.lossyScale;
			Vector3 d = Vector3.Scale(size, s);
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z)));
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		public override Bounds bounds
		{
			get { return sprite == null ? base.bounds : Box(sprite.bounds.center, sprite.bounds.size); }
		}
	}
}
