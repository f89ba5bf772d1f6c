using System;

namespace DalraVan.CsMath
{
    /// <summary>
    /// Free vector; a Transform applied to it rotates or scales it but never moves it.
    /// </summary>
    public readonly struct Vector3D
    {
        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// The zero vector.
        /// </summary>
        public static Vector3D globalO => new Vector3D(0, 0, 0);

        public double LengthSquared => X * X + Y * Y + Z * Z;

        public double Length => Math.Sqrt(LengthSquared);

        /// <summary>
        /// A zero vector has no direction, so its unit vector is NaN in every component.
        /// </summary>
        public Vector3D UnitVector => this / Length;

        public Vector3D CrossProduct(Vector3D other) =>
            new Vector3D(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        public double DotProduct(Vector3D other) => X * other.X + Y * other.Y + Z * other.Z;

        /// <summary>
        /// Opposite directions count as parallel too: the cross product of the unit vectors is
        /// compared against the tolerance.
        /// </summary>
        public bool IsParalell(Vector3D other, double tolerance) =>
            UnitVector.CrossProduct(other.UnitVector).Length <= tolerance;

        /// <summary>
        /// Angle in [0, 2π) to turn this vector into other, counter-clockwise about normal (right
        /// hand rule). Both vectors are first projected onto the plane normal to it. A result
        /// within tolerance below 2π is returned as 0, so parallel vectors give 0.
        /// </summary>
        public double GetAbsoluteAngleRad(Vector3D other, Vector3D normal, double tolerance = MathUtil.EPSILON)
        {
            var n = normal.UnitVector;
            var a = this - n * DotProduct(n);
            var b = other - n * other.DotProduct(n);
            var angle = Math.Atan2(a.CrossProduct(b).DotProduct(n), a.DotProduct(b));
            if (angle < 0)
                angle += Math.PI * 2.0;
            return angle > Math.PI * 2.0 - tolerance ? 0 : angle;
        }

        /// <summary>
        /// Angle between the two directions taken as lines, so it lies in [0, π/2]. For example,
        /// opposite vectors give 0 and vectors 120° apart give 60°.
        /// </summary>
        public double GetSmallerAngleRad(Vector3D other)
        {
            var angle = Math.Atan2(CrossProduct(other).Length, DotProduct(other));
            return Math.Min(angle, Math.PI - angle);
        }

        /// <summary>
        /// Spherical angles of the vector: theta is the angle of its XY projection from global X
        /// about Z, fi its elevation above the XY plane (positive for positive Z). Radians unless
        /// inDegrees is set.
        /// </summary>
        public void GetCSAngles(out double fi, out double theta, bool inDegrees = false)
        {
            theta = Math.Atan2(Y, X);
            fi = Math.Atan2(Z, Math.Sqrt(X * X + Y * Y));
            if (inDegrees)
            {
                theta = MathUtil.RadToDeg(theta);
                fi = MathUtil.RadToDeg(fi);
            }
        }

        public override string ToString() => $"({X}, {Y}, {Z})";

        public override bool Equals(object obj) => obj is Vector3D v && this == v;

        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 14);

        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3D operator *(Vector3D a, double b) => new Vector3D(a.X * b, a.Y * b, a.Z * b);

        public static Vector3D operator *(double b, Vector3D a) => a * b;

        public static Vector3D operator /(Vector3D a, double b) => new Vector3D(a.X / b, a.Y / b, a.Z / b);

        /// <summary>
        /// Only the rotation/scale part applies; the translation of the transform is ignored.
        /// </summary>
        public static Vector3D operator *(Vector3D a, Transform t) => t.Apply(a);

        /// <summary>
        /// Exact component comparison; MathUtil.EqualsWithTolerance compares with a tolerance.
        /// </summary>
        public static bool operator ==(Vector3D a, Vector3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;

        public static bool operator !=(Vector3D a, Vector3D b) => !(a == b);
    }
}
