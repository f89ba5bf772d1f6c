using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.CsMath
{
    /// <summary>
    /// Position in space. Point minus point gives a Vector3D, and a Transform moves the point.
    /// </summary>
    public readonly struct Point3D
    {
        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3D GlobalOrigo => new Point3D(0, 0, 0);

        public double Distance(Point3D other) => (this - other).Length;

        public bool IsInWithTolerance(IEnumerable<Point3D> points, double tolerance)
        {
            var self = this;
            return points.Any(p => self.EqualsWithTolerance(p, tolerance));
        }

        /// <summary>
        /// True when the point lies within tolerance of the plane through origo with the given
        /// normal; the normal need not be a unit vector.
        /// </summary>
        public bool IsOnPlane(Point3D origo, Vector3D normal, double tolerance) =>
            Math.Abs((this - origo).DotProduct(normal.UnitVector)) <= tolerance;

        /// <summary>
        /// True when the height of the triangle over its longest side is within tolerance, or
        /// when all three points lie within tolerance of each other.
        /// </summary>
        public static bool IsCollinear(Point3D a, Point3D b, Point3D c, double tolerance)
        {
            var longest = Math.Max((b - a).Length, Math.Max((c - a).Length, (c - b).Length));
            return longest <= tolerance || (b - a).CrossProduct(c - a).Length / longest <= tolerance;
        }

        public override string ToString() => $"({X}, {Y}, {Z})";

        public static Vector3D operator -(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Point3D operator +(Point3D a, Vector3D b) => new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Point3D operator +(Vector3D b, Point3D a) => a + b;

        public static Point3D operator -(Point3D a, Vector3D b) => new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>
        /// Applies the whole transform, translation included.
        /// </summary>
        public static Point3D operator *(Point3D a, Transform t) => (Point3D)(t.Apply((Vector3D)a) + t.Offset);

        public static explicit operator Vector3D(Point3D p) => new Vector3D(p.X, p.Y, p.Z);

        public static explicit operator Point3D(Vector3D v) => new Point3D(v.X, v.Y, v.Z);
    }
}
