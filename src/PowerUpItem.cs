using System;
using UnityEngine;

/// <summary>
/// A buddy's power-up: bought at level 1, upgraded up to MaxLevel; duration and strength grow
/// with the level.
/// </summary>
[Serializable]
public class PowerUpItem : InventoryItemBase
{
	/// <summary>
	/// Price of each next level, from level 0 up.
	/// </summary>
	[SerializeField]
	int[] m_levelCosts = new int[0];
	[SerializeField]
	float[] m_durations = new float[0];
	[SerializeField]
	float[] m_effectValues = new float[0];
	[SerializeField]
	float[] m_effect2Values = new float[0];

	public override int CoinCost
	{
		get { return Level < MaxLevel ? m_levelCosts[Level] : 0; }
	}

	public override StoreCategory Category()
	{
		return StoreCategory.PowerUps;
	}

	public float GetDuration()
	{
		return ForLevel(m_durations);
	}

	public float GetEffectValue()
	{
		return ForLevel(m_effectValues);
	}

	public float GetEffect2Value()
	{
		return ForLevel(m_effect2Values);
	}

	float ForLevel(float[] values)
	{
		return values[Mathf.Clamp(Level - 1, 0, values.Length - 1)];
	}
}
