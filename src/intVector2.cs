/// <summary>
/// A pair of whole numbers: a tile column and row.
/// </summary>
public struct intVector2
{
	public int x;
	public int y;

	public intVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
