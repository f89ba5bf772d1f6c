namespace DalraVan.CsMath
{
    /// <summary>
    /// Rotation matrix; X, Y and Z are its columns, the images of the global unit vectors.
    /// </summary>
    public readonly struct Matrix4x4
    {
        public Vector3D X { get; }

        public Vector3D Y { get; }

        private readonly Vector3D _z;

        private Matrix4x4(Vector3D x, Vector3D y, Vector3D z)
        {
            X = x;
            Y = y;
            _z = z;
        }

        private static Matrix4x4 Rotation(Vector3D axis, double rad)
        {
            var t = Transform.CreateRotationTransform(axis, rad);
            return new Matrix4x4(new Vector3D(1, 0, 0) * t, new Vector3D(0, 1, 0) * t, new Vector3D(0, 0, 1) * t);
        }

        /// <summary>
        /// Right hand rotation about global Z.
        /// </summary>
        public static Matrix4x4 ZrotateRad(double rad) => Rotation(new Vector3D(0, 0, 1), rad);

        /// <summary>
        /// Right hand rotation about global Y: a positive angle turns X towards -Z.
        /// </summary>
        public static Matrix4x4 YrotateRad(double rad) => Rotation(new Vector3D(0, 1, 0), rad);

        /// <summary>
        /// The product a·b: b is applied first, then a. Read the other way round, this is a
        /// rotation by a followed by b about the axes a has already turned.
        /// </summary>
        public static Matrix4x4 Concat(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(a.Apply(b.X), a.Apply(b.Y), a.Apply(b._z));

        private Vector3D Apply(Vector3D v) => X * v.X + Y * v.Y + _z * v.Z;
    }
}
