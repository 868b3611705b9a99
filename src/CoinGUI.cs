/*
 * Shows the coin count for the current run. Init resets the text and subscribes to the
 * coin-collected event. The handler only raises a flag, and Update then copies coinsThisRun into
 * the text at most once per frame. Exit hides everything and unsubscribes.
 */
using UnityEngine;

public class CoinGUI : MonoBehaviour {

    public SpriteText coinGUIText;
    public GameObject renderersToHide;

    private bool m_syncDisplayOnUpdate = false;

    public void Init()
    {
        coinGUIText.Hide(false);
        coinGUIText.Text = "0";
        
        foreach (Renderer r in renderersToHide.GetComponentsInChildren<Renderer>())
        {
            r.enabled = true;
        }

        GameplayManager.instance.CoinCollectedEvent += OnCoinCollected;
    }

    public void Exit()
    {
        coinGUIText.Hide(true);
        
        foreach (Renderer r in renderersToHide.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }

        GameplayManager.instance.CoinCollectedEvent -= OnCoinCollected;
    }
	
	public void Hide(bool hidden)
	{
        coinGUIText.Hide(hidden);	
        foreach (Renderer r in renderersToHide.GetComponentsInChildren<Renderer>())
        {
            r.enabled = !hidden;
        }
	}

    void OnCoinCollected()
    {
        // Deferring to Update means several coins collected in one frame cause a single text
        // update.
        m_syncDisplayOnUpdate = true;
    }

    void Update()
    {
        if (m_syncDisplayOnUpdate)
        {
            coinGUIText.Text = GameplayManager.instance.coinsThisRun.ToString();
            m_syncDisplayOnUpdate = false;
        }
    }
}
