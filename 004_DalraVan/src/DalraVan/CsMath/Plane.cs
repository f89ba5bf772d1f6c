using System;

namespace DalraVan.CsMath
{
    /// <summary>
    /// Origin with a right handed orthonormal frame. X is the given x direction, Y the part of
    /// the given y perpendicular to it, and Z is X cross Y.
    /// </summary>
    public readonly struct Plane
    {
        public Point3D O { get; }

        public Vector3D X { get; }

        public Vector3D Y { get; }

        public Vector3D Z { get; }

        public Plane(Point3D o, Vector3D x, Vector3D y)
        {
            O = o;
            X = x.UnitVector;
            Y = (y - X * y.DotProduct(X)).UnitVector;
            Z = X.CrossProduct(Y);
        }

        /// <summary>
        /// The plane through three points: X points from o to p1, and p2 lies on the positive Y
        /// side.
        /// </summary>
        public Plane(Point3D o, Point3D p1, Point3D p2) : this(o, p1 - o, p2 - o)
        {
        }

        public static Plane GlobalXY => new Plane(Point3D.GlobalOrigo, new Vector3D(1, 0, 0), new Vector3D(0, 1, 0));

        public bool IsPointOnPlane(Point3D point, double tolerance) => Math.Abs((point - O).DotProduct(Z)) <= tolerance;

        public Point3D ProjectPointOntoPlane(Point3D point) => point - Z * (point - O).DotProduct(Z);

        /// <summary>
        /// Turns the axes about a line through the plane's own origin; the origin stays.
        /// </summary>
        public Plane Rotate(Vector3D axis, double angleRad) => this * Transform.CreateRotationTransform(axis, angleRad);

        /// <summary>
        /// Turns the axes by the rotation about the global axis direction and keeps the origin,
        /// which gives the same plane as Rotate (Beam turns its section planes about their own Z
        /// this way).
        /// </summary>
        public Plane RotateAbs(Vector3D axis, double angleRad)
        {
            var rotation = Transform.CreateRotationTransform(axis, angleRad);
            return new Plane(O, X * rotation, Y * rotation);
        }

        /// <summary>
        /// Applies the transform in global coordinates, so the origin moves like any point: a
        /// rotation about a global axis also swings the origin about that axis.
        /// </summary>
        public Plane TransformAbs(Transform t) => new Plane(O * t, X * t, Y * t);

        public override string ToString() => $"O: {O} X: {X} Y: {Y} Z: {Z}";

        public override bool Equals(object obj) => obj is Plane p && this == p;

        public override int GetHashCode() => O.GetHashCode() ^ (X.GetHashCode() << 3) ^ (Y.GetHashCode() << 6);

        /// <summary>
        /// Applies the transform relative to the plane: the axes take its linear part, the origin
        /// only its translation. So a rotation turns the plane in place and a translation moves it.
        /// </summary>
        public static Plane operator *(Plane p, Transform t) => new Plane(p.O + t.Offset, p.X * t, p.Y * t);

        public static Plane operator +(Plane p, Vector3D v) => new Plane(p.O + v, p.X, p.Y);

        /// <summary>
        /// Exact comparison of origin and axes; MathUtil.EqualsWithTolerance compares with a
        /// tolerance.
        /// </summary>
        public static bool operator ==(Plane a, Plane b) => (Vector3D)a.O == (Vector3D)b.O && a.X == b.X && a.Y == b.Y;

        public static bool operator !=(Plane a, Plane b) => !(a == b);
    }
}
