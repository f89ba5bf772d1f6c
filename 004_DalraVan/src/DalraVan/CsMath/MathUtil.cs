using System;

namespace DalraVan.CsMath
{
    /// <summary>
    /// Tolerances, tolerant comparisons (also usable as extension methods) and angle helpers.
    /// </summary>
    public static class MathUtil
    {
        /// <summary>
        /// Default tolerance for plain numbers and angles.
        /// </summary>
        public const double EPSILON = 1E-6;

        /// <summary>
        /// Default tolerance for coordinates, the same 0.0001 as the edge and intersection
        /// defaults.
        /// </summary>
        public const double Tolerance3D = 1E-4;

        /// <summary>
        /// Inclusive absolute difference: 1.0 and 1.5 are equal with tolerance 0.5.
        /// </summary>
        public static bool EqualsWithTolerance(this double a, double b, double tolerance = EPSILON) => Math.Abs(a - b) <= tolerance;

        /// <summary>
        /// Compared per coordinate, like BoundingBox.Contains.
        /// </summary>
        public static bool EqualsWithTolerance(this Point3D a, Point3D b, double tolerance = Tolerance3D) =>
            a.X.EqualsWithTolerance(b.X, tolerance) && a.Y.EqualsWithTolerance(b.Y, tolerance) && a.Z.EqualsWithTolerance(b.Z, tolerance);

        public static bool EqualsWithTolerance(this Vector3D a, Vector3D b, double tolerance = Tolerance3D) =>
            a.X.EqualsWithTolerance(b.X, tolerance) && a.Y.EqualsWithTolerance(b.Y, tolerance) && a.Z.EqualsWithTolerance(b.Z, tolerance);

        /// <summary>
        /// Origin and axes must all agree within the tolerance.
        /// </summary>
        public static bool EqualsWithTolerance(this Plane a, Plane b, double tolerance = Tolerance3D) =>
            a.O.EqualsWithTolerance(b.O, tolerance) && PlaneOrientationEqualsWithTolerance(a, b, tolerance);

        /// <summary>
        /// Compares the axes only, wherever the origins are. Z follows from X and Y.
        /// </summary>
        public static bool PlaneOrientationEqualsWithTolerance(Plane a, Plane b, double tolerance) =>
            a.X.EqualsWithTolerance(b.X, tolerance) && a.Y.EqualsWithTolerance(b.Y, tolerance);

        /// <summary>
        /// The tolerance is in percent of the larger magnitude: 100 and 101 are equal with 1.
        /// </summary>
        public static bool EqualsWithPercentageTolerance(double a, double b, double tolerance) =>
            Math.Abs(a - b) <= Math.Max(Math.Abs(a), Math.Abs(b)) * tolerance / 100.0;

        public static double DegToRad(double deg) => deg * Math.PI / 180.0;

        public static double RadToDeg(double rad) => rad * 180.0 / Math.PI;

        /// <summary>
        /// Brings the angle into [0, 2π): -π/2 gives 3π/2 and 2π gives 0.
        /// </summary>
        public static double NormaliseAngleRad(double rad)
        {
            var r = rad % (Math.PI * 2.0);
            return r < 0 ? r + Math.PI * 2.0 : r;
        }

        /// <summary>
        /// Like NormaliseAngleRad, but a non-zero whole turn gives 2π instead of 0, so a full
        /// circle keeps its size. 0 stays 0.
        /// </summary>
        public static double NormaliseAngleRadInclusive(double rad)
        {
            var r = NormaliseAngleRad(rad);
            return r == 0 && rad != 0 ? Math.PI * 2.0 : r;
        }
    }
}
