/*
 * Extension methods that copy Rhino geometry into the DalraVan.CsMath types one coordinate at a
 * time. Only the point conversions take a scale factor, which multiplies each coordinate (scale
 * 1000 turns 0.5 into 500). Vector, line and plane conversions apply no scale, so lines and planes
 * always keep their Rhino units.
 */
using DalraVan.CsMath;

namespace Pangolin.Adapters
{
    public static class AdapterToCS
    {
        public static Point3D ToCSPoint(this Rhino.Geometry.Point3d point3d, double scale = 1.0) =>
            new Point3D(point3d.X * scale, point3d.Y * scale, point3d.Z * scale);

        public static Point3D ToCSPoint(this Rhino.Geometry.Point3f point3d, double scale = 1.0) =>
            new Point3D(point3d.X * scale, point3d.Y * scale, point3d.Z * scale);

        /// <summary>
        /// Reads a Rhino point as a position vector from the origin, copying X, Y and Z unchanged.
        /// </summary>
        public static Vector3D ToCSVector(this Rhino.Geometry.Point3d point3d) =>
            new Vector3D(point3d.X, point3d.Y, point3d.Z);

        public static Vector3D ToCSVector(this Rhino.Geometry.Vector3d point3d) =>
            new Vector3D(point3d.X, point3d.Y, point3d.Z);

        public static Vector3D ToCSVector(this Rhino.Geometry.Vector3f point3d) =>
            new Vector3D(point3d.X, point3d.Y, point3d.Z);

        public static Line3D ToCSLine(this Rhino.Geometry.Line line) =>
            new Line3D(line.From.ToCSPoint(), line.To.ToCSPoint());

        public static Plane ToCSPlane(this Rhino.Geometry.Plane p) =>
            new Plane(p.Origin.ToCSPoint(), p.XAxis.ToCSVector(), p.YAxis.ToCSVector());
    }
}
