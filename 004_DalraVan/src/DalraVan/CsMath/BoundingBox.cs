/*
 * Axis-aligned 3D box kept as a Min/Max pair sorted per axis, with an inverted pair standing for
 * an empty box. The + operators grow a box by another box or by a point and treat an empty operand
 * as absent. The containment and overlap tests widen every bound by a tolerance.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalraVan.CsMath
{
    public readonly struct BoundingBox
    {
        private readonly Point3D _min;


        public Point3D Min => _min;


        public Point3D Max { get; }


        public Point3D Center => new Point3D((Min.X + Max.X) / 2.0, (Min.Y + Max.Y) / 2.0, (Min.Z + Max.Z) / 2.0);


        public BoundingBox(Point3D min, Point3D max)
        {
            // Each axis is sorted on its own, so min (3,0,5) and max (1,2,4) give Min (1,0,4) and
            // Max (3,2,5).
            this._min = new Point3D(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            this.Max = new Point3D(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
        }


        /// <summary>
        /// This bypasses the sorting done by the public constructor, which would otherwise turn the
        /// inverted pair below into an ordinary box.
        /// </summary>
        private BoundingBox(Point3D notUsedOnlyForOverloadResolution)
        {
            this._min = new Point3D();
            this.Max = new Point3D(-1, -1, -1);
        }


        public static BoundingBox Unset => new BoundingBox(new Point3D());


        /// <summary>
        /// False when Max lies below Min on any axis, as in the box that Unset returns.
        /// </summary>
        public bool Set => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;


        public static BoundingBox operator +(BoundingBox a, BoundingBox b)
        {
            if (a.Set && b.Set)
                return new BoundingBox(
                    new Point3D(Math.Min(a.Min.X, b.Min.X), Math.Min(a.Min.Y, b.Min.Y), Math.Min(a.Min.Z, b.Min.Z)),
                    new Point3D(Math.Max(a.Max.X, b.Max.X), Math.Max(a.Max.Y, b.Max.Y), Math.Max(a.Max.Z, b.Max.Z)));
            // When only one side is set, that side is the union; when neither is set, a is
            // returned unchanged.
            return a.Set ? a : b.Set ? b : a;
        }


        public static BoundingBox operator +(BoundingBox a, Point3D b)
        {
            if (a.Set)
                return new BoundingBox(
                    new Point3D(Math.Min(a.Min.X, b.X), Math.Min(a.Min.Y, b.Y), Math.Min(a.Min.Z, b.Z)),
                    new Point3D(Math.Max(a.Max.X, b.X), Math.Max(a.Max.Y, b.Y), Math.Max(a.Max.Z, b.Z)));
            // Adding a point to an empty box gives a zero-size box at that point.
            return new BoundingBox(b, b);
        }


        public bool Contains(Point3D point, double tolerance = 1E-4)
        {
            var x = point.X >= Min.X && point.X <= Max.X || MathUtil.EqualsWithTolerance(point.X, Max.X, tolerance) ||
                    MathUtil.EqualsWithTolerance(point.X, Min.X, tolerance);
            var y = point.Y >= Min.Y && point.Y <= Max.Y || MathUtil.EqualsWithTolerance(point.Y, Max.Y, tolerance) ||
                    MathUtil.EqualsWithTolerance(point.Y, Min.Y, tolerance);
            var z = point.Z >= Min.Z && point.Z <= Max.Z || MathUtil.EqualsWithTolerance(point.Z, Max.Z, tolerance) ||
                    MathUtil.EqualsWithTolerance(point.Z, Min.Z, tolerance);
            return x && y && z;
        }


        public bool Contains(BoundingBox other, double tolerance = 1E-4)
        {
            // For an axis-aligned box, having both opposite corners inside means the whole box is
            // inside.
            return Contains(other.Max, tolerance) && Contains(other.Min, tolerance);
        }


        public bool HasCommonVolume(BoundingBox other, double tolerance = 1E-4)
        {
            // Per-axis overlap test with both limits widened, so touching boxes count: a Max.X of
            // 1 and an other.Min.X of 1.00005 pass, because 1.00005 <= 1 + 1E-4.
            return other.Min.X <= Max.X + tolerance && Min.X <= other.Max.X + tolerance &&
                   other.Min.Y <= Max.Y + tolerance && Min.Y <= other.Max.Y + tolerance &&
                   other.Min.Z <= Max.Z + tolerance && Min.Z <= other.Max.Z + tolerance;
        }
    }
}
