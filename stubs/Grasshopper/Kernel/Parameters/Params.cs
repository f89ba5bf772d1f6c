// Stands in for Grasshopper.dll (Grasshopper.Kernel.Parameters): the built-in parameters, each a persistent parameter
// of one goo type.
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
	public class Param_String : GH_PersistentParam<GH_String>
	{
		public Param_String() : base("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive") { }
		/// <summary>
		/// These ComponentGuid values are fixed by this stub and differ from the ids Grasshopper
		/// gives its built-in parameters. A file or lookup that names a real built-in parameter by
		/// its id will not match any of these classes.
		/// </summary>
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e01");
	}

	public class Param_Number : GH_PersistentParam<GH_Number>
	{
		public Param_Number() : base("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e02");
		/// <summary>Whether an angle input is given in degrees (the user's choice; the values are not changed).</summary>
		public bool UseDegrees { get; set; }
	}

	public class Param_Integer : GH_PersistentParam<GH_Integer>
	{
		public Param_Integer() : base("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e03");
	}

	public class Param_Boolean : GH_PersistentParam<GH_Boolean>
	{
		public Param_Boolean() : base("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e04");
	}

	public class Param_Colour : GH_PersistentParam<GH_Colour>
	{
		public Param_Colour() : base("Colour", "Col", "Contains a collection of colours", "Params", "Primitive") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e05");
	}

	public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
	{
		public Param_GenericObject() : base("Generic Data", "Data", "Contains a collection of generic data", "Params", "Primitive") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e06");
	}

	public class Param_Point : GH_PersistentParam<GH_Point>
	{
		public Param_Point() : base("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e07");
	}

	public class Param_Vector : GH_PersistentParam<GH_Vector>
	{
		public Param_Vector() : base("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e08");
	}

	public class Param_Plane : GH_PersistentParam<GH_Plane>
	{
		public Param_Plane() : base("Plane", "Pln", "Contains a collection of three-dimensional planes", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e09");
	}

	public class Param_Line : GH_PersistentParam<GH_Line>
	{
		public Param_Line() : base("Line", "Ln", "Contains a collection of line segments", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e0a");
	}

	public class Param_Arc : GH_PersistentParam<GH_Arc>
	{
		public Param_Arc() : base("Arc", "Arc", "Contains a collection of circular arcs", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e0b");
	}

	public class Param_Curve : GH_PersistentParam<GH_Curve>
	{
		public Param_Curve() : base("Curve", "Crv", "Contains a collection of generic curves", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e0c");
	}

	public class Param_Surface : GH_PersistentParam<GH_Surface>
	{
		public Param_Surface() : base("Surface", "Srf", "Contains a collection of generic surfaces", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e0d");
	}

	public class Param_Mesh : GH_PersistentParam<GH_Mesh>
	{
		public Param_Mesh() : base("Mesh", "Mesh", "Contains a collection of polygon meshes", "Params", "Geometry") { }
		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e0f");
	}
}

namespace Grasshopper.Kernel.Parameters.Hints
{
	/// <summary>Placeholder: plug-in files import this namespace without using a name from it.</summary>
	internal static class NamespaceMarker { }
}

namespace Grasshopper.Kernel.Types.Transforms
{
	/// <summary>Placeholder: plug-in files import this namespace without using a name from it.</summary>
	internal static class NamespaceMarker { }
}

namespace Grasshopper.GUI.HTML
{
	/// <summary>Placeholder: plug-in files import this namespace without using a name from it.</summary>
	internal static class NamespaceMarker { }
}
