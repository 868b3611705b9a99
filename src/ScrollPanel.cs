/*
 * Scenery panel that measures its size on Awake and can hide itself by disabling every renderer on
 * it and its children.
 */
using UnityEngine;
	
public class ScrollPanel : MonoBehaviour 
{
	public Vector2 sizeOverride;
	public int startAppearingDistance;
	
	bool m_isHidden;
	
	int m_currentIndex;
	
	Vector2 m_size;
	
	int m_panelIndex;
	public int panelIndex
	{
		get{return m_panelIndex;}
		set{m_panelIndex = value;}
	}
	
	public float width
	{
		get{return m_size.x;}
	}
	
	public float height
	{
		get{return m_size.y;}
	}
	
	public bool isHidden
	{
		get{return m_isHidden;}
		set
		{
			m_isHidden = value;
			
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			
			for (int i = 0; i < renderers.Length; ++i)
			{
				renderers[i].enabled = !value;
			}
		}
	}

	void Awake()
	{
		// Width comes from sizeOverride when that is positive, otherwise from this object's
		// renderer, otherwise from the first renderer found among its children.
		if (sizeOverride.x > 0)
		{
			m_size.x = sizeOverride.x;
		}
		else
		if (GetComponent<Renderer>() != null)
		{
			m_size.x = GetComponent<Renderer>().bounds.size.x;
		}
		else
		{
			m_size.x = GetComponentInChildren<Renderer>().bounds.size.x;
		}
		
		if (sizeOverride.y > 0)
		{
			m_size.y = sizeOverride.y;
		}
		else
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			
			// Height is twice the drop from the panel's position to the lowest renderer bottom, so
			// a pivot at 100 with the lowest bound at -150 gives 500.
			m_size.y = 2*(transform.position.y - renderers[0].bounds.min.y); 
			
			for (int i = 0; i < renderers.Length; ++i)
			{
				if (2*(transform.position.y - renderers[i].bounds.min.y) > m_size.y)
				{
					m_size.y = 2*(transform.position.y - renderers[i].bounds.min.y);
				}
			}
		}
	}
}
