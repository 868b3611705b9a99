/*
 * Shows or animates one daily-giveaway coin reward. SetReward displays the amount and the icon for
 * the card type. Fly hides the icons and starts a move toward a target, and Update eases the
 * position from start to target over one second before destroying the object. Destruction credits
 * the coins, adds the premium utility items when premium is set, and raises DoneFlyingEvent.
 */
using System;
using UnityEngine;

public class DailyGiveAnimatedReward : MonoBehaviour
{
    public Renderer pugRenderer;
    public Renderer boyRenderer;
    public Renderer magnetRenderer;
    public Renderer catRenderer;
    public SpriteText rewardText;

    public event Action DoneFlyingEvent;

    Vector3 m_startPosition;
    Vector3 m_targetPosition;
    int m_rewardAmount;
    float m_elapsedTime = 0.0f;
    const float m_totalTime = 1.0f;
    bool m_hasBeenSetLoose; //we have been told to fly off the card into the tally panel
    bool m_premium;
    DailyGiveReward m_reward;

    public DailyGiveAnimatedReward Fly(Vector3 targetPosition, DailyGiveReward reward, bool premium)
    {
        m_reward = reward;
        m_hasBeenSetLoose = true;
        m_startPosition = transform.position;
        m_targetPosition = targetPosition;
        m_premium = premium;

        // Premium uses premiumCoinReward and otherwise coinReward, and the chosen amount is what
        // OnDestroy credits.
        if (premium)
        {
            m_rewardAmount = reward.premiumCoinReward;
        }
        else
        {
            m_rewardAmount = reward.coinReward;
        }

        // The label shows the amount before the flight starts.
        rewardText.Text = m_rewardAmount.ToString();

        // Turn off all reward images
        pugRenderer.enabled = false;
        boyRenderer.enabled = false;
        catRenderer.enabled = false;
        magnetRenderer.enabled = false;

        return this;
    }

    public DailyGiveAnimatedReward SetReward(DailyGiveReward reward, bool premium)
    {
        m_premium = premium;
        m_reward = reward;

        if (premium)
        {
            m_rewardAmount = reward.premiumCoinReward;
        }
        else
        {
            m_rewardAmount = reward.coinReward;
        }

        rewardText.Text = m_rewardAmount.ToString();

        pugRenderer.enabled = (reward.cardType == DailyGiveCardEnum.Pug);
        boyRenderer.enabled = (reward.cardType == DailyGiveCardEnum.Boy);
        catRenderer.enabled = (reward.cardType == DailyGiveCardEnum.Cat);
        magnetRenderer.enabled = (reward.cardType == DailyGiveCardEnum.Magnet);

        return this;
    }

    void Update()
    {
        if (m_hasBeenSetLoose)
        {
            // The eased fraction of elapsed over total time drives the lerp from the recorded
            // start toward the target.
            float percentComplete = Interpolate.EaseInOutExpo(0.0f, 1.0f, m_elapsedTime, m_totalTime);

            transform.position = Vector3.Lerp(m_startPosition, m_targetPosition, percentComplete);

            // Time advances after the position is set, so the last frame places the object using
            // the previous elapsed value and then destroys it.
            m_elapsedTime += Time.deltaTime;
            if (m_elapsedTime >= m_totalTime)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnDestroy()
    {
        // Coins are credited in OnDestroy, so any destruction of this object grants
        // m_rewardAmount, not only the end of a flight.
        ServiceLocator.Get.GetService<InventoryService>().AddCoins(m_rewardAmount);
        if (m_premium)
        {
            // Premium utility items are added one per listed type string, in list order.
            foreach (string type in m_reward.premiumUtilityTypes)
            {
                ServiceLocator.Get.GetService<InventoryService>().AddUtility(type);
            }
        }
        if (DoneFlyingEvent != null)
        {
            DoneFlyingEvent();
        }
    }
}
