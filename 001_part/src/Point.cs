/// <summary>
/// A cell of a restaurant or kitchen map grid: x runs along the map's width, y along its height.
/// </summary>
public class Point
{
    public int x;
    public int y;

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
