/// <summary>
/// A node in the tree of managers: started by its parent, which it may call back, and exited by it.
/// </summary>
public interface HierarchyFrameUpdate
{
	void Init(HierarchyFrameUpdate parent);
	void Exit();
}
