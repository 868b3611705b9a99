/*
 * Orthographic follow camera that keeps a pug inside a dead-zone rectangle given as fractions of
 * the screen, and publishes the view's edges and size through static properties. Init and each
 * FrameUpdate first let the PugZoomController change the orthographic size, then recompute the
 * edges. When following, they then move the camera just far enough to bring the pug back into the
 * dead zone, add the vertical bump offset and hold a fixed z distance behind the pug. The instance
 * is found and initialised on first access.
 */
using UnityEngine;

public class PugCamera : MonoBehaviour
{	
	public bool m_followTargetEnabled;
	public Pug pugToFollow;
	public Rect pugBounds;
	
	public float m_followDistance = 100f;
	
	Rect m_originalPugBounds;
	Rect m_currentPugBounds;
	float m_cameraBumpAmount;	
	
	/// <summary>
	/// These statics are shared by every caller and hold the values from the latest Init or
	/// FrameUpdate; the left edge reads -9999 until the first one.
	/// </summary>
	static float m_leftEdge = -9999;
	static float m_halfWidth;
	static float m_halfHeight;
	static float m_topEdge;
	static float m_bottomEdge;
	static float m_width;
	static float m_height;
	static PugCamera m_instance;	
	
	const float CAMERABUMPTOTALTIME = .15f;
	const float CAMERABUMPDISTANCE = 48f;
	
	[SerializeField]
	Vector3 m_targetPosition;	
	[SerializeField]
	float m_timeRemainingInCameraBump;
		
	PugZoomController m_zoomController;

