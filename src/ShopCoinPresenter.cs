using UnityEngine;

/// <summary>
/// Shows the player's coins in the shop. Its button asks for the coin store through a swipe
/// gate: passing the gate raises the model's IapRequested, failing it only closes the gate.
/// </summary>
public class ShopCoinPresenter : MBGenericViewComponentPresenter<ShopCoinModel, ShopCoinView>
{
	const string GATE_TITLE_ID = "store_gate_title";
	const string GATE_LEFT_ID = "store_gate_left";
	const string GATE_RIGHT_ID = "store_gate_right";

	PopUpSwipePresenter m_gate;
	int m_shownCoins = -1;

	public override void Bind()
	{
		View.coinButton.SetValueChangedDelegate(OnCoinButtonClick);
	}

	public override void Unbind()
	{
		View.coinButton.SetValueChangedDelegate(null);
		CloseGate();
	}

	public override void Go()
	{
		UpdateCoins();
	}

	void Update()
	{
		if (Model != null)
		{
			UpdateCoins();
		}
	}

	void UpdateCoins()
	{
		int coins = ServiceLocator.Get.GetService<InventoryService>().coins;
		if (coins != m_shownCoins)
		{
			m_shownCoins = coins;
			View.coinText.Text = coins.ToString("N0");
		}
	}

	void OnCoinButtonClick(IUIObject btn)
	{
		if (m_gate != null)
		{
			return;
		}

		Debug.Log("[" + Time.time + "] ShopCoinPresenter shows the purchase gate.");
		PopUpSwipeModel gateModel = new PopUpSwipeModel(GATE_TITLE_ID, GATE_LEFT_ID, GATE_RIGHT_ID);
		gateModel.SwipeSucceeded += OnGatePassed;
		gateModel.SwipeFailed += CloseGate;

		m_gate = Instantiate(View.gatePrefab) as PopUpSwipePresenter;
		m_gate.transform.parent = GuiAnchors.instance.center;
		m_gate.transform.localPosition = new Vector3(0f, 0f, -50f);
		m_gate.GoWith(gateModel);
	}

	void OnGatePassed()
	{
		CloseGate();
		Model.RequestIap();
	}

	void CloseGate()
	{
		if (m_gate != null)
		{
			Destroy(m_gate.gameObject);
			m_gate = null;
		}
	}
}
