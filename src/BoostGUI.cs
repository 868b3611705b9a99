/*
 * Mirrors the pug's remaining boost on a progress meter and shows a boost-full animation and
 * particles only when boost is exactly 1 at quality levels above 2. Init stores the pug, resets
 * the meter and subscribes to the gameplay manager's pause and resume events. FrameUpdate then
 * pulls boostRemaining each frame and pushes it through the boostValue setter, which drives both
 * the meter and the full effects. Hide and Exit toggle the renderers, and Exit also unsubscribes.
 * Init must run before FrameUpdate, because FrameUpdate reads m_pug.
 */
using UnityEngine;

public class BoostGUI : MonoBehaviour, FrameUpdate
{
    public UIProgressBar m_boostMeter;
    public AnimatedUVs m_boostFullAnim;
    public ParticleSystem m_boostFullParticles;
    public Renderer m_boostMeterHighlight;

	public SpriteText m_RunText;
	
    private float m_boostValue;
    private Pug m_pug;

    public void Init(Pug pug)
    {
        m_pug = pug;
			
        // Setting the value through the property puts the meter at its 0.05 floor and switches the
        // full-boost effects off.
        boostValue = 0f;

        foreach (Renderer r in this.GetComponentsInChildren<Renderer>())
        {
            r.enabled = true;
        }

        // The loop above also enabled the full-boost effects, so they are turned back off until
        // boost reaches 1.
        m_boostFullAnim.gameObject.GetComponent<Renderer>().enabled = false;
        m_boostFullParticles.GetComponent<Renderer>().enabled = false;

        GameplayManager.instance.GamePauseEvent += Pause;
        GameplayManager.instance.GameResumeEvent += UnPause;

        if (QualitySettings.GetQualityLevel() > 2)
        {
            m_boostMeterHighlight.enabled = true;
        }
        else
        {
            m_boostMeterHighlight.enabled = false;
        }
    }

    public void FrameUpdate()
    {
        // Comparing first means the setter, with its GetComponent calls, runs only on frames where
        // the boost actually changed.
        if (boostValue != m_pug.boostRemaining)
        {
            boostValue = m_pug.boostRemaining;
        }
    }

	public void Hide(bool hidden)
	{
		m_RunText.Hide(hidden);
		
        if (QualitySettings.GetQualityLevel() > 2)
        {
            m_boostMeterHighlight.enabled = !hidden;
        }
        else
        {
            m_boostMeterHighlight.enabled = false;
        }

        m_boostMeter.Hide(hidden);

        // Visibility is worked out again from the stored value, so unhiding shows the full effects
        // only if boost is exactly 1 and quality is above 2.
        if (m_boostValue == 1.0f && QualitySettings.GetQualityLevel() > 2)
        {
            m_boostFullAnim.gameObject.GetComponent<Renderer>().enabled = (!hidden);
            m_boostFullParticles.GetComponent<Renderer>().enabled = (!hidden);
        }
        else
        {
            m_boostFullAnim.gameObject.GetComponent<Renderer>().enabled = false;
            m_boostFullParticles.GetComponent<Renderer>().enabled = false;
        }

        this.transform.GetChild(0).gameObject.SetActive(!hidden);
    }

    public void Exit()
    {
        foreach (Renderer r in this.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }
        
        // Init subscribes again on every call, so these removals keep handlers from piling up
        // across runs.
        GameplayManager.instance.GamePauseEvent -= Pause;
        GameplayManager.instance.GameResumeEvent -= UnPause;
    }

    void Pause()
    {
        m_boostFullParticles.Pause();
        m_boostFullAnim.Pause();
    }

    void UnPause()
    {
        m_boostFullParticles.Play();
        m_boostFullAnim.UnPause();
    }

    private float boostValue
    {
        get { return m_boostValue; }
        set
        {
            m_boostValue = value;
            // Maps 0..1 onto 0.05..0.95, so 0 gives 0.05, 0.5 gives 0.5 and 1 gives 0.95.
            // Mathf.Lerp clamps inputs outside 0..1.
            m_boostMeter.Value = Mathf.Lerp(0.05f, 0.95f, m_boostValue);

            // This is an exact float comparison, so the effects appear only when boostRemaining
            // equals 1.0 exactly.
            if (m_boostValue == 1.0f && QualitySettings.GetQualityLevel() > 2)
            {
                m_boostFullAnim.gameObject.GetComponent<Renderer>().enabled = true;
                m_boostFullParticles.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                m_boostFullAnim.gameObject.GetComponent<Renderer>().enabled = false;
                m_boostFullParticles.GetComponent<Renderer>().enabled = false;
            }
        }
    }
}
