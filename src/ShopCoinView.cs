/// <summary>
/// The parts of the shop's coin counter: the coins the player has, the button to the coin store
/// and the gate shown before it.
/// </summary>
public class ShopCoinView : MBView
{
	public SpriteText m_coinText;
	public UIButton3D m_coinButton;
	public PopUpSwipePresenter m_gatePrefab;

	public SpriteText coinText { get { return m_coinText; } }
	public UIButton3D coinButton { get { return m_coinButton; } }
	public PopUpSwipePresenter gatePrefab { get { return m_gatePrefab; } }
}
