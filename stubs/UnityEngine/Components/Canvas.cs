// Stands in for UnityEngine.Canvas: keeps its sorting layer; nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; } = "Default";
	}
}
