// Stand-in for EZ GUI's SpriteText (Above and Beyond Software): a text label that keeps its text and draws nothing.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text { get; set; } = "";
}
