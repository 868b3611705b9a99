using System;

/// <summary>
/// The shop's coin counter and its button to the coin store; IapRequested is raised once the
/// player has passed the purchase gate.
/// </summary>
public class ShopCoinModel : Model
{
	public event Action IapRequested;

	public ShopCoinModel()
	  : base()
	{
	}

	public void RequestIap()
	{
		if (IapRequested != null)
		{
			IapRequested();
		}
	}
}
