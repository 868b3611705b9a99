/*
 * Eases the camera's orthographic size toward zoom commands, and switches to a gradual zoom-out
 * while the ground below the pug lies under the bottom of the view. Each FrameUpdate raycasts down
 * from the pug to decide whether ground is visible. It then picks one of four branches from this
 * frame's and last frame's answers: continue the normal command, resume it, start the ground
 * override or continue that override. It reads PugCamera's static edges and writes the instance's
 * pugBounds.yMax.
 */
using UnityEngine;

public class PugZoomController : FrameUpdate
{
	/// <summary>
	/// Per-second growth of the override's target size; at 60 fps each frame multiplies it by about
	/// 1.0092.
	/// </summary>
	const float MAXORTHOSIZEINCREASERATIO = .55f;
	
	[SerializeField]
	float m_originalOrthographicSize = 768;
	[SerializeField]
	float m_minZoom = 1f/3f;
	[SerializeField]
	bool m_groundIsVisible;
	bool m_groundWasVisibleLastFrame;
	
	//zoom commands that are currently active
	ZoomCommandData m_zoomCommandData;
	
	Pug m_pug;
	
	Camera m_camera;
	
	float m_defaultYMax;
	float m_defaultYMin;
	
	bool m_backInBounds;
	
	//data used for commands that attempt to override the zoom commands
	ZoomCommandData m_overrideCommandData;
	
	struct ZoomCommandData
	{
		public float startOrthographicSize;
		public float targetOrthographicSize;		
		public float totalTime;
		public float elapsedTime;
		public float commandReceivedTime;
	}

	public PugZoomController(Camera gameplayCamera, Pug pug)
	{
		m_pug = pug;
		m_camera = gameplayCamera;
		m_originalOrthographicSize = 768;
		m_groundWasVisibleLastFrame = true;
		
		SetZoom(1);
		
		m_defaultYMax = PugCamera.instance.pugBounds.yMax;
		
		// Quality levels 0 to 2 allow zooming out only to twice the original size (1536) instead
		// of three times (2304).
		if (QualitySettings.GetQualityLevel() <= 2)
		{
			m_minZoom = .5f;
		}
		else
		{
			m_minZoom = 1f/3f;
		}
	}
	
	public void SetZoom(float zoomAmount)
	{	
		// The target size is 768 divided by the zoom, so zoom 2 gives 384 and zoom 0.5 gives 1536;
		// the lower clamp limits how far out the camera can go.
		zoomAmount = Mathf.Clamp(zoomAmount, m_minZoom, float.MaxValue);
		
		m_zoomCommandData.elapsedTime = Time.deltaTime;
		m_zoomCommandData.totalTime = 3;
		m_zoomCommandData.startOrthographicSize = m_camera.orthographicSize;
		m_zoomCommandData.targetOrthographicSize = m_originalOrthographicSize/zoomAmount;
	}
	
	public void SetZoom(float zoomAmount, float timeAmount)
	{
		zoomAmount = Mathf.Clamp(zoomAmount, m_minZoom, float.MaxValue);
		m_zoomCommandData.elapsedTime = Time.deltaTime;
		// The duration is at least one frame, so it is never zero or negative.
		m_zoomCommandData.totalTime = Mathf.Max(timeAmount, Time.deltaTime);
		m_zoomCommandData.startOrthographicSize = m_camera.orthographicSize;
		m_zoomCommandData.targetOrthographicSize = m_originalOrthographicSize/zoomAmount;
	}
	
	public void FrameUpdate()
	{
		UpdateGroundData();

		if (m_groundIsVisible && m_groundWasVisibleLastFrame)
		{
			ContinueNormalZoom();
		}
		else
		if (m_groundIsVisible && !m_groundWasVisibleLastFrame)
		{
			ResumeNormalZoom();
		}
		else
		if (!m_groundIsVisible && m_groundWasVisibleLastFrame)
		{
			StartGroundZoomOverride();
		}
		else
		if (!m_groundIsVisible && !m_groundWasVisibleLastFrame)
		{
			ContinueGroundZoomOverride();
		}

		m_groundWasVisibleLastFrame = m_groundIsVisible;
	}
	
