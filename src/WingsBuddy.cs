/*
 * Only supplies its inventory type; BuddyManager switches the pug's wings.
 */
using UnityEngine;

public class WingsBuddy : Buddy
{
	public override string type
	{
		get { return "FloatBalloon"; }
	}
}
