/*
 * One buddy slot in the HUD with three renderers: a faded one for pending, an active one and the
 * plain icon. Init blanks the slot. TurnOnGrey claims it for a type and loads that powerup's store
 * icon, TurnOn shows the full icon with its animation and particles, and TurnOff returns the slot
 * to "Blank" with the default texture and unloads the loaded one. Update finishes the turn-off
 * transition and hides particle renderers once their systems stop.
 */
using UnityEngine;

public class BuddyGUIIcon : MonoBehaviour 
{
    public Renderer m_icon;
    public Renderer m_iconActive;
    public Renderer m_iconFaded;
    public UIProgressBar m_fillRenderer;
    public float m_fillEmptyOffset;
    public float m_fillFullOffset;
    public Animation m_animation;
    public AnimationClip m_turnOnClip;
    public AnimationClip m_turnOffClip;
    public ParticleSystem m_turnOnParticles;
    public ParticleSystem m_turnOffParticles;

    private string m_playingAnim;
    private Texture2D m_iconTexture;
    private Texture2D m_defaultTexture;
    /// <summary>
    /// "Blank" marks a free slot, and TurnOff restores it.
    /// </summary>
    private string m_type = "Blank";
    
    public string Type 
    { 
        get {return m_type;}
        set {m_type = value;}
    }
    public bool IsOn { get; set; }

    void Start () 
    {
        // The prefab texture is captured so TurnOff can put it back after a loaded icon has been
        // swapped in.
        m_defaultTexture = m_icon.material.mainTexture as Texture2D;
    }

    void Update()
    {
        // Once the turn-off clip ends, the turn-on clip is started with its time set to its full
        // length, so it jumps to the clip's last frame.
        if(m_playingAnim == m_turnOffClip.name && !m_animation.isPlaying )
        {
            m_animation.Play(m_turnOnClip.name);
            m_playingAnim = m_turnOnClip.name;
            m_animation[m_turnOnClip.name].time = m_turnOnClip.length;
        }

        // The particle renderers are enabled only for a playback and are hidden again once the
        // system stops.
        if(m_turnOffParticles.GetComponent<Renderer>().enabled && !m_turnOffParticles.isPlaying)
        {
            m_turnOffParticles.GetComponent<Renderer>().enabled = false;
        }

        if(m_turnOnParticles.GetComponent<Renderer>().enabled && !m_turnOnParticles.isPlaying)
        {
            m_turnOnParticles.GetComponent<Renderer>().enabled = false;
        }
    }
    
    public void Hide(bool hidden)
    {
        m_fillRenderer.Hide(hidden);
    }

    public void Init()
    {
        IsOn = false;
        m_iconActive.enabled = false;
        m_iconFaded.enabled = false;
        m_icon.enabled = false;
        UpdateFill(0.0f);
    }

    public void TurnOnGrey(string type)
    {
        IsOn = true;
        Type = type;

        PowerUpItem item = ServiceLocator.Get.GetService<InventoryService>().GetPowerUpDataByType(Type);
        // The loaded texture is kept so TurnOff or OnDestroy can unload it. If the load returns
        // null, the materials keep their current texture.
        m_iconTexture = Resources.Load(item.StoreIconPath) as Texture2D;

        if(m_iconTexture != null)
        {
            m_icon.material.mainTexture = m_iconTexture;
            m_iconActive.material.mainTexture = m_iconTexture;
            m_iconFaded.material.mainTexture = m_iconTexture;
        }

        m_iconFaded.enabled = true;
        m_iconActive.enabled = false;
        m_icon.enabled = false;
    }

    public void TurnOn()
    {
        m_iconActive.enabled = true;
        m_iconFaded.enabled = false;
        m_icon.enabled = true;

        m_animation.Play(m_turnOnClip.name);
        m_playingAnim = m_turnOnClip.name;

        if(QualitySettings.GetQualityLevel() > 2)
        {
            m_turnOnParticles.GetComponent<Renderer>().enabled = true;
            // Clearing and rewinding makes a repeated turn-on or turn-off start a fresh burst
            // instead of continuing the old emission.
            m_turnOnParticles.Clear();
            m_turnOnParticles.time = 0.0f;
            m_turnOnParticles.Play();
        }
    }

    public void TurnOff()
    {
        IsOn = false;
        Type = "Blank";

        m_iconActive.enabled = false;
        m_iconFaded.enabled = false;
        m_icon.enabled = false;
        
        m_animation.Play(m_turnOffClip.name);
        m_playingAnim = m_turnOffClip.name;

        if(QualitySettings.GetQualityLevel() > 2)
        {
            m_turnOffParticles.GetComponent<Renderer>().enabled = true;
            m_turnOffParticles.Clear();
            m_turnOffParticles.time = 0.0f;
            m_turnOffParticles.Play();
        }

        // The default texture goes back on every material before the loaded one is unloaded.
        m_icon.material.mainTexture = m_defaultTexture;
        m_iconActive.material.mainTexture = m_defaultTexture;
        m_iconFaded.material.mainTexture = m_defaultTexture;

        if(m_iconTexture != null)
        {
            Resources.UnloadAsset(m_iconTexture);
            m_iconTexture = null;
        }
    }

    public void UpdateFill(float percent)
    {
        m_fillRenderer.Value = percent;
    }

    void OnDestroy()
    {
        // Frees a still-loaded icon texture when the slot is destroyed while on.
        if(m_iconTexture != null)
        {
            Resources.UnloadAsset(m_iconTexture);
            m_iconTexture = null;
        }
    }
}
