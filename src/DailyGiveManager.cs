/*
 * Runs the daily giveaway memory game. It deals one card per configured position from a shuffled
 * set of twelve, shows an intro popup and grants consecutive days plus three turns. Each pair of
 * flips spends one turn: matches go to rewardManager and stay face up, while mismatches flip back.
 * When the turns run out or every card is matched, a 3-second countdown leads to the tally, which
 * either exits or starts a premium round that reshuffles and resets the turns. Update also starts
 * music after a short frame delay, reminds idle first-day players every 15 seconds and opens the
 * quit popup on Escape.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyGiveManager : MonoBehaviour
{
    public Transform[] cardPositions;
    public DailyGiveCard cardPrefab;
    public DailyGiveDialog dialogs;
    public DailyGiveRewardManager rewardManager;
    public DailyGiveTally tally;
    public DayHighlighter dayHighlighter;
    public SpriteText coinCounter;
    public SpriteText turnCounter;

    public UIButton3D closeButton;
    public AudioClip m_mainMenuMusic;

    const string firstTimeUpdateKey = "first_time_v1.2";

    /// <summary>
    /// Both the turn count and the highlighted day come from this clamped value; for example, 2
    /// days gives 5 turns.
    /// </summary>
    int consecutiveActiveDays { get { return DailyGiveService.consecutiveDaysPlayedClamped; } }

    List<DailyGiveCard> theCards;
    List<DailyGiveCard> m_matchedCards;
    /// <summary>
    /// Holds the first card of the pair in progress and is null when no pair is half done.
    /// </summary>
    DailyGiveCard lastFlippedCard;

    int m_turnsLeft;
    /// <summary>
    /// Countdown to the tally, armed at 3 seconds when the game ends; a value of 0 or less means no
    /// countdown is pending.
    /// </summary>
    float m_timeUntilTallyIsShown;
    /// <summary>
    /// The setter refreshes the on-screen counter, so assign turns through it rather than through
    /// the field.
    /// </summary>
    int turnsLeft
    {
        get
        {
            return m_turnsLeft;
        }
        set
        {
            m_turnsLeft = value;
            UpdateTurnCounter();

        }
    }
    /// <summary>
    /// The game ends when turns reach 0 or when every dealt card is matched.
    /// </summary>
    bool gameOver { get { return (turnsLeft <= 0 || m_matchedCards.Count == theCards.Count); } }

    float m_timeUntilTutorialRedisplay = 15.0f;

    /// <summary>
    /// Counts frames before the music check. Starting at 4, it reaches 1 on the third Update, and
    /// that is when the music starts.
    /// </summary>
    int musicStartDelay;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        ServiceLocator.Get.GetService<PushNotificationReceiverService>().SetApplicationBadgeCount(0);
        musicStartDelay = 4;

        // Places the whole game under the GUI centre anchor.
        transform.parent = GuiAnchors.instance.center;
        transform.localPosition = Vector3.zero;

        TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);

        tally.HideTally();
        UpdateCoinCounter();
        dayHighlighter.HighlightDay(consecutiveActiveDays);

        ShuffleAndDealCards();

        closeButton.SetValueChangedDelegate(OnCloseClicked);
        // gameOver reads m_matchedCards, and Init runs from Start, so the list exists before the
        // first Update checks it.
        m_matchedCards = new List<DailyGiveCard>();
        turnsLeft = consecutiveActiveDays + 3;
        dialogs.PopupClosedEvent += OnPopupClosed;
        rewardManager.RewardCompleteEvent += OnRewardComplete;

        rewardManager.DarkAllRewardIcons();

        tally.ExitEvent += Exit;
        tally.PremiumEvent += StartPremiumGame;

        // A first-ever visit shows the tutorial. Otherwise a player on day 1 or less gets the
        // come-back-every-day popup, and players on later days get the welcome-back popup.
        if (!DailyGiveService.hasPlayedBefore)
        {
            dialogs.ShowTutorial();
        }
        else
        {
            if (DailyGiveService.consecutiveDaysPlayed <= 1)
            {
                dialogs.ShowComeBackEveryDay();
            }
            else
            {
                dialogs.ShowWelcomeBack();
            }
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("ConsecutiveDays", DailyGiveService.consecutiveDaysPlayed.ToString());

        ServiceLocator.Get.GetService<FlurryService>().LogEvent("DailyGiveaway_Start", parameters);

        ResetTutorialRedisplayTimer();
    }

    void Update()
    {
        if (musicStartDelay > 0)
            musicStartDelay--;

        if(musicStartDelay == 1 && !ServiceLocator.Get.GetService<MusicService>().IsPlaying(m_mainMenuMusic))
            ServiceLocator.Get.GetService<MusicService>().PlayMusic(m_mainMenuMusic);

        // react to time outs for the tutorial
        if (!dialogs.isVisible && !gameOver)
        {
            // The idle timer runs only while no popup is open and the game is still in progress.
            m_timeUntilTutorialRedisplay -= Time.deltaTime;
            if (m_timeUntilTutorialRedisplay < 0)
            {
                RedisplayTutorial();
                // The timer is reset after each check, whether or not a popup was shown.
                ResetTutorialRedisplayTimer();
            }
        }
        else if (gameOver)
        {
            // Counts down once: after ShowTally the value is 0 or less, so the tally is not shown
            // again.
            if (m_timeUntilTallyIsShown > 0)
            {
                m_timeUntilTallyIsShown -= Time.deltaTime;
                if (m_timeUntilTallyIsShown <= 0)
                {
                    ShowTally();
                }
            }
        }

        // GetKey is true on every frame while the key is held, and once the quit popup is open,
        // isVisible blocks repeat calls.
        if (Input.GetKey(KeyCode.Escape) && !dialogs.isVisible)
        {
            OnCloseClicked(null);
        }
    }

    void RedisplayTutorial()
    {
        // Only first-day players in a non-premium round get reminders.
        if (!dialogs.isVisible && consecutiveActiveDays == 1 && !rewardManager.premiumMode)
        {
            //if no cards have been flipped, then display the tutorial
            if (lastFlippedCard == null &&
                (rewardManager.GetRewardHistory() == null || (rewardManager.GetRewardHistory() != null && rewardManager.GetRewardHistory().Length == 0)))
            {
                dialogs.ShowTutorial();
                ResetTutorialRedisplayTimer();
            }

            //if one card has been flipped, then ask the player to flip another
            if (lastFlippedCard != null)
            {
                // With a half-finished pair, the reminder asks for the second card. When no card
                // is pending and some reward history exists, nothing is shown.
                dialogs.ShowFlipAnotherCardReminder();
                ResetTutorialRedisplayTimer();
            }
        }
    }

    void OnPopupClosed(DailyGivePopupEnum popupType, bool yesOkClicked)
    {
        ResetTutorialRedisplayTimer();
        switch (popupType)
        {
            case DailyGivePopupEnum.Quit:
                // Confirming Quit logs an exit event and then leaves.
                if (yesOkClicked)
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("ConsecutiveDays", DailyGiveService.consecutiveDaysPlayed.ToString());

                    ServiceLocator.Get.GetService<FlurryService>().LogEvent("DailyGiveaway_Exit", parameters);

                    Exit();
                }
                break;
            case DailyGivePopupEnum.Tally:
                // Only a no answer on a Tally popup exits from here.
                if (!yesOkClicked)
                {
                    Exit();
                }
                break;
        }
    }

    void OnCloseClicked(IUIObject someObject)
    {
        ResetTutorialRedisplayTimer();
        if (!dialogs.isVisible)
        {
            dialogs.ShowQuit();
        }
    }

    void OnCardFlipped(DailyGiveCard cardThatGotFlipped)
    {
        ResetTutorialRedisplayTimer();
        // The first flip of a pair is only remembered. The second flip decides the outcome: Cat
        // then Cat locks both cards, records them and awards Cat, while Cat then Pug plays the
        // wrong animation on both and flips them back.
        if (lastFlippedCard == null)
        {
            lastFlippedCard = cardThatGotFlipped;
        }
        else
        {
            if (lastFlippedCard.GetCardType() == cardThatGotFlipped.GetCardType())
            {
                m_matchedCards.Add(lastFlippedCard);
                m_matchedCards.Add(cardThatGotFlipped);

                lastFlippedCard.Matched();
                cardThatGotFlipped.Matched();
                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PURCHASE_ITEM);
                rewardManager.Award(cardThatGotFlipped.GetCardType());
            }
            else
            {
                lastFlippedCard.Wrong();
                cardThatGotFlipped.Wrong();
                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_BOUNCED);
            }
            turnsLeft--;
            lastFlippedCard = null;
            // The pending card is cleared before unflipping, so the next touch starts a new pair.
            UnflipCards();
        }

        if (gameOver)
        {
            // The tally appears 3 seconds after the flip that ended the game.
            m_timeUntilTallyIsShown = 3.0f;
        }

        // This sound plays on every flip, in addition to any match or mismatch sound.
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.ERASER_LAND);
    }

    void ShowTally()
    {
        //clean up cards
        for (int i = theCards.Count - 1; i >= 0; i--)
        {
            // Each card is unsubscribed before it is destroyed, so no handler is left pointing at
            // a destroyed card.
            theCards[i].CardFlippedEvent -= OnCardFlipped;
            Destroy(theCards[i].gameObject);
        }
        theCards.Clear();

        TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);

        // Emptying the list matters for a premium round. gameOver compares its count with
        // theCards, so 4 stale entries plus 8 new matches would end a 12-card round early.
        m_matchedCards.Clear();
        tally.ShowTally(rewardManager);
    }

    void UnflipCards()
    {
        foreach (DailyGiveCard card in theCards)
        {
            // With no turns left, every card is turned face up and locked to reveal the layout.
            if (turnsLeft <= 0)
            {
                card.Flip();
                card.Lock(true);
            }
            else if (!m_matchedCards.Contains(card))
            {
                // Matched cards stay face up, and Unflip itself also skips locked cards.
                card.Unflip();
            }
        }
    }

    void Exit()
    {
        // Removes each subscription made in Init and ShuffleAndDealCards before the scene changes.
        foreach (DailyGiveCard card in theCards)
        {
            card.CardFlippedEvent -= OnCardFlipped;
        }
        dialogs.PopupClosedEvent -= OnPopupClosed;
        rewardManager.RewardCompleteEvent -= OnRewardComplete;
        tally.ExitEvent -= Exit;
        tally.PremiumEvent -= StartPremiumGame;

        // Marks the tutorial as seen, so later visits skip it.
        DailyGiveService.hasPlayedBefore = true;

        LoadNewLevel();

        TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);
    }

    void StartPremiumGame()
    {
        tally.HideTally();
        // A premium round gets the same turn count as the first; for example, day 3 gives 6 turns.
        turnsLeft = consecutiveActiveDays + 3;
        rewardManager.PremiumStart();
        // m_matchedCards was already emptied in ShowTally, so the new round starts with no
        // matches.
        ShuffleAndDealCards();
        rewardManager.DarkAllRewardIcons();

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("ConsecutiveDays", DailyGiveService.consecutiveDaysPlayed.ToString());

        ServiceLocator.Get.GetService<FlurryService>().LogEvent("DailyGiveaway_MegaPrize_Purchase", parameters);
    }

    void OnRewardComplete()
    {
        UpdateCoinCounter();
    }

    void LoadNewLevel()
    {
		TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);
		SceneChangeManager.ChangeSceneNoLoading(SceneEnum.TITLE, true);
    }

    void ShuffleAndDealCards()
    {
        // Six pairs in total: 2 Boy, 2 Pug, 4 Magnet and 4 Cat. Each deal removes one type, so
        // cardPositions must have at most 12 entries.
        List<DailyGiveCardEnum> cardTypes = new List<DailyGiveCardEnum>
        {
            DailyGiveCardEnum.Boy,
            DailyGiveCardEnum.Boy,
            DailyGiveCardEnum.Pug,
            DailyGiveCardEnum.Pug,
            DailyGiveCardEnum.Magnet,
            DailyGiveCardEnum.Magnet,
            DailyGiveCardEnum.Magnet,
            DailyGiveCardEnum.Magnet,
            DailyGiveCardEnum.Cat,
            DailyGiveCardEnum.Cat,
            DailyGiveCardEnum.Cat,
            DailyGiveCardEnum.Cat
        };

        theCards = new List<DailyGiveCard>();

        foreach (Transform cardPos in cardPositions)
        {
            DailyGiveCard card = (DailyGiveCard)Instantiate(cardPrefab, cardPos.position, Quaternion.identity);

            card.transform.parent = cardPos;
            card.transform.localPosition = Vector3.zero;

            // select a random card type and remove it from the list. Rinse and repeat.
            int randomCardTypeIndex = Random.Range(0, cardTypes.Count);
            // Random.Range with int arguments excludes the upper bound, so the index always falls
            // inside the remaining list.
            card.SetType(cardTypes[randomCardTypeIndex]);
            cardTypes.RemoveAt(randomCardTypeIndex);

            theCards.Add(card);

            card.CardFlippedEvent += OnCardFlipped;

            // The face is hidden after SetType so the dealt card shows its back, and Flip
            // re-enables the face.
            card.HideCardFace();
        }

        ResetTutorialRedisplayTimer();
    }

    void UpdateCoinCounter()
    {
        // N0 formats with group separators and no decimals; for example, 12345 becomes "12,345" in
        // an English culture.
        coinCounter.Text = ServiceLocator.Get.GetService<InventoryService>().coins.ToString("N0");
    }

    void UpdateTurnCounter()
    {
        turnCounter.Text = turnsLeft.ToString();
    }

    void ResetTutorialRedisplayTimer()
    {
        // Sets 15 seconds of idle time before RedisplayTutorial runs.
        m_timeUntilTutorialRedisplay = 15.0f;
    }
}
