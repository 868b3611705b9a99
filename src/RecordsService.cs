/*
 * Singleton for best single-run distance and coin counts. It reads and writes directly into the
 * records section of the SaveData that it looks up through the service locator. Setting a run
 * result compares it with the stored best. If the result is higher, the old best moves into the
 * previous-value field and a flag marks the new record; otherwise the flag is cleared. Nothing
 * here writes to disk, so the change persists only through a separate save call.
 */
using UnityEngine;

public sealed class RecordsService   
{
	bool m_lastSingleRunCoinsRecord = false;
	bool m_lastSingleRunDistanceRecord = false;
	
	public static readonly RecordsService instance = new RecordsService();

	private RecordsService() {}

	public float singleRunDistance
	{
		get
		{
			return save.data.records.singleRunDistance;
		}
		set
		{
			// Cleared first so the flag reflects only this call; a value equal to the best is not
			// a record.
			lastSingleRunDistanceRecord = false;
			if(value > save.data.records.singleRunDistance)
			{
				oldSingleRunDistance = save.data.records.singleRunDistance;
				save.data.records.singleRunDistance = value;
				lastSingleRunDistanceRecord = true;
			}
		}
	}
	
	public int singleRunCoins
	{
		get	
		{
			return save.data.records.singleRunCoins;
		}	
		set
		{
			lastSingleRunCoinsRecord = false;
			if(value > save.data.records.singleRunCoins)
			{
				oldSingleRunCoins = save.data.records.singleRunCoins;
				save.data.records.singleRunCoins = value;
				lastSingleRunCoinsRecord = true;
			}
		}
	}
	
	public bool lastSingleRunCoinsRecord
	{
		get
		{
			return m_lastSingleRunCoinsRecord;
		}
		
		private set
		{
			m_lastSingleRunCoinsRecord = value;
		}
	}
	
	public bool lastSingleRunDistanceRecord
	{
		get
		{
			return m_lastSingleRunDistanceRecord;
		}
		
		private set
		{
			m_lastSingleRunDistanceRecord = value;
		}
	}
	
	public float oldSingleRunDistance
	{
		get
		{
			return save.data.records.previousSingleRunDistance;
		}
		set
		{
			save.data.records.previousSingleRunDistance = value;
		}
	}
	
	public int oldSingleRunCoins
	{
		get
		{
			return save.data.records.previousSingleRunCoins;
		}
		set
		{
			save.data.records.previousSingleRunCoins = value;
		}
	}
	
	/// <summary>
	/// Resolved through ServiceLocator on every access rather than cached.
	/// </summary>
	SaveService save
	{
		get 
		{ 
			return ServiceLocator.Get.GetService<SaveService>();
		}
	}	
}
