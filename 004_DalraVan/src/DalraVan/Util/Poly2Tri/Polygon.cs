using DalraVan.CsMath;

namespace DalraVan.Util.Poly2Tri;

/// <summary>
/// A closed outline, given without a repeated end point, with optional holes. Triangles is filled
/// by DTSweep.Triangulate.
/// </summary>
public class Polygon
{
    public Polygon(IList<PolygonPoint> points)
    {
        Points = new List<PolygonPoint>(points);
    }

    public IList<PolygonPoint> Points { get; }

    /// <summary>
    /// Null until the first hole is added.
    /// </summary>
    public IList<Polygon> Holes { get; private set; }

    public IList<DelaunayTriangle> Triangles { get; internal set; }

    public void AddHole(Polygon hole)
    {
        (Holes ??= new List<Polygon>()).Add(hole);
    }

    /// <summary>
    /// Area inside the outline less the areas of the holes, whatever way the rings run.
    /// </summary>
    public double GetArea() => Moments().a;

    /// <summary>
    /// Centre of the area inside the outline and outside the holes.
    /// </summary>
    public Point2D GetCentroid()
    {
        var (a, x, y) = Moments();
        return new Point2D { X = x / a, Y = y / a };
    }

    private (double a, double x, double y) Moments()
    {
        var (a, x, y) = Moments(Points, 1);
        foreach (var hole in Holes ?? new List<Polygon>())
        {
            var (ha, hx, hy) = Moments(hole.Points, -1);
            a += ha;
            x += hx;
            y += hy;
        }
        return (a, x, y);
    }

    /// <summary>
    /// Area and first moments of area of one ring, given the sign asked for.
    /// </summary>
    private static (double a, double x, double y) Moments(IList<PolygonPoint> points, int sign)
    {
        double a = 0, x = 0, y = 0;
        for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
        {
            double c = points[j].X * points[i].Y - points[i].X * points[j].Y;
            a += c;
            x += (points[j].X + points[i].X) * c;
            y += (points[j].Y + points[i].Y) * c;
        }
        double f = a < 0 ? -sign : sign;
        return (f * a / 2, f * x / 6, f * y / 6);
    }
}

public class PolygonPoint
{
    public PolygonPoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; private set; }
    public double Y { get; private set; }

    public void Translate(double dx, double dy)
    {
        X += dx;
        Y += dy;
    }
}

/// <summary>
/// A triangle of the triangulation; its points are the polygon's own point objects, counter-clockwise.
/// </summary>
public class DelaunayTriangle
{
    internal DelaunayTriangle(PolygonPoint a, PolygonPoint b, PolygonPoint c)
    {
        Points = new[] { a, b, c };
    }

    public IReadOnlyList<PolygonPoint> Points { get; }
}
