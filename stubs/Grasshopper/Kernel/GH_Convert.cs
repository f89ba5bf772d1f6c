// Stands in for Grasshopper.dll (Grasshopper.Kernel.GH_Convert): conversions between raw values, goo and drawing types.
using System.Drawing;
using System.Globalization;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
	public static class GH_Convert
	{
		public static Rectangle ToRectangle(RectangleF rec) =>
			Rectangle.FromLTRB((int)Math.Round(rec.Left), (int)Math.Round(rec.Top), (int)Math.Round(rec.Right), (int)Math.Round(rec.Bottom));

		/// <summary>Wraps a raw value in the goo type that carries it (goo stays as it is; other objects are wrapped).</summary>
		public static IGH_Goo ToGoo(object data) => data switch
		{
			null => null,
			IGH_Goo goo => goo,
			string s => new GH_String(s),
			double or float or decimal => new GH_Number(Convert.ToDouble(data, CultureInfo.InvariantCulture)),
			int or short or long => new GH_Integer(Convert.ToInt32(data, CultureInfo.InvariantCulture)),
			bool b => new GH_Boolean(b),
			Guid id => new GH_Guid(id),
			Color c => new GH_Colour(c),
			Point3d p => new GH_Point(p),
			Vector3d v => new GH_Vector(v),
			Plane pl => new GH_Plane(pl),
			Line l => new GH_Line(l),
			Arc a => new GH_Arc(a),
			Curve crv => new GH_Curve(crv),
			Brep brep => brep.Faces.Count == 1 ? new GH_Surface(brep) : new GH_Brep(brep),
			Surface srf => new GH_Surface(srf),
			Mesh mesh => new GH_Mesh(mesh),
			_ => new GH_ObjectWrapper(data),
		};

		public static IGH_GeometricGoo ToGeometricGoo(object data) => ToGoo(data) as IGH_GeometricGoo;

		/// <summary>Converts a raw value or the value inside goo to the given type; false when there is no conversion.</summary>
		public static bool TryConvert(object data, Type type, out object result)
		{
			result = null;
			if (data is IGH_Goo goo) data = goo.ScriptVariable();
			if (data == null) return false;
			if (type.IsInstanceOfType(data))
			{
				result = data;
				return true;
			}
			var inv = CultureInfo.InvariantCulture;
			try
			{
				if (type == typeof(string)) result = data is IFormattable f ? f.ToString(null, inv) : data.ToString();
				else if (type == typeof(double)) result = data is string s ? double.Parse(s, inv) : data is IConvertible ? Convert.ToDouble(data, inv) : null;
				else if (type == typeof(int)) result = data is string s ? int.Parse(s, inv) : data is IConvertible ? Convert.ToInt32(data, inv) : null;
				else if (type == typeof(bool)) result = data is string s ? ParseBoolean(s) : data is IConvertible ? Convert.ToBoolean(data, inv) : null;
				else if (type == typeof(Guid)) result = data is string s ? Guid.Parse(s) : null;
				else if (type == typeof(Point3d)) result = data switch { Point3f p => new Point3d(p), Rhino.Geometry.Point p => p.Location, _ => null };
				else if (type == typeof(Line)) result = data is Curve c && c.IsLinear() ? (object)new Line(c.PointAtStart, c.PointAtEnd) : null;
				else if (type == typeof(Arc)) result = data is Curve c && c.TryGetArc(out var arc) ? (object)arc : null;
				else if (typeof(Curve).IsAssignableFrom(type))
				{
					Curve curve = data switch
					{
						Line l => new LineCurve(l),
						Arc a => new ArcCurve(a),
						Circle c => new ArcCurve(c),
						Polyline pl => new PolylineCurve(pl),
						_ => null,
					};
					result = type.IsInstanceOfType(curve) ? curve : null;
				}
				else if (type == typeof(Brep)) result = data switch { BrepFace f => f.DuplicateFace(false), Surface s => s.ToBrep(), _ => null };
			}
			catch (FormatException)
			{
				result = null;
			}
			catch (InvalidCastException)
			{
				result = null;
			}
			return result != null;
		}

		private static object ParseBoolean(string text) => text.Trim().ToLowerInvariant() switch
		{
			"true" or "yes" or "1" => true,
			"false" or "no" or "0" => false,
			_ => null,
		};
	}
}
