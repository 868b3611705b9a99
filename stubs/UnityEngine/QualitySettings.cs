// Stand-in for the Unity engine's QualitySettings: the player runs at the highest of Unity's six default levels.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int GetQualityLevel()
		{
			return 5;
		}
	}
}
