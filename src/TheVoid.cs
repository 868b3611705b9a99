using UnityEngine;

//This is the Grey Background that chases the pug from the left.
//It's supposed to be an Image so it can put grey pixels behind the rest of
//the UI.
public class TheVoid : MonoBehaviour, FrameUpdate {

    public float defaultSpeed;
    public float startDistanceBehindPug;
    public float maxDistanceBehindPug;
    public float minDistanceBehindPug;
    public MaterialAndTextures particleMaterialAndTextures;
    public bool rubberbandingEnabled;
    public ParticleSystem highQualityParticles;
    public ParticleSystem lowQualityParticles;

    private bool m_resetting = false;
    private bool m_halfSpeed = false;
    private bool m_chasingPug = false;
    private Pug m_pug;
    private float m_actualSpeed;
    private float m_distanceBehindPug;
    private float m_pugXLastFrame;

    [System.NonSerialized]
    public float maxSpeed = 1500f;

    [System.NonSerialized]
    public float minSpeed = 1150f;

    [System.NonSerialized]
    public float resetOffScreenDistance = 1024f;

    //We use the Adjacent (along the x axis) setting of the UI Elements for our scrolling and rubberbanding.
    //However, when we're actually STORING and REPORTING our position, we use worldPosition, which behaves more like a GameObject.

    public Vector3 worldPosition
    {
        get { return GuiWorldConversions.GuiToWorld(transform.position); }
    }

    /// <summary>
    /// Quality levels below 3 use the low quality particles; the unused system is deactivated.
    /// </summary>
    public void Init(Pug pug)
    {
        if (QualitySettings.GetQualityLevel() < 3)
        {
            highQualityParticles.Stop();
            highQualityParticles.gameObject.SetActive(false);
            lowQualityParticles.Play();
        }
        else
        {
            highQualityParticles.Play();
            lowQualityParticles.Stop();
            lowQualityParticles.gameObject.SetActive(false);
        }

        m_pug = pug;
        m_pugXLastFrame = m_pug.transform.position.x;
        m_actualSpeed = defaultSpeed;
        m_distanceBehindPug = startDistanceBehindPug;

        m_resetting = false;
        m_halfSpeed = false;
        m_chasingPug = false;

        // The void starts startDistanceBehindPug units left of the pug and 10 units higher.
        transform.position = GuiWorldConversions.WorldToGui(m_pug.transform.position
            - new Vector3(m_distanceBehindPug, -10f, 0f));
    }

	public void FrameUpdate()
	{
        Vector3 theVoidWorldPosition = GuiWorldConversions.GuiToWorld(transform.position);

		// While resetting, the void moves backward at twice the default speed until it is more
		// than maxDistanceBehindPug behind the pug.
		if(m_resetting)
		{
            m_actualSpeed = defaultSpeed * -2f;

            if (GuiWorldConversions.GuiToWorld(transform.position).x < (m_pug.transform.position.x - maxDistanceBehindPug))
			{
				m_resetting = false;
				m_halfSpeed = false;
                m_chasingPug = false;
			}
		}
        else if (GuiWorldConversions.GuiToWorld(transform.position).x > (m_pug.transform.position.x + (2f * PugCamera.width)))
        {
            m_actualSpeed = 0f;
            m_halfSpeed = false;
            m_chasingPug = false;
        }
        else if (rubberbandingEnabled)
        {

            if (!GameplayManager.instance.IsGameOver())
            {
                m_actualSpeed = FindRubberbandSpeed();

                // Half speed set by SetPercentSpeed halves the rubberband speed, and is cleared
                // once the run passes 250 distance.
                if (m_halfSpeed == true)
                {
                    m_actualSpeed /= 2f;
                }
            }

            if (GameplayManager.instance.distanceThisRun > 250 && !GameplayManager.instance.IsGameOver())
            {
                m_halfSpeed = false;
            }
        }

        // After ResetOffScreen the void moves at a fixed 0.3 times resetOffScreenDistance, 307.2
        // with the default 1024, ignoring rubberbanding.
        if(!m_resetting && m_chasingPug)
        {
            m_actualSpeed = resetOffScreenDistance * 0.3f;
        }

        // If the pug is caught, the void advances only by its own speed; otherwise the pug's
        // movement this frame is subtracted, so the result is relative to the pug.
        if (isLeftOfEdge(m_pug.transform.position) == true)
        {
            theVoidWorldPosition.x += Time.deltaTime * m_actualSpeed;
        }
        else
        {
            theVoidWorldPosition.x += (Time.deltaTime * m_actualSpeed) - (m_pug.transform.position.x - m_pugXLastFrame);
            m_pugXLastFrame = m_pug.transform.position.x;
        }

        // The void is never allowed to fall more than maxDistanceBehindPug behind; past that, all
        // modes are cleared and the normal speed is restored.
        if (theVoidWorldPosition.x < (m_pug.transform.position.x - maxDistanceBehindPug))
        {
            m_resetting = false;
            m_halfSpeed = false;
            m_chasingPug = false;

            m_actualSpeed = rubberbandingEnabled ? FindRubberbandSpeed() : defaultSpeed;
		}

        theVoidWorldPosition.y = Camera.main.transform.position.y;
		theVoidWorldPosition.z = 0.0f;

        //Convert back to gui-space after having done rubberbanding and all that
        transform.position = GuiWorldConversions.WorldToGui(theVoidWorldPosition);

        // The run ends once the pug is more than 512 units left of the void's position.
        if (!m_resetting && isLeftOfEdge(m_pug.transform.position) == true)
        {
        	if(!GameplayManager.instance.IsGameOver())
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("Lost By Void");
			}
            GameplayManager.instance.EndGame();
        }
	}

	public void Exit()
	{

	}

	public void Reset()
	{
		m_resetting = true;
	}
	
	public void SetPercentSpeed(float percent)
	{
		m_actualSpeed = defaultSpeed * percent;
		m_halfSpeed = true;
	}

    public void ResetOffScreen()
    {
        // The void only jumps forward to resetOffScreenDistance behind the pug; it is never moved
        // backward here.
        Vector3 newPosition = GuiWorldConversions.WorldToGui(m_pug.transform.position
            - new Vector3(resetOffScreenDistance, 0f, 0f));

        if (transform.position.x < newPosition.x)
        {
            transform.position = newPosition;
        }

        m_chasingPug = true;
    }

	private float FindRubberbandSpeed()
	{
        //Distance Ahead of the Void is sort of what we want,
        //but we don't just use "Distance Ahead of Void" because we don't want that to
        //go to 0. We want just a little bit to always be left over, so we can
        //interpolate from 1 to that max-value.
		float distanceAheadOfVoid = m_pug.transform.position.x - GuiWorldConversions.GuiToWorld(transform.position).x - minDistanceBehindPug;
		float rangeOfDistance = maxDistanceBehindPug - minDistanceBehindPug;

		// Clamping to at least 1 keeps the ease input above zero, so the speed stays just above
		// minSpeed when the void is close.
		distanceAheadOfVoid = Mathf.Clamp(distanceAheadOfVoid, 1f, rangeOfDistance);

		// Speed eases from minSpeed at the closest distance to maxSpeed at the farthest, so the
		// void speeds up the further behind it falls.
		return Interpolate.EaseInExpo(minSpeed, maxSpeed - minSpeed, distanceAheadOfVoid, rangeOfDistance);
	}

    private bool isLeftOfEdge(Vector3 testPosition)
    {
        if(testPosition.x < GuiWorldConversions.GuiToWorld(transform.position).x - 512f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
