/// <summary>
/// Something that changes the pug for a while: started for a pug, stepped each frame, then ended.
/// </summary>
public interface PugStatusEffect
{
	void Init(Pug pug);
	void FrameUpdate();
	void Exit();
}
