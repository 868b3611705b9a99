/*
 * Dresses the pug's bone animation with the equipped eye, head and foot accessories read from the
 * model, once, when the manager is built. Each slot first restores its bone's original texture and
 * then swaps the slot's default item for the equipped path, so each pass starts from the bone's
 * own texture.
 */
using UnityEngine;
using SmoothMoves;

public class AccessoryManager  {

	private SmoothMoves.BoneAnimation pugAnim { get; set; }

	private AccessoryModel model { get; set; }
	private string eyeBoneName { get { return "Eyewear"; } }
	private string eyeAtlasName { get { return "Eyewear"; } }
	private string headBoneName { get { return "Headwear"; } }
	private string headAtlasName { get { return "Headwear"; } }
	private string feetBoneName { get { return "Footwear"; } }
	private string feetAtlasName { get { return "Footwear"; } }

	public AccessoryManager(SmoothMoves.BoneAnimation pugAnim, AccessoryModel model)
	{
		this.pugAnim = pugAnim;
		this.model = model;
		// WearAccessories is private and called only here, so later changes to the equipped items
		// need a new manager to show.
		WearAccessories();
	}

	private void WearAccessories()
	{
		WearEyeAccessory();
		WearHeadAccessory();
		WearFeetAccessory();
	}

	private void WearEyeAccessory()
	{
		pugAnim.RestoreBoneTexture(eyeBoneName);
		string eyeAccessoryPath = model.eyeAccessory;
		pugAnim.SwapBoneTexture(eyeBoneName, eyeAtlasName, AccessoryItem.GetDefault("Eyewear"), eyeAtlasName, eyeAccessoryPath);
	}

	private void WearHeadAccessory()
	{
		pugAnim.RestoreBoneTexture(headBoneName);
		string headAccessoryPath = model.headAccessory;
		pugAnim.SwapBoneTexture(headBoneName, headAtlasName, AccessoryItem.GetDefault("Headwear"), headAtlasName, headAccessoryPath);
	}

	private void WearFeetAccessory()
	{
		string feetAccessoryPath = model.feetAccessory;
		// Feet span four bones named by suffix, Footwear1 through Footwear4, and each gets the
		// same accessory path.
		for(int i = 1; i <= 4; i++)
		{
			pugAnim.RestoreBoneTexture(feetBoneName+i);
			pugAnim.SwapBoneTexture(feetBoneName+i, feetAtlasName, AccessoryItem.GetDefault("Footwear"), feetAtlasName, feetAccessoryPath);
		}
	}
}
