namespace DalraVan.Util.Poly2Tri;

/// <summary>
/// Holds the polygon that DTSweep.Triangulate works on.
/// </summary>
public class DTSweepContext
{
    internal Polygon Polygon { get; private set; }

    public void PrepareTriangulation(Polygon p)
    {
        Polygon = p;
    }
}

/// <summary>
/// Triangulates the prepared polygon, holes included, and stores the triangles on it. Each hole is
/// joined to the outline by a bridge to a vertex it can see, then ears are cut off the single ring
/// that results.
/// </summary>
public static class DTSweep
{
    public static void Triangulate(DTSweepContext tcx)
    {
        Polygon polygon = tcx.Polygon;
        var ring = Oriented(polygon.Points, true);
        if (polygon.Holes is not null)
        {
            // Rightmost holes first, so a later hole can bridge to an earlier one.
            foreach (var hole in polygon.Holes.Select(h => Oriented(h.Points, false)).OrderByDescending(h => h.Max(p => p.X)))
                Bridge(ring, hole);
        }
        polygon.Triangles = ClipEars(ring);
    }

    private static List<PolygonPoint> Oriented(IList<PolygonPoint> points, bool counterClockwise)
    {
        var ring = new List<PolygonPoint>(points);
        double area = 0;
        for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            area += ring[j].X * ring[i].Y - ring[i].X * ring[j].Y;
        if (area > 0 != counterClockwise) ring.Reverse();
        return ring;
    }

    /// <summary>
    /// Positive when a, b, c turn counter-clockwise.
    /// </summary>
    private static double Cross(PolygonPoint a, PolygonPoint b, PolygonPoint c) =>
        (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

    private static bool Same(PolygonPoint a, PolygonPoint b) => a.X == b.X && a.Y == b.Y;

    /// <summary>
    /// Inside or on the border of triangle abc, whichever way it runs.
    /// </summary>
    private static bool InTriangle(PolygonPoint a, PolygonPoint b, PolygonPoint c, PolygonPoint p)
    {
        double d1 = Cross(a, b, p), d2 = Cross(b, c, p), d3 = Cross(c, a, p);
        return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
    }

    /// <summary>
    /// Whether p lies in the interior angle of the counter-clockwise ring at index i.
    /// </summary>
    private static bool LocallyInside(List<PolygonPoint> ring, int i, PolygonPoint p)
    {
        PolygonPoint a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
        return Cross(a, b, c) > 0
            ? Cross(a, b, p) > 0 && Cross(b, c, p) > 0
            : Cross(a, b, p) > 0 || Cross(b, c, p) > 0;
    }

    /// <summary>
    /// Splices a clockwise hole into the counter-clockwise ring, through the hole's rightmost vertex
    /// and a ring vertex that it sees (the usual ray cast to +X). A hole the ray finds no edge for
    /// lies outside the ring and is left out.
    /// </summary>
    private static void Bridge(List<PolygonPoint> ring, List<PolygonPoint> hole)
    {
        int m = hole.IndexOf(hole.OrderByDescending(p => p.X).First());
        PolygonPoint mp = hole[m];
        PolygonPoint best = null;
        double hitX = double.MaxValue;
        for (int i = 0; i < ring.Count; i++)
        {
            // Upward edges only: the ones with the inside of the ring on the side of the hole.
            PolygonPoint a = ring[i], b = ring[(i + 1) % ring.Count];
            if (a.Y > mp.Y || b.Y < mp.Y || a.Y == b.Y) continue;
            double x = a.X + (mp.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
            if (x < mp.X || x >= hitX) continue;
            hitX = x;
            best = a.Y == mp.Y ? a : b.Y == mp.Y ? b : a.X > b.X ? a : b;
        }
        if (best is null) return;

        // A ring vertex inside the triangle (hole vertex, hit, candidate) may block the view; the one
        // at the smallest angle to the ray is seen.
        var hit = new PolygonPoint(hitX, mp.Y);
        PolygonPoint candidate = best;
        double bestTan = Math.Abs(best.Y - mp.Y) / (best.X - mp.X), bestDist = best.X - mp.X;
        foreach (var r in ring)
        {
            if (r.X <= mp.X || Same(r, candidate) || !InTriangle(mp, hit, candidate, r)) continue;
            double tan = Math.Abs(r.Y - mp.Y) / (r.X - mp.X);
            if (tan < bestTan || tan == bestTan && r.X - mp.X < bestDist)
            {
                best = r;
                bestTan = tan;
                bestDist = r.X - mp.X;
            }
        }

        // Where an earlier bridge doubled the vertex, take the copy whose angle holds the hole.
        int at = ring.IndexOf(best);
        for (int i = 0; i < ring.Count; i++)
        {
            if (Same(ring[i], best) && LocallyInside(ring, i, mp))
            {
                at = i;
                break;
            }
        }

        var splice = new List<PolygonPoint>();
        for (int k = 0; k <= hole.Count; k++)
            splice.Add(hole[(m + k) % hole.Count]);
        splice.Add(ring[at]);
        ring.InsertRange(at + 1, splice);
    }

    /// <summary>
    /// Cuts convex corners with no other vertex in them until three points are left. Should no such
    /// corner be found in a full round (degenerate rings), one corner is cut regardless.
    /// </summary>
    private static List<DelaunayTriangle> ClipEars(List<PolygonPoint> ring)
    {
        var triangles = new List<DelaunayTriangle>();
        int i = 0, misses = 0;
        while (ring.Count > 2)
        {
            int n = ring.Count;
            i %= n;
            PolygonPoint a = ring[(i + n - 1) % n], b = ring[i], c = ring[(i + 1) % n];
            bool convex = Cross(a, b, c) > 0;
            if (convex && !ring.Any(p => !Same(p, a) && !Same(p, b) && !Same(p, c) && InTriangle(a, b, c, p)) || misses > n)
            {
                if (convex) triangles.Add(new DelaunayTriangle(a, b, c));
                ring.RemoveAt(i);
                misses = 0;
            }
            else
            {
                i++;
                misses++;
            }
        }
        return triangles;
    }
}
