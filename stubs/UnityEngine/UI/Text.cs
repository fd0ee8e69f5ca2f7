// Stands in for UnityEngine.UI.Text: keeps its text and colour; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
