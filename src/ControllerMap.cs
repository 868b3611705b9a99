using UnityEngine;

public class ControllerMap : MonoBehaviour
{
	public Collider[] m_ButtonColliders;
	public Transform[] m_Buttons;
	public int m_Focus;
	public UIManager m_UIManager;
	public Camera m_UICamera;
	
	public bool m_bFreeControl;
	
	public Transform m_ScreenCursorStart;
	bool m_bNeedInitCursorPos;
	
	public Transform m_UICursor;
	public Vector3 m_CursorPosition;
	
	public const float CURSOR_MAX_SPEED  = 16.0f;
	
	// Use this for initialization
	void Start ()
	{
		// Let's grab a ref. to stuff with this system
		GameObject uiManager = GameObject.Find( "UIManager" );
		if( uiManager )
		{
			m_UIManager = uiManager.GetComponent<UIManager>();
		}
		if( !m_UIManager )
		{
			m_UIManager = UIManager.instance;
		}
		if( m_UIManager )
		{
			m_UICamera = m_UIManager.uiCameras[0].camera;
			if( !m_UICamera )
			{
				FindCamera();
			}
			
			
		}
		
		m_bNeedInitCursorPos = true;
	}
	
	void SetupInitCursorPos()
	{
		m_bNeedInitCursorPos = false;
		// Cursor starts centred horizontally and an eighth of the screen height below centre, e.g.
		// 1280x720 gives (640, 450).
		m_CursorPosition.x = Screen.width / 2;
		m_CursorPosition.y = Screen.height / 2 + Screen.height / 8;
		// The z set here is cleared again by CalculateCursorPosition, which always works with z of
		// 0.
		m_CursorPosition.z = m_ScreenCursorStart.position.z;
		CalculateCursorPosition();
	}
	
	void FindCamera()
	{
		Debug.Log( "Looking for a camera we can use!" );
		GameObject camObj = GameObject.FindWithTag("MainCamera");
		m_UICamera = camObj.GetComponent<Camera>();
	}
	
	void CalculateCursorPosition()
	{
		m_CursorPosition.z = 0;
		// We need to flip the Y because of the state of the mouse/touch positions
		Vector3 cursorPos = m_CursorPosition;
		// m_CursorPosition grows downward like the navigate methods use it, but screen points grow
		// upward, so y is mirrored: on a 720-high screen, 450 becomes 270.
		cursorPos.y = Screen.height - cursorPos.y;
		
		// Calculate where the cursor is on the screen
		Vector3 worldPos = m_UICamera.ScreenToWorldPoint( cursorPos );
		
		// Make sure it's "in front" of the 2D Canvas and not where it is currently at now that is due to the old 2d gl gui
		worldPos.z -= 256; 
		
		// Position the 3D cursor over that calculated point
		m_UICursor.position = worldPos;
	}

	void ActionButtonPressed()
	{
		CalculateCursorPosition();
		
		// The touch events get the same mirrored y that positions the 3D cursor, so the press
		// lands under the visible cursor.
		Vector3 cursorPos = m_CursorPosition;
		cursorPos.y = Screen.height - cursorPos.y;
		
		m_UIManager.FakeKeyboardTouchBegan( cursorPos );
	}
	
	void ActionButtonReleased()
	{
		CalculateCursorPosition();
		
		Vector3 cursorPos = m_CursorPosition;
		cursorPos.y = Screen.height - cursorPos.y;
		
		m_UIManager.FakeKeyboardTouchEnded( cursorPos );
	}
	
	/// <summary>
	/// speed scales a step of CURSOR_MAX_SPEED pixels per frame; 1.0 for keys and D-pad, the stick
	/// deflection otherwise, so a half-pushed stick moves 8 pixels.
	/// </summary>
	void MenuNavigateUpPressed(float speed)
	{
		// cap the cursor position
		m_CursorPosition.y -= CURSOR_MAX_SPEED*speed;
		// Clamping keeps the cursor within 0..Screen.height vertically and 0..Screen.width
		// horizontally.
		if( m_CursorPosition.y < 0 )
		{
			m_CursorPosition.y = 0;
		}
		CalculateCursorPosition();
	}
	
