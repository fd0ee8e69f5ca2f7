// Stands in for the TypogenicText text component: keeps its text and colour.
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
	public string Text { get; set; }
	public Color ColorTopLeft = Color.white;

	public void setColor(Color color)
	{
		ColorTopLeft = color;
	}
}
