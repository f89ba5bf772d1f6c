/*
 * Extension methods that turn DalraVan.CsMath points, vectors, lines, planes and colours into
 * their Rhino and System.Drawing counterparts. Only the Point3D conversion takes a scale factor.
 * Lines and planes are built from the unscaled conversions, so they keep their coordinates as they
 * are.
 */
using DalraVan.CsMath;

namespace Pangolin.Adapters
{
    public static class AdapterToRH
    {
        /// <summary>
        /// Treats the vector as a position, so its components become the point's coordinates.
        /// </summary>
        public static Rhino.Geometry.Point3d ToRhinoPoint(this Vector3D vector3d) =>
        new Rhino.Geometry.Point3d(vector3d.X, vector3d.Y, vector3d.Z);

        public static Rhino.Geometry.Point3d ToRhinoPoint(this Point3D point3d, double scale = 1.0) =>
            new Rhino.Geometry.Point3d(point3d.X * scale, point3d.Y * scale, point3d.Z * scale);

        public static Rhino.Geometry.Vector3d ToRhinoVector(this Vector3D point3d) =>
            new Rhino.Geometry.Vector3d(point3d.X, point3d.Y, point3d.Z);

        public static Rhino.Geometry.Line ToRhinoLine(this Line3D line) =>
            new Rhino.Geometry.Line(line.A.ToRhinoPoint(), line.B.ToRhinoPoint());

        public static Rhino.Geometry.Plane ToRhinoPlane(this Plane p) =>
            new Rhino.Geometry.Plane(p.O.ToRhinoPoint(), p.X.ToRhinoVector(), p.Y.ToRhinoVector());

        /// <summary>
        /// FromArgb takes alpha first, then red, green and blue, so the channel order here must
        /// stay as written.
        /// </summary>
        public static System.Drawing.Color ToRhinoColor(this Color color) =>
            System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);  
    }
}