	void MenuNavigateDownPressed(float speed)
	{
		// cap the cursor position
		m_CursorPosition.y += CURSOR_MAX_SPEED*speed;
		if( m_CursorPosition.y > Screen.height )
		{
			m_CursorPosition.y = Screen.height;
		}
		CalculateCursorPosition();
	}
	
	void MenuNavigateLeftPressed(float speed)
	{		
		// cap the cursor position
		m_CursorPosition.x -= CURSOR_MAX_SPEED*speed;
		if( m_CursorPosition.x < 0 )
		{
			m_CursorPosition.x = 0;
		}
		CalculateCursorPosition();
	}
	
	void MenuNavigateRightPressed(float speed)
	{
		// cap the cursor position
		m_CursorPosition.x += CURSOR_MAX_SPEED*speed;
		if( m_CursorPosition.x > Screen.width )
		{
			m_CursorPosition.x = Screen.width;
		}
		CalculateCursorPosition();
	}
	
	void FreeControl()
	{
		// Gets the controller button state and translates them into our uiButtons physical touch.
		if( Input.GetKeyDown( KeyCode.JoystickButton0 ) )
		{
			ActionButtonPressed();
		}
		else if( Input.GetKeyUp( KeyCode.JoystickButton0 ) )
		{
			ActionButtonReleased();
		}
		
		// Set when any arrow key or D-pad direction moved the cursor this frame; the analog stick
		// is then ignored so the two inputs never add up.
		bool bDpadFirst = false;
		if( Input.GetKey( KeyCode.UpArrow ) || Input.GetAxis("Vertical-D-Pad") < 0 )
		{
			MenuNavigateUpPressed( 1.0f );
			bDpadFirst = true;
		}
		
		if( Input.GetKey( KeyCode.DownArrow ) || Input.GetAxis("Vertical-D-Pad") > 0 )
		{
			MenuNavigateDownPressed( 1.0f );
			bDpadFirst = true;
		}
		
		if( Input.GetKey( KeyCode.LeftArrow ) || Input.GetAxis("Horizontal-D-Pad") < 0 )
		{
			MenuNavigateLeftPressed( 1.0f );
			bDpadFirst = true;
		}
		
		if( Input.GetKey( KeyCode.RightArrow ) || Input.GetAxis("Horizontal-D-Pad") > 0 )
		{
			MenuNavigateRightPressed( 1.0f );
			bDpadFirst = true;
		}
		
		// Only give some kind of priority to the D-Pad
		if( !bDpadFirst )
		{
		
			// The stick's vertical axis is negated so that negative means up, matching
			// MenuNavigateUpPressed.
			float verticalvelo = -Input.GetAxis( "Vertical AnalogStick 1" );
			// if we have a preset of vertical velo already (-1.0 -> 1.0)
			if( verticalvelo < -0.1f )
			{
				MenuNavigateUpPressed( Mathf.Abs(verticalvelo) );
				
			}
			if( verticalvelo > 0.1f )
			{
				MenuNavigateDownPressed( verticalvelo );
			}
			
			// if we have a predefined horizontal velocity set (-1.0 -> 1.0)
			float horizontalvelo = Input.GetAxis( "Horizontal AnalogStick 1" );
			if( horizontalvelo < -0.1f )
			{
				MenuNavigateLeftPressed( Mathf.Abs(horizontalvelo) );
			}
			if( horizontalvelo > 0.1f )
			{
				MenuNavigateRightPressed( horizontalvelo );
			}
		}
		
		else
		{
		}
	}
	
	void FixedPositions()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Without a camera the cursor cannot be placed, so the frame is skipped until one is
		// found.
		if( !m_UICamera )
		{
			// Looking for a camera we can use!
			FindCamera();
			return;
		}
		
		// The first cursor placement waits for Update so a camera is known before
		// CalculateCursorPosition uses it.
		if( m_bNeedInitCursorPos )
		{
			SetupInitCursorPos();
		}
		
		FreeControl();
	}
}
