using Rhino.Geometry;
using System.Collections.Generic;

namespace Pangolin.Util
{
    /// <summary>
    /// Static utility class that provides mesh construction support via <see cref="AddWalls(IList{int}, IList{int}, Mesh)"/>.
    /// </summary>
    public static class MeshBuilder
    {
        /// <summary>
        /// Joins the elements of the two lists, into faces via <see cref="Mesh.Faces.AddFace(int, int, int, int)"/>.
        /// </summary>
        /// <param name="start">
        /// A list of indices for the vertish in the <see cref="Mesh.Vertices"/> list.
        /// </param>
        /// <param name="end">
        /// A list of indices for the vertish in the <see cref="Mesh.Vertices"/> list shifted by one, such that <c>end[0]</c> is <c>start[1]</c>.
        /// </param>
        /// <param name="mesh">The mesh the faces are to be added to.</param>
        public static void AddWalls(IList<int> start, IList<int> end, Mesh mesh)
        {
            // The walls form a closed ring: the last face wraps back to index 0. For a count of 4,
            // i=3 gives the face (s3, e3, e0, s0). "end" needs at least start.Count items. An
            // empty "start" adds no faces.
            for (int i = 0; i < start.Count; i++)
            {
                mesh.Faces.AddFace(start[i], end[i], end[(i + 1) % start.Count], start[(i + 1) % start.Count]);
            }
        }
    }

    /// <summary>
    /// Class to facilitate ease of use for coordinate traversal when plotting polylines. 
    /// </summary>
    public class RelativeFactory
    {
        /// <summary>
        /// Mesh is a mutable field.
        /// </summary>
        public Mesh Mesh { get; private set; }
        /// <summary>
        /// This property is to serve as a cursor of sorts.
        /// </summary>
        public Point3d LastPoint { get; set; }
        
        /// <summary>
        /// Constructor, which will seed the <see cref="LastPoint"/> to be a <see cref="Point3d.Origin"/>.
        /// </summary>
        public RelativeFactory(Mesh mesh)
        {
            Mesh = mesh;
            LastPoint = Point3d.Origin;
        }
        /// <summary>
        /// Adds a new vertice in relative coordinate representation, adding verices to <see cref="Mesh"/> as well.
        /// </summary>
        /// <param name="x">Determines translation of vertice in the first coordinate.</param>
        /// <param name="y">Determines translation of vertice in the second coordinate.</param>
        /// <param name="z">Determines translation of vertice in the third coordinate.</param>
        /// <returns>Index of vertice in <see cref="Mesh.Vertices"/></returns>
        public int AddMeshVert(double x, double y, double z)
        {
            // The offset is relative to the cursor, and the cursor moves to the new vertex. For
            // example, from (1,0,0), AddMeshVert(2,0,0) adds (3,0,0) and later offsets start from
            // there.
            Point3d point = new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + z);
            LastPoint = point;
            return Mesh.Vertices.Add(point);
        }

        /// <summary>
        /// The point is absolute, and it resets the cursor, so later relative calls start from this
        /// point.
        /// </summary>
        public int AddMeshVert(Point3d point)
        {
            LastPoint = point;
            return Mesh.Vertices.Add(point);
        }

        /// <summary>
        /// This only previews the offset point: it adds no vertex and leaves LastPoint unchanged.
        /// </summary>
        public Point3d GetRelativePointWithoutStepping(double x, double y, double z)
        {
            return new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + z);
        }

        /// <inheritdoc cref="AddMeshVert(double, double, double)"/>
        public int AddMeshVert(double x, double y)=> AddMeshVert(x, y, 0);
        /// <summary>
        /// Shifts the cursor represented by <see cref="LastPoint"/>, without adding to <see cref="Mesh.Vertices"/>.
        /// </summary>
        /// <param name="x"/>
        /// <param name="y"/>
        /// <param name="z"/>
        public void AddJump(double x, double y, double z)
        {
            // This moves the cursor without adding a vertex, so the next AddMeshVert is measured
            // from the jumped-to point.
            LastPoint = new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + z);
        }
        /// <inheritdoc cref="AddJump(double, double, double)"/>
        public void AddJump(double x, double y)
        {
            LastPoint = new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + 0);
        }
    }
}
