/*
 * A memory-match card. A touch on a face-down, unlocked card flips it up and raises
 * CardFlippedEvent so the game logic can compare it. The card's type decides which of its four
 * face renderers is shown, and flips use queued animations so they play after any animation
 * already running. Lock blocks touches and unflipping, and Matched uses it to keep matched cards
 * face up.
 */
using System;
using UnityEngine;

public class DailyGiveCard : MonoBehaviour
{
    public UIButton3D button;
    public ParticleSystem celebrationParticles;
    public Renderer pugRenderer;
    public Renderer boyRenderer;
    public Renderer catRenderer;
    public Renderer magnetRenderer;
    public string wrongMatchAnimationName;

    public event Action<DailyGiveCard> CardFlippedEvent;

    DailyGiveCardEnum m_cardType;
    bool m_isFaceUp;
    bool m_locked; //controls whether the card can continue flipping or reacting to touch events

    void Start()
    {
        if (button != null)
        {
            button.SetValueChangedDelegate(OnCardTouch);
        }
    }

    public void SetType(DailyGiveCardEnum newType)
    {
        m_cardType = newType;
        UpdateCardFace();
    }

    public DailyGiveCardEnum GetCardType()
    {
        return m_cardType;
    }

    public void Unflip()
    {
        // Cards that are already face down or locked are left unchanged.
        if (m_isFaceUp && !m_locked)
        {
            // PlayQueued lets a wrong-match animation finish before the card flips back down.
            GetComponent<Animation>().PlayQueued("CardFlipDown");
            m_isFaceUp = false;
        }
    }

    public void Matched()
    {
        Lock(true);
        // Locking before the particles keeps this card face up through later unflip passes.
        celebrationParticles.Play();
    }

    public void Wrong()
    {
        GetComponent<Animation>().PlayQueued(wrongMatchAnimationName);
    }

    public void Lock(bool tf)
    {
        m_locked = tf;
    }

    void UpdateCardFace()
    {
        pugRenderer.enabled = (m_cardType == DailyGiveCardEnum.Pug);
        boyRenderer.enabled = (m_cardType == DailyGiveCardEnum.Boy);
        catRenderer.enabled = (m_cardType == DailyGiveCardEnum.Cat);
        magnetRenderer.enabled = (m_cardType == DailyGiveCardEnum.Magnet);
    }

    public void HideCardFace()
    {
        pugRenderer.enabled = false;
        boyRenderer.enabled = false;
        catRenderer.enabled = false;
        magnetRenderer.enabled = false;
    }

    public void Flip()
    {
        if (!m_isFaceUp)
        {
            // Face renderers are re-enabled here because HideCardFace turns them all off after
            // dealing.
            UpdateCardFace();
            GetComponent<Animation>().PlayQueued("CardFlipUp");
            m_isFaceUp = true;
        }
    }

    void OnCardTouch(IUIObject someObject)
    {
        // Ignoring touches on face-up or locked cards keeps one card from counting twice in a
        // pair.
        if (m_isFaceUp || m_locked) { return; }

        Flip();
        if (CardFlippedEvent != null)
        {
            CardFlippedEvent(this);
        }
    }
}