	void ContinueNormalZoom()
	{
		if (m_zoomCommandData.elapsedTime <= m_zoomCommandData.totalTime)
		{
			float zoomTransition = Interpolate.EaseOutSine(m_zoomCommandData.startOrthographicSize, m_zoomCommandData.targetOrthographicSize - m_zoomCommandData.startOrthographicSize, m_zoomCommandData.elapsedTime, m_zoomCommandData.totalTime);
			
			if (!float.IsNaN(zoomTransition))
			{
				m_camera.orthographicSize = zoomTransition;
			}
			
			m_zoomCommandData.elapsedTime += Time.deltaTime;
		}
		else
		if (m_camera.orthographicSize != m_zoomCommandData.targetOrthographicSize)
		{
			m_camera.orthographicSize = m_zoomCommandData.targetOrthographicSize;
		}
		
		if (!m_backInBounds)
		{
			// The pug's height as a fraction of the view, measured from the bottom: with top 1000,
			// height 1536 and the pug at 700, it is 1 - 300/1536 ≈ 0.80.
			float pugYPosition = Mathf.Clamp(1 - (PugCamera.topEdge - m_pug.transform.position.y)/PugCamera.height, 0, 1);
			PugCamera.instance.pugBounds.yMax = Mathf.Max(m_defaultYMax, pugYPosition);
			
			// Once the pug drops below the raised yMax, this adjustment stops until
			// ResumeNormalZoom runs again.
			if (pugYPosition < PugCamera.instance.pugBounds.yMax)
			{
				m_backInBounds = true;
			}
		}
	}
	
	void ResumeNormalZoom()
	{
		m_zoomCommandData.startOrthographicSize = m_camera.orthographicSize;
		// Continues the interrupted command from the current size with its remaining time, but for
		// at least 3 s: 1 s into a 3 s command gives max(2, 3) = 3.
		m_zoomCommandData.totalTime = Mathf.Max(m_zoomCommandData.totalTime - m_zoomCommandData.elapsedTime, 3);
		m_zoomCommandData.elapsedTime = Time.deltaTime;
		
		float pugYPosition = Mathf.Clamp(1 - (PugCamera.topEdge - m_pug.transform.position.y)/PugCamera.height, 0, 1);
		PugCamera.instance.pugBounds.yMax = Mathf.Max(m_defaultYMax, pugYPosition);

		m_backInBounds = false;
		ContinueNormalZoom();
	}
	
	void StartGroundZoomOverride()
	{
		m_overrideCommandData.startOrthographicSize = m_camera.orthographicSize;
		// Starts a 25 s ease toward twice the current size.
		m_overrideCommandData.targetOrthographicSize = m_overrideCommandData.startOrthographicSize * 2;	
		m_overrideCommandData.elapsedTime = Time.deltaTime;
		m_overrideCommandData.totalTime = 25;
				
		ContinueGroundZoomOverride();
	}
	
	void ContinueGroundZoomOverride()
	{
		if (m_overrideCommandData.elapsedTime <= m_overrideCommandData.totalTime)
		{
			float zoomTransition = Interpolate.EaseOutSine(m_overrideCommandData.startOrthographicSize, m_overrideCommandData.targetOrthographicSize - m_overrideCommandData.startOrthographicSize, m_overrideCommandData.elapsedTime, m_overrideCommandData.totalTime);
		
		if (!float.IsNaN(zoomTransition))
		{
			m_camera.orthographicSize = zoomTransition;
		}
			m_overrideCommandData.elapsedTime += Time.deltaTime;
		}
		
		// While the override runs, elapsedTime and totalTime both grow by the frame time.
		// Meanwhile the target grows 55% per second, clamped between 1 and 768/minZoom.
		m_overrideCommandData.totalTime += Time.deltaTime;
		m_overrideCommandData.targetOrthographicSize *= 1+(MAXORTHOSIZEINCREASERATIO*Time.deltaTime);
		m_overrideCommandData.targetOrthographicSize = Mathf.Clamp(m_overrideCommandData.targetOrthographicSize, 1, m_originalOrthographicSize/m_minZoom);
	}
	
	void UpdateGroundData()
	{
		if (m_pug==null)
		{
			return;
		}
		
		RaycastHit hit = new RaycastHit();
		int layerMask = (1 << Globals.GROUNDLAYER);
		
		// The ray runs from the pug down to the view's bottom edge, is at least 0.01 long and hits
		// only the ground layer; a miss counts as no ground in view.
		if (Physics.Raycast(new Vector3(m_pug.transform.position.x, m_pug.transform.position.y, m_pug.transform.position.z), Vector3.down, out hit, Mathf.Max(.01f, m_pug.transform.position.y - PugCamera.bottomEdge), layerMask))
		{
			// Compares the hit object's transform position, not the hit point, with the bottom
			// edge.
			if (hit.transform.position.y < PugCamera.bottomEdge)
			{
				m_groundIsVisible = false;
			}
			else
			{
				m_groundIsVisible = true;
			}
		}
		else
		{
			m_groundIsVisible = false;
		}
	}

	public void Exit()
	{
		
	}
}
