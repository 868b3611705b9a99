namespace RALRENOR.Improbable
{
	/// <summary>
	/// Keeps the namespace RALRENOR.Improbable in the build: TallyManager names it in a using line,
	/// and nothing of it is used.
	/// </summary>
	static class ImprobableNamespace
	{
	}
}
