/*
 * Gives the equipped accessory path for each slot. Each read asks the InventoryService again, so
 * nothing is cached between reads.
 */
using UnityEngine;

// Data about the player.
public class AccessoryModel : Model {

	public string eyeAccessory
	{
		get
		{
			// A null or empty answer is logged as a warning on every read and replaced by the
			// slot's default item. Callers such as AccessoryManager then get the default path
			// instead of an empty one.
			string path = ServiceLocator.Get.GetService<InventoryService>().GetCurrentAccessory("Eyewear");
			if(string.IsNullOrEmpty(path) == false)
			{
				return path;
			}
			else
			{
				Debug.LogWarning("["+Time.time+"] InventoryService somehow didn't have an equipped eye accessory. It should at least return the default.");
				return AccessoryItem.GetDefault("Eyewear");
			}
		}
	}

	public string headAccessory
	{
		get
		{
			// Same fallback as the eye slot, using the Headwear default.
			string path = ServiceLocator.Get.GetService<InventoryService>().GetCurrentAccessory("Headwear");
			if(string.IsNullOrEmpty(path) == false)
			{
				return path;
			}
			else
			{
				Debug.LogWarning("["+Time.time+"] InventoryService somehow didn't have an equipped head accessory. It should at least return the default.");
				return AccessoryItem.GetDefault("Headwear");
			}
		}
	}

	public string feetAccessory
	{
		get
		{
			// Same fallback, using the Footwear default.
			string path = ServiceLocator.Get.GetService<InventoryService>().GetCurrentAccessory("Footwear");
			if(string.IsNullOrEmpty(path) == false)
			{
				return path;
			}
			else
			{
				Debug.LogWarning("["+Time.time+"] InventoryService somehow didn't have equipped feet accessory. It should at least return the default.");
				return AccessoryItem.GetDefault("Footwear");
			}
		}
	}

}
