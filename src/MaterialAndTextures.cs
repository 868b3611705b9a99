/*
 * Cross-fades a background material between skin textures when the terrain manager reports an
 * environment change. Both Init overloads subscribe to the transition event and work on a private
 * copy of sharedMaterial. They show textures[0], with textures[1] waiting in _BufferTex. A
 * transition moves the current skin into _MainTex and the new one into _BufferTex, and FrameUpdate
 * then raises _Blend from 0 to 1 over about one second. Exit unsubscribes.
 */
using UnityEngine;

[System.Serializable]
public class MaterialAndTextures 
{
	public Material originalSharedMaterial;
	public Material sharedMaterial;
	public Texture[] textures;
	public Color[] colors;
	
	/// <summary>
	/// The copy whose shader properties are animated, so the inspector-assigned material asset
	/// itself is not changed.
	/// </summary>
	Material m_newSharedMaterial;
	
	int m_currentIndex;
	
	bool m_transitioningSkins;
	float m_transitionTime;
	bool m_originalSharedMaterialSet;

	public void Init(Renderer[] renderersThatUseMaterial)
	{
		TerrainManager.instance.NewEnvironmentTransitionEvent += OnEnvironmentTransition;
		
		m_currentIndex = 0;
		
		if (m_newSharedMaterial == null)
		{
			m_newSharedMaterial = new Material(sharedMaterial);
		}
		m_newSharedMaterial.SetTexture("_MainTex", textures[0]);
		m_newSharedMaterial.SetFloat("_Blend", 0);
		m_newSharedMaterial.SetTexture("_BufferTex", textures[1]);
		
		// Only renderers still using the inspector material are switched to the copy; the others
		// keep their material.
		for (int i = renderersThatUseMaterial.Length-1; i >= 0; --i)
		{			
			if (renderersThatUseMaterial[i].sharedMaterial == sharedMaterial)
			{
				renderersThatUseMaterial[i].sharedMaterial = m_newSharedMaterial;
			}
		}
	}
	
	public void Init()
	{		
		TerrainManager.instance.NewEnvironmentTransitionEvent += OnEnvironmentTransition;
		
		m_currentIndex = 0;
		
		// Runs once per instance, so a later Init reuses the existing copy instead of treating
		// that copy as the original and copying it again.
		if (!m_originalSharedMaterialSet)
		{
			originalSharedMaterial = sharedMaterial;
			
			m_newSharedMaterial = new Material(sharedMaterial);
			sharedMaterial = m_newSharedMaterial;
			
			m_originalSharedMaterialSet = true;
		}
		
		m_newSharedMaterial.SetTexture("_MainTex", textures[0]);
		m_newSharedMaterial.SetFloat("_Blend", 0);
		m_newSharedMaterial.SetTexture("_BufferTex", textures[1]);
	}
	
	public void FrameUpdate()
	{
		if (m_transitioningSkins)
		{
			// The clamp comes before the write, so the last frame of a transition sets _Blend to
			// exactly 1.
			if (m_transitionTime > 1)
			{
				m_transitionTime = 1;
				m_transitioningSkins = false;
			}
			
			m_newSharedMaterial.SetFloat("_Blend", m_transitionTime);
			m_transitionTime += Time.deltaTime;
		}
	}
	
	public void Exit()
	{
		TerrainManager.instance.NewEnvironmentTransitionEvent -= OnEnvironmentTransition;
	}
	
	void OnEnvironmentTransition(int newSkinIndex)
	{			
		if (newSkinIndex != m_currentIndex)
		{
			m_newSharedMaterial.SetTexture("_MainTex", textures[m_currentIndex]);
			m_newSharedMaterial.SetFloat("_Blend", 0);
			m_newSharedMaterial.SetTexture("_BufferTex", textures[newSkinIndex]);
			m_transitionTime = 0;
			m_transitioningSkins = true;
			
			m_currentIndex = newSkinIndex;		
		}
	}
}
