/// <summary>
/// A movement state that only reports its id, for the animation test: it moves nothing.
/// </summary>
public class IDOnlyMovementState : MovementState
{
	string m_id;

	public IDOnlyMovementState(string id)
	{
		m_id = id;
	}

	public override string id
	{
		get { return m_id; }
	}

	public override void Init()
	{
	}

	public override void FrameUpdate()
	{
	}
}
