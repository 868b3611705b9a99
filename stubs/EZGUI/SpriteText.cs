// Stand-in for EZ GUI's SpriteText: text drawn from a bitmap font. It keeps its text, size and anchor
// and gives its renderer the box the text would fill; nothing is drawn. The fonts' glyph sizes are not here:
// every glyph is taken as half as wide as a line is high.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right
	}

	const float GlyphWidth = 0.5f;

	public string text = "";
	/// <summary>The height of a line, in local units.</summary>
	public float characterSize = 1f;
	/// <summary>The distance from one line to the next, in line heights.</summary>
	public float lineSpacing = 1.1f;
	/// <summary>Which point of the text sits at the object's position.</summary>
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;

	Vector3 m_topLeft;

	public string Text
	{
		get { return text; }
		set
		{
			text = value;
			LayOut();
		}
	}

	/// <summary>The top left corner of the text, in local space.</summary>
	public Vector3 TopLeft
	{
		get { return m_topLeft; }
	}

	public void Hide(bool tf)
	{
		GetComponent<Renderer>().enabled = !tf;
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		GetComponent<Renderer>().sharedMaterial = fontMaterial;
		LayOut();
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
		LayOut();
	}

	public void UpdateMesh()
	{
		LayOut();
	}

	/// <summary>EZ GUI fits the text to its camera's pixels here; the stand-in has only the layout to redo.</summary>
	public void UpdateCamera()
	{
		LayOut();
	}

	public void CalcSize()
	{
		LayOut();
	}

	protected virtual void Awake()
	{
		LayOut();
	}

	/// <summary>Works out the text's box from its lines and anchor, and hands it to the renderer.</summary>
	void LayOut()
	{
		string[] lines = string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = System.Math.Max(longest, line.TrimEnd('\r').Length);
		float width = longest * characterSize * GlyphWidth;
		float height = lines.Length == 0 ? 0f : characterSize + (lines.Length - 1) * characterSize * lineSpacing;

		int column = (int)anchor;
		m_topLeft = new Vector3(-width * column / 2f, 0f, 0f);
		GetComponent<Renderer>().localBounds = new Bounds(m_topLeft + new Vector3(width / 2f, -height / 2f, 0f), new Vector3(width, height, 0f));
	}
}
