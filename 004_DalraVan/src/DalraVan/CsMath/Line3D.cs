namespace DalraVan.CsMath
{
    /// <summary>
    /// Segment from A to B as plain geometry, without nodes.
    /// </summary>
    public readonly struct Line3D
    {
        public Point3D A { get; }

        public Point3D B { get; }

        public Line3D(Point3D a, Point3D b)
        {
            A = a;
            B = b;
        }
    }
}
