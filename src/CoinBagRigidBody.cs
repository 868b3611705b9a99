using UnityEngine;

/// <summary>
/// The body a coin thrown from the coin bag flies on: the coin rides it until the pug picks the
/// coin up or it falls out of the view, then the body goes.
/// </summary>
public class CoinBagRigidBody : MonoBehaviour
{
	private Coin m_coin;

	public void Init(Coin coin)
	{
		m_coin = coin;
		m_coin.transform.parent = transform;
		m_coin.transform.localPosition = Vector3.zero;
	}

	void Update()
	{
		// A picked-up coin is back in its pool, switched off.
		if(!m_coin.gameObject.activeSelf)
		{
			Release();
		}
		else if(transform.position.y < PugCamera.bottomEdge - 128f || transform.position.x < PugCamera.leftEdge - 128f)
		{
			m_coin.Delete();
			Release();
		}
	}

	/// <summary>
	/// Hands the coin back to the world before the body is destroyed, so its pool keeps it.
	/// </summary>
	void Release()
	{
		m_coin.transform.parent = null;
		Destroy(gameObject);
	}
}
