/// <summary>
/// Something its owner steps once per frame instead of relying on Update.
/// </summary>
public interface FrameUpdate
{
	void FrameUpdate();
}
