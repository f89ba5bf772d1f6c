using System;

namespace DalraVan.CsMath
{
    /// <summary>
    /// Affine transform: a linear part, stored as the images of the global X, Y and Z unit
    /// vectors, followed by a translation. Points take both parts, vectors only the linear one.
    /// default(Transform) has a zero linear part and maps every point to the global origin.
    /// </summary>
    public readonly struct Transform
    {
        private readonly Vector3D _x;
        private readonly Vector3D _y;
        private readonly Vector3D _z;

        internal Vector3D Offset { get; }

        private Transform(Vector3D x, Vector3D y, Vector3D z, Vector3D offset)
        {
            _x = x;
            _y = y;
            _z = z;
            Offset = offset;
        }

        internal Vector3D Apply(Vector3D v) => _x * v.X + _y * v.Y + _z * v.Z;

        /// <summary>
        /// Rotation about an axis through the global origin, counter-clockwise when looking
        /// against the axis (right hand rule). The axis need not be a unit vector.
        /// </summary>
        public static Transform CreateRotationTransform(Vector3D axis, double angleRad)
        {
            var k = axis.UnitVector;
            var c = Math.Cos(angleRad);
            var s = Math.Sin(angleRad);
            // Rodrigues' formula applied to each unit vector.
            Vector3D Rotate(Vector3D v) => v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
            return new Transform(Rotate(new Vector3D(1, 0, 0)), Rotate(new Vector3D(0, 1, 0)), Rotate(new Vector3D(0, 0, 1)),
                Vector3D.globalO);
        }

        public static Transform Translation(double x, double y, double z) =>
            new Transform(new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1), new Vector3D(x, y, z));

        /// <summary>
        /// Moves the world frame onto the plane: (x, y, z) goes to O + x·X + y·Y + z·Z. The
        /// inverse therefore gives a world point's coordinates in the plane's frame.
        /// </summary>
        public static Transform WorldToPlane(Plane plane) => new Transform(plane.X, plane.Y, plane.Z, (Vector3D)plane.O);

        /// <summary>
        /// The rows of the inverse linear part are the pairwise cross products of its columns
        /// divided by the determinant; a singular transform gives NaN or infinite components.
        /// </summary>
        public Transform GetInverse()
        {
            var det = _x.DotProduct(_y.CrossProduct(_z));
            var r0 = _y.CrossProduct(_z) / det;
            var r1 = _z.CrossProduct(_x) / det;
            var r2 = _x.CrossProduct(_y) / det;
            var inverse = new Transform(new Vector3D(r0.X, r1.X, r2.X), new Vector3D(r0.Y, r1.Y, r2.Y),
                new Vector3D(r0.Z, r1.Z, r2.Z), Vector3D.globalO);
            return new Transform(inverse._x, inverse._y, inverse._z, -1.0 * inverse.Apply(Offset));
        }
    }
}
