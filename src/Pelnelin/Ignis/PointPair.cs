/// <summary>
/// Holds two points returned together, as by LinePoint.StartFire.
/// </summary>
public class PointPair
{
    public Point p1, p2;

    public PointPair(Point p1, Point p2)
    {
        this.p1 = p1;
        this.p2 = p2;
    }
}
