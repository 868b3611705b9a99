/*
 * Forwards Init, FrameUpdate and Exit to every scroller, from last to first, and then to the
 * background material, whose Init moves the listed renderers onto its own material copy.
 */
using UnityEngine;

public class ScrollManager : MonoBehaviour
{
	public Scroller[] scrollers;
	public MaterialAndTextures backgroundMaterialAndTexture;
	public Renderer[] backgroundRenderer;
	
	public void Init()
	{
		for (int i = scrollers.Length-1; i >= 0; --i)
		{
			scrollers[i].Init();
		}
		
		backgroundMaterialAndTexture.Init(backgroundRenderer);
	}
	
	public void FrameUpdate()
	{
		for (int i = scrollers.Length-1; i >= 0; --i)
		{
			scrollers[i].FrameUpdate();
		}
		
		backgroundMaterialAndTexture.FrameUpdate();
	}
	
	public void Exit()
	{
		for (int i = scrollers.Length-1; i >= 0; --i)
		{
			scrollers[i].Exit();
		}
		
		backgroundMaterialAndTexture.Exit();
	}
}