	public static PugCamera instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(PugCamera)) as PugCamera;
				m_instance.Init();
			}
			
			return m_instance;
		}
	}
	
	void OnDestroy()
	{
		m_instance = null;
	}
	
	public PugZoomController zoomController
	{
		get
		{
			return m_zoomController;
		}
	}
	
	public bool followTargetEnabled
	{
		get{return m_followTargetEnabled;}
		set
		{
			m_followTargetEnabled = value;
			
			if (value)
			{
				// Following restarts from a centred box 10% of the screen wide and high.
				// UpdateXPosition and UpdateYPosition then widen each side toward the designer's
				// bounds at 0.1 per second, so a side moving from .45 to .25 takes two seconds.
				m_currentPugBounds = new Rect(.45f, .45f, .1f, .1f);
			}
		}
	}
	
	public static float rightEdge
	{
		get
		{
			return m_leftEdge + m_width;
		}
	}

	public static float leftEdge
	{
		get
		{
			return m_leftEdge;
		}
	}

	public static float topEdge
	{
		get
		{
			return m_topEdge;
		}
	}

	public static float bottomEdge
	{
		get
		{
			return m_bottomEdge;
		}
	}
	
	public static float width
	{
		get
		{
			return m_width;
		}
	}
	
	public static float height
	{
		get
		{
			return m_height;
		}
	}

	public void Init()
	{
		// Example: orthographic size 768 at aspect 16:9 gives a half width of about 1365.3, so
		// width 2730.7 and height 1536.
		m_halfWidth = Camera.main.aspect * Camera.main.orthographicSize;
		m_halfHeight = Camera.main.orthographicSize;
		m_height = 2f*m_halfHeight;	
		m_width = 2f*m_halfWidth;
		
		m_leftEdge = transform.position.x - m_halfWidth;
		m_topEdge = transform.position.y + m_halfHeight;
		m_bottomEdge = transform.position.y - m_halfHeight;
		
		// The designer's pugBounds, recorded before the snap and before the zoom controller first
		// changes yMax.
		m_originalPugBounds = pugBounds;
		
		if (followTargetEnabled && pugToFollow!=null)
		{
			// Follow switched on in the inspector starts from the setter's dead zone too.
			followTargetEnabled = true;
			UpdateXPosition();
			UpdateYPosition();
			UpdateZPosition();
			transform.position = m_targetPosition;
		}
		
		m_zoomController = new PugZoomController(Camera.main, pugToFollow);
		
		FrameUpdate();
	}

	public void FrameUpdate()
	{		
		// Zoom runs first so the edges computed below match this frame's orthographic size.
		m_zoomController.FrameUpdate();
		
		m_halfHeight = Camera.main.orthographicSize;
		m_halfWidth = Camera.main.aspect * Camera.main.orthographicSize;
		m_width = 2f*m_halfWidth;
		m_height = 2f*m_halfHeight;

		m_leftEdge = transform.position.x - m_halfWidth;
		m_topEdge = transform.position.y + m_halfHeight;
		m_bottomEdge = transform.position.y - m_halfHeight;
					
		if (followTargetEnabled && pugToFollow!=null)
		{						
			UpdateXPosition();
			UpdateYPosition();
			UpdateZPosition();
			// The bump is added on top of the target, so transform.position.y carries the last
			// bump offset into the next frame.
			transform.position = m_targetPosition + new Vector3(0, m_cameraBumpAmount, 0);
		}
	}
	
	void MoveCameraByArrowKeys() 
	{		
		const float PANSPEED = 5120f;
		if (Input.GetKey(KeyCode.UpArrow))       transform.position += new Vector3(0, PANSPEED * Time.deltaTime, 0);
		if (Input.GetKey(KeyCode.DownArrow))     transform.position += new Vector3(0, -PANSPEED * Time.deltaTime, 0);
		if (Input.GetKey(KeyCode.LeftArrow))     transform.position += new Vector3(-PANSPEED * Time.deltaTime, 0, 0);
		if (Input.GetKey(KeyCode.RightArrow))    transform.position += new Vector3(PANSPEED * Time.deltaTime, 0, 0);
	}
	
	void UpdateXPosition()
	{
		if (!m_followTargetEnabled)
		{
			m_targetPosition.x = transform.position.x;
			return;
		}
	
		m_currentPugBounds.xMin = Mathf.MoveTowards(m_currentPugBounds.xMin, m_originalPugBounds.xMin, .1f*Time.deltaTime);
		m_currentPugBounds.xMax = Mathf.MoveTowards(m_currentPugBounds.xMax, m_originalPugBounds.xMax, .1f*Time.deltaTime);
		
		float pugBoundsLeftX = m_leftEdge + m_currentPugBounds.xMin * m_width;
		float pugBoundsRightX = m_leftEdge + m_currentPugBounds.xMax * m_width;
		
		if (pugToFollow.transform.position.x > pugBoundsRightX)
		{
			// The camera moves by exactly how far the pug passed the dead zone's edge: with the
			// right edge at 1200 and the pug at 1250, it shifts 50 to the right.
			m_targetPosition.x = transform.position.x + pugToFollow.transform.position.x - pugBoundsRightX;
		}
		else
		if (pugToFollow.transform.position.x < pugBoundsLeftX)
		{
			m_targetPosition.x = transform.position.x - (pugBoundsLeftX - pugToFollow.transform.position.x);
		}
		else
		{
			m_targetPosition.x = transform.position.x;
		}
	}
	
	void UpdateYPosition()
	{
		if (!m_followTargetEnabled)
		{
			m_targetPosition.y = transform.position.y;
			return;
		}
		
		m_currentPugBounds.yMin = Mathf.MoveTowards(m_currentPugBounds.yMin, m_originalPugBounds.yMin, .1f*Time.deltaTime);
		m_currentPugBounds.yMax = Mathf.MoveTowards(m_currentPugBounds.yMax, m_originalPugBounds.yMax, .1f*Time.deltaTime);
		
		// The bounds are fractions of the screen height, measured up from the bottom edge.
		float pugBoundsBottomY = m_bottomEdge + m_currentPugBounds.yMin * 2*m_halfHeight;
		float pugBoundsTopY = m_bottomEdge + m_currentPugBounds.yMax * 2*m_halfHeight;
		
		if (pugToFollow.transform.position.y > pugBoundsTopY)
		{
			m_targetPosition.y = transform.position.y + pugToFollow.transform.position.y - pugBoundsTopY;
		}
		else
		if (pugToFollow.transform.position.y < pugBoundsBottomY)
		{
			m_targetPosition.y = transform.position.y - (pugBoundsBottomY - pugToFollow.transform.position.y);
		}
		else
		{
			// Inside the dead zone the previous bump offset is taken back out, since FrameUpdate
			// added it to the transform, so offsets do not accumulate.
			m_targetPosition.y = transform.position.y - m_cameraBumpAmount;
		}
		
		// A bump lasts 0.15 s. For the first 0.075 s the offset eases from 0 down to -48, then it
		// eases from -48 back up to 0, and once the time runs out it is zero.
		if (m_timeRemainingInCameraBump > .075f)
		{
			m_cameraBumpAmount = Interpolate.EaseOutQuad(0, -CAMERABUMPDISTANCE, CAMERABUMPTOTALTIME - m_timeRemainingInCameraBump, .075f);
			m_timeRemainingInCameraBump -= Time.deltaTime;
		}
		else if (m_timeRemainingInCameraBump > 0)
		{
			m_cameraBumpAmount = Interpolate.EaseOutQuad(-CAMERABUMPDISTANCE, CAMERABUMPDISTANCE, .075f - m_timeRemainingInCameraBump, .075f);
			m_timeRemainingInCameraBump -= Time.deltaTime;
		}
		else
		{
			m_cameraBumpAmount = 0;
		}
	}
	
	public void Bump()
	{
		m_timeRemainingInCameraBump = CAMERABUMPTOTALTIME;
	}
		
	void UpdateZPosition()
	{
		// Keeps the camera m_followDistance units lower in z than the pug.
		m_targetPosition.z = pugToFollow.transform.position.z - m_followDistance;
	}
	
	public void Exit()
	{
		// Clears the cached instance so the next access to instance finds and initialises a camera
		// again.
		m_instance = null;
	}	
}
