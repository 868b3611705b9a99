namespace RALRENOR.Framework.Ads
{
	/// <summary>
	/// Keeps the namespace RALRENOR.Framework.Ads in the build: TallyManager names it in a using
	/// line, and nothing of it is used.
	/// </summary>
	static class AdsNamespace
	{
	}
}
