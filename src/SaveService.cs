/// <summary>
/// Keeps the player's progress between launches.
/// </summary>
public interface SaveService
{
	SaveData data { get; }
	void Save();
	void Load();
}
