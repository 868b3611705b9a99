using UnityEngine;

/// <summary>
/// Until BuddyManager.cs compiles (the buddies issue), "BuddyManager" names a plain MonoBehaviour
/// (see Game.csproj), which has no buddies: none is ever alive. Delete this file with the alias
/// line; BuddyManager's own IsBuddyAlive then answers.
/// </summary>
public static class BuddyManagerAlias
{
	public static bool IsBuddyAlive(this MonoBehaviour buddyManager, string typeToCheck)
	{
		return false;
	}
}
