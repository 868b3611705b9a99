/// <summary>
/// Version service that holds nothing, registered by the loader in place of a real one.
/// </summary>
public class StubVersionService : VersionService
{
}
