/// <summary>
/// Base of the data that a presenter shows.
/// </summary>
public class Model
{
	public Model()
	{
	}
}
