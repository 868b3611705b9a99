/*
 * Turns mouse or touch presses, keys and D-pad axes into three one-frame action flags. FrameUpdate
 * clears the flags, so it must run once per frame before they are read. A press records its start
 * point, and while held, the first drag past a screen-width-based distance is classed by direction
 * and marks the press as a swipe. A release with no swipe counts as a scamper tap. Keys and the
 * D-pad set the same flags, the D-pad only on the frame a direction is first pushed.
 */
using UnityEngine;

public sealed class PugInput : FrameUpdate
{
	//Variables ------------------------
	private int 	m_Pad;
	private int 	m_OldPad;
	private int 	m_DebouncePad;
	private bool 	m_flopDown;
	private bool 	m_jumpDown;
	private bool 	m_scamperDown;
	private bool 			m_swipeAlreadyRegisteredThisPress;
	private Vector2 		m_pressPosition;
	private Vector2 		m_swipeDirection;
	

	private float 			m_sqrMagnitudeSwipeDistance;
	
	public PugInput()
	{	
		// Stored squared to compare against sqrMagnitude without a square root: 5% of the screen
		// width when constructed, e.g. 54 pixels on a 1080-wide screen.
		m_sqrMagnitudeSwipeDistance 	= 0.05f  * Screen.width * Screen.width * 0.05f;
	}

	//#PROPERTIES ---------------------------
	public bool jumpDown { get { return m_jumpDown; } }
	public bool scamperDown { get { return m_scamperDown; } }
	public bool flopDown { get { return m_flopDown; } }

	//#PUBLIC --------------------
	public void FrameUpdate()
	{
		m_scamperDown = m_flopDown = m_jumpDown = false;

		if ( Input.GetMouseButtonDown(0) == true )
		{			
			m_swipeAlreadyRegisteredThisPress = false;			
			m_pressPosition = Input.mousePosition;
			// A release in the same frame is a tap too.
			m_scamperDown = Input.GetMouseButtonUp(0);
		}else if ( Input.GetMouseButton(0) == true ){
			SwipeUpdate();
		}else if ( Input.GetMouseButtonUp(0) == true ){
			if ( m_swipeAlreadyRegisteredThisPress == false ){
				m_scamperDown = true;
			}
			m_swipeAlreadyRegisteredThisPress = false;
		}else{
			m_swipeAlreadyRegisteredThisPress = false;
		}
	
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.JoystickButton3)){
			m_jumpDown = true;
		}

		if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.JoystickButton1)){
			m_scamperDown = true;
		}

		if(Input.GetKeyDown(KeyCode.DownArrow)){
			m_flopDown = true;
		}

		m_OldPad = m_Pad;		
		m_Pad = 0;			
				
        if ( Input.GetAxis("Vertical-D-Pad") < -0.15f )
            m_Pad |= 8;
		
        if ( Input.GetAxis("Vertical-D-Pad") > 0 )
            m_Pad |= 4;			
		
        if ( Input.GetAxis("Horizontal-D-Pad") > 0 )
            m_Pad |= 1;

		// Keeps only bits set this frame but not last, so a held D-pad direction fires once.
		m_DebouncePad = m_Pad & ~m_OldPad;			
		
        if ( (m_DebouncePad & 8) > 0 )
            m_jumpDown  = true;
		
        if ( (m_DebouncePad & 4) > 0 )
			m_flopDown     =  true;

        if ( (m_DebouncePad & 1) > 0 )
			m_scamperDown     =  true;		
	}

	private void SwipeUpdate(){
		if ( m_swipeAlreadyRegisteredThisPress == false ){
			if ( (m_pressPosition - (Vector2)Input.mousePosition).sqrMagnitude > m_sqrMagnitudeSwipeDistance )
				DetermineSwipeType();
		}
	}

	private void DetermineSwipeType(){	

		m_swipeDirection  = (Vector2)Input.mousePosition - m_pressPosition;
		
		float upDotProduct = Vector2.Dot( Vector2.up, m_swipeDirection.normalized ); 

		// A dot of 0.5 with up is 60 degrees off vertical, so drags within 60° of up jump, within
		// 60° of down flop, and the sideways band between them scampers.
		if ( upDotProduct >= 0.5f ){				
			m_jumpDown = true;
			m_swipeAlreadyRegisteredThisPress = true;
		}else if ( upDotProduct <= -0.5f ){
			m_flopDown = true;
			m_swipeAlreadyRegisteredThisPress = true;
		}else{
			m_scamperDown = true;
			m_swipeAlreadyRegisteredThisPress = true;
		}
	}

	//Exit this frame update instance
    public void Exit()
    {
    }
}
