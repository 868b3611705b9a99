using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list button that carries more than its own sprite: the texts and meshes on it are registered
/// with it, so that they are hidden and shown (clipped) together with the button.
/// </summary>
public class ContainerClippingUIListButton : UIListButton
{
	List<SpriteText> m_spriteTexts = new List<SpriteText>();
	List<ClippableMeshView> m_clippables = new List<ClippableMeshView>();

	public void AddSpriteText(SpriteText text)
	{
		m_spriteTexts.Add(text);
	}

	public void AddClippables(params ClippableMeshView[] clippables)
	{
		m_clippables.AddRange(clippables);
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		foreach (SpriteText text in m_spriteTexts)
		{
			text.Hide(tf);
		}
		foreach (ClippableMeshView clippable in m_clippables)
		{
			clippable.GetComponent<Renderer>().enabled = !tf;
		}
	}
}
