/// <summary>
/// Service for the app's version; the loader registers it, and nothing asks it anything yet.
/// </summary>
public interface VersionService
{
}
