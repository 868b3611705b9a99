/*
 * A status effect whose Init, FrameUpdate and Exit hooks do nothing.
 */
using UnityEngine;

public class InvincibilityStatusEffect : PugStatusEffect
{
	public void Init(Pug pug)
	{
	}

	public void FrameUpdate()
	{
	
	}

	public void Exit()
	{

	}
}
