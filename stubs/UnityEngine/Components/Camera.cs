// Stands in for UnityEngine.Camera: an orthographic 2D camera that maps screen pixels to world points.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; }
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		// The first enabled camera tagged MainCamera, else any enabled camera.
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
						continue;
					if (c.gameObject.tag == "MainCamera")
						return c;
					if (any == null)
						any = c;
				}
				return any;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 at = transform.position;
			return new Vector3(at.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				at.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, at.z + p.z);
		}
	}
}
