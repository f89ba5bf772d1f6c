/*
 * Extension methods that convert points, vectors, lines and planes between Rhino geometry and the
 * structural library's math types by copying X, Y and Z. Overloads share a name and are chosen by
 * the receiver type. The line and plane converters are built from the point and vector converters.
 */
namespace Pangolin.Util
{
    public static class Adapter
    {
        /// <summary>
        /// Reads a vector's components as point coordinates.
        /// </summary>
        public static Rhino.Geometry.Point3d Vector3dToPoint3d(this DalraVan.CsMath.Vector3D vector3d)
        {
            return new Rhino.Geometry.Point3d(vector3d.X, vector3d.Y, vector3d.Z);
        }

        public static Rhino.Geometry.Point3d Point3dToPoint3d(this DalraVan.CsMath.Point3D point3d)
        {
            return new Rhino.Geometry.Point3d(point3d.X, point3d.Y, point3d.Z);
        }

        public static DalraVan.CsMath.Point3D Point3dToPoint3d(this Rhino.Geometry.Point3d point3d)
        {
            return new DalraVan.CsMath.Point3D(point3d.X, point3d.Y, point3d.Z);
        }

        public static DalraVan.CsMath.Vector3D Point3dToVector3d(this Rhino.Geometry.Point3d point3d)
        {
            return new DalraVan.CsMath.Vector3D(point3d.X, point3d.Y, point3d.Z);
        }

        public static DalraVan.CsMath.Vector3D Vector3dToVector3d(this Rhino.Geometry.Vector3d point3d)
        {
            return new DalraVan.CsMath.Vector3D(point3d.X, point3d.Y, point3d.Z);
        }

        public static Rhino.Geometry.Vector3d Vector3dToVector3d(this DalraVan.CsMath.Vector3D point3d)
        {
            return new Rhino.Geometry.Vector3d(point3d.X, point3d.Y, point3d.Z);
        }

        /// <summary>
        /// Each endpoint call resolves to the overload that matches the argument's type, so A and B
        /// become Rhino points.
        /// </summary>
        public static Rhino.Geometry.Line LineToLine(this DalraVan.CsMath.Line3D line)
        {
            return new Rhino.Geometry.Line(Point3dToPoint3d(line.A), Point3dToPoint3d(line.B));
        }

        public static DalraVan.CsMath.Line3D LineToLine(this Rhino.Geometry.Line line)
        {
            return new DalraVan.CsMath.Line3D(Point3dToPoint3d(line.From), Point3dToPoint3d(line.To));
        }

        /// <summary>
        /// Only the origin and the X and Y axes are passed; the normal is left to the target plane
        /// type.
        /// </summary>
        public static DalraVan.CsMath.Plane PlaneToPlane(this Rhino.Geometry.Plane p)
        {
            return new(Point3dToPoint3d(p.Origin), Vector3dToVector3d(p.XAxis), Vector3dToVector3d(p.YAxis));
        }

        /// <summary>
        /// Same mapping in reverse: O, X and Y become the Rhino origin, X direction and Y
        /// direction.
        /// </summary>
        public static Rhino.Geometry.Plane PlaneToPlane(this DalraVan.CsMath.Plane p)
        {
            return new(Point3dToPoint3d(p.O), Vector3dToVector3d(p.X), Vector3dToVector3d(p.Y));
        }
    }
}
