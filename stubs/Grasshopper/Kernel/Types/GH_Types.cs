// Stands in for Grasshopper.dll (Grasshopper.Kernel.Types): the built-in goo types for text, numbers and geometry.
using System.Drawing;
using System.Globalization;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
	public class GH_String : GH_Goo<string>
	{
		public GH_String() : base(string.Empty) { }
		public GH_String(string text) : base(text) { }
		public override bool IsValid => m_value != null;
		public override string TypeName => "Text";
		public override string TypeDescription => "A line of text";
		public override IGH_Goo Duplicate() => new GH_String(Value);
		public override string ToString() => Value ?? "";
		public override bool Write(GH_IWriter writer) { writer.SetString("string", Value); return true; }
		public override bool Read(GH_IReader reader) => reader.TryGetString("string", ref m_value);
	}

	public class GH_Number : GH_Goo<double>
	{
		public GH_Number() { }
		public GH_Number(double number) : base(number) { }
		public override bool IsValid => !double.IsNaN(Value);
		public override string TypeName => "Number";
		public override string TypeDescription => "A double precision floating point number";
		public override IGH_Goo Duplicate() => new GH_Number(Value);
		public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
		public override bool Write(GH_IWriter writer) { writer.SetDouble("number", Value); return true; }
		public override bool Read(GH_IReader reader) => reader.TryGetDouble("number", ref m_value);
	}

	public class GH_Integer : GH_Goo<int>
	{
		public GH_Integer() { }
		public GH_Integer(int number) : base(number) { }
		public override bool IsValid => true;
		public override string TypeName => "Integer";
		public override string TypeDescription => "A 32-bit signed integer";
		public override IGH_Goo Duplicate() => new GH_Integer(Value);
		public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
		public override bool Write(GH_IWriter writer) { writer.SetInt32("number", Value); return true; }
		public override bool Read(GH_IReader reader) => reader.TryGetInt32("number", ref m_value);
	}

	public class GH_Boolean : GH_Goo<bool>
	{
		public GH_Boolean() { }
		public GH_Boolean(bool bool_value) : base(bool_value) { }
		public override bool IsValid => true;
		public override string TypeName => "Boolean";
		public override string TypeDescription => "A boolean (true or false)";
		public override IGH_Goo Duplicate() => new GH_Boolean(Value);
		public override string ToString() => Value ? "True" : "False";
		public override bool Write(GH_IWriter writer) { writer.SetBoolean("boolean", Value); return true; }
		public override bool Read(GH_IReader reader) => reader.TryGetBoolean("boolean", ref m_value);
	}

	public class GH_Guid : GH_Goo<Guid>
	{
		public GH_Guid() { }
		public GH_Guid(Guid id) : base(id) { }
		public override bool IsValid => true;
		public override string TypeName => "Guid";
		public override string TypeDescription => "A globally unique identifier";
		public override IGH_Goo Duplicate() => new GH_Guid(Value);
		public override string ToString() => Value.ToString();
		public override bool Write(GH_IWriter writer) { writer.SetGuid("guid", Value); return true; }
		public override bool Read(GH_IReader reader) => reader.TryGetGuid("guid", ref m_value);
	}

	public class GH_Colour : GH_Goo<Color>
	{
		public GH_Colour() { }
		public GH_Colour(Color colour) : base(colour) { }
		public override bool IsValid => true;
		public override string TypeName => "Colour";
		public override string TypeDescription => "An ARGB colour";
		public override IGH_Goo Duplicate() => new GH_Colour(Value);
		public override string ToString() => $"{Value.R},{Value.G},{Value.B}";
		public override bool Write(GH_IWriter writer) { writer.SetInt32("argb", Value.ToArgb()); return true; }
		public override bool Read(GH_IReader reader)
		{
			int argb = 0;
			if (!reader.TryGetInt32("argb", ref argb)) return false;
			Value = Color.FromArgb(argb);
			return true;
		}
	}

	/// <summary>Wraps any object that has no goo type of its own.</summary>
	public class GH_ObjectWrapper : GH_Goo<object>
	{
		public GH_ObjectWrapper() { }
		public GH_ObjectWrapper(object data) : base(data) { }
		public override bool IsValid => Value != null;
		public override string TypeName => Value?.GetType().Name ?? "Null";
		public override string TypeDescription => "A wrapped object";
		public override IGH_Goo Duplicate() => new GH_ObjectWrapper(Value);
		public override string ToString() => Value?.ToString() ?? "<null>";
		public override bool CastFrom(object source)
		{
			Value = source is IGH_Goo goo ? goo.ScriptVariable() : source;
			return true;
		}
	}

	/// <summary>
	/// None of the geometric goo types here override Write or Read, so the base versions save and
	/// restore nothing. A persistent point, vector, plane, line, arc, curve, surface, brep or mesh
	/// therefore comes back as its type's default value, whereas Grasshopper's geometric goo types
	/// save their geometry. They also lack the Transform, Morph and DuplicateGeometry members that
	/// Grasshopper's geometric goo provides.
	/// </summary>
	public class GH_Point : GH_GeometricGoo<Point3d>
	{
		public GH_Point() { }
		public GH_Point(Point3d point) : base(point) { }
		public override bool IsValid => Value.IsValid;
		public override string TypeName => "Point";
		public override string TypeDescription => "A 3D point";
		public override IGH_Goo Duplicate() => new GH_Point(Value);
		public override string ToString() => Value.ToString();
		public override BoundingBox Boundingbox => new BoundingBox(Value, Value);
	}

	public class GH_Vector : GH_GeometricGoo<Vector3d>
	{
		public GH_Vector() { }
		public GH_Vector(Vector3d vector) : base(vector) { }
		public override bool IsValid => Value.IsValid;
		public override string TypeName => "Vector";
		public override string TypeDescription => "A 3D vector";
		public override IGH_Goo Duplicate() => new GH_Vector(Value);
		public override string ToString() => Value.ToString();
		public override BoundingBox Boundingbox => new BoundingBox(Point3d.Origin, Point3d.Origin + Value);
	}

	public class GH_Plane : GH_GeometricGoo<Plane>
	{
		public GH_Plane() : base(Plane.WorldXY) { }
		public GH_Plane(Plane plane) : base(plane) { }
		public override bool IsValid => Value.IsValid;
		public override string TypeName => "Plane";
		public override string TypeDescription => "A 3D plane";
		public override IGH_Goo Duplicate() => new GH_Plane(Value);
		public override string ToString() => Value.ToString();
		public override BoundingBox Boundingbox => new BoundingBox(Value.Origin, Value.Origin);
	}

	public class GH_Line : GH_GeometricGoo<Line>
	{
		public GH_Line() { }
		public GH_Line(Line line) : base(line) { }
		public override bool IsValid => Value.IsValid;
		public override string TypeName => "Line";
		public override string TypeDescription => "A straight line segment";
		public override IGH_Goo Duplicate() => new GH_Line(Value);
		public override string ToString() => $"Line (L:{Value.Length.ToString(CultureInfo.InvariantCulture)})";
		public override BoundingBox Boundingbox => Value.BoundingBox;
	}

	public class GH_Arc : GH_GeometricGoo<Arc>
	{
		public GH_Arc() : base(Arc.Unset) { }
		public GH_Arc(Arc arc) : base(arc) { }
		public override bool IsValid => Value.IsValid;
		public override string TypeName => "Arc";
		public override string TypeDescription => "A circular arc";
		public override IGH_Goo Duplicate() => new GH_Arc(Value);
		public override string ToString() => $"Arc (R:{Value.Radius.ToString(CultureInfo.InvariantCulture)})";
		public override BoundingBox Boundingbox => Value.BoundingBox();
	}

	public class GH_Curve : GH_GeometricGoo<Curve>
	{
		public GH_Curve() { }
		public GH_Curve(Curve curve) : base(curve) { }
		public override bool IsValid => Value != null && Value.IsValid;
		public override string TypeName => "Curve";
		public override string TypeDescription => "A curve";
		public override IGH_Goo Duplicate() => new GH_Curve(Value?.DuplicateCurve());
		public override string ToString() => Value == null ? "Null Curve" : Value.GetType().Name;
		public override BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
	}

	/// <summary>A single-face brep.</summary>
	public class GH_Surface : GH_GeometricGoo<Brep>
	{
		public GH_Surface() { }
		public GH_Surface(Brep brep) : base(brep) { }
		public GH_Surface(Surface surface) : base(surface?.ToBrep()) { }
		public BrepFace Face => Value?.Faces[0];
		public override bool IsValid => Value != null && Value.IsValid && Value.Faces.Count == 1;
		public override string TypeName => "Surface";
		public override string TypeDescription => "A trimmed or untrimmed surface";
		public override IGH_Goo Duplicate() => new GH_Surface(Value?.DuplicateBrep());
		public override string ToString() => Value == null ? "Null Surface" : "Surface";
		public override BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
		public override bool CastFrom(object source)
		{
			if (!GH_Convert.TryConvert(source, typeof(Brep), out var brep) || ((Brep)brep).Faces.Count != 1) return false;
			Value = (Brep)brep;
			return true;
		}
	}

	public class GH_Brep : GH_GeometricGoo<Brep>
	{
		public GH_Brep() { }
		public GH_Brep(Brep brep) : base(brep) { }
		public override bool IsValid => Value != null && Value.IsValid;
		public override string TypeName => "Brep";
		public override string TypeDescription => "A boundary representation";
		public override IGH_Goo Duplicate() => new GH_Brep(Value?.DuplicateBrep());
		public override string ToString() => Value == null ? "Null Brep" : "Brep";
		public override BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
	}

	public class GH_Mesh : GH_GeometricGoo<Mesh>
	{
		public GH_Mesh() { }
		public GH_Mesh(Mesh mesh) : base(mesh) { }
		public override bool IsValid => Value != null && Value.IsValid;
		public override string TypeName => "Mesh";
		public override string TypeDescription => "A polygon mesh";
		public override IGH_Goo Duplicate() => new GH_Mesh(Value?.DuplicateMesh());
		public override string ToString() => Value == null ? "Null Mesh" : $"Mesh (V:{Value.Vertices.Count} F:{Value.Faces.Count})";
		public override BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
	}
}
