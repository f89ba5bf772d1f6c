/*
 * Groups a display material and a mesh with separate wire preview data for drawing one piece of
 * geometry.
 */
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;

namespace Pangolin.DataTypes.Geometry
{
	public class PrewiableGeometry
	{
		public DisplayMaterial Material { get; set; }
		public Mesh Mesh { get; set; }

		public IGH_PreviewData Wires { get; set; }
	}
}
