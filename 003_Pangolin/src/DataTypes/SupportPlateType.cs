/*
 * Wraps a structural support plate as Grasshopper data, lists its editable properties as
 * reflection-backed parameters, and draws support glyphs around the plate's outline.
 * DrawViewportWires casts the plate polygon to a surface, samples each 3D boundary curve, and
 * places a support symbol at every sample point using the support's fixed coordinate system. The
 * bounding box combines the end points and midpoints of all polygon edges.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using System.Reflection;

namespace Pangolin.DataTypes
{
  public class SupportPlateType : BaseCSType<SupportPlate>, IGH_PreviewData
  {
    /// <summary>
    /// The order of this list is the order in which the four properties are exposed. Each property
    /// is looked up by its string name.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
      List<NorroRexPropertyParameter> outList = new List<NorroRexPropertyParameter>();

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportPlate).GetProperty("Name"),
          new Param_String
          {
            Name = Resources.Strings.Struct.SupportPlate.Name_Name,
            NickName = Resources.Strings.Struct.SupportPlate.Name_NickName,
            Description = Resources.Strings.Struct.SupportPlate.Name_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportPlate).GetProperty("Plate"),
          new CSPlateParam
          {
            Name = Resources.Strings.Struct.SupportPlate.PlateParam_Name,
            NickName = Resources.Strings.Struct.SupportPlate.PlateParam_NickName,
            Description = Resources.Strings.Struct.SupportPlate.PlateParam_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportPlate).GetProperty("Support"),
          new CSSupportParam
          {
            Name = Resources.Strings.Struct.SupportPlate.Support_Name,
            NickName = Resources.Strings.Struct.SupportPlate.Support_NickName,
            Description = Resources.Strings.Struct.SupportPlate.Support_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportPlate).GetProperty("LocalCoordinateSystem"),
          new EnumParam<eDirectionType>((eDirectionType)1)
          {
            Name = Resources.Strings.Struct.SupportPlate.CoordSys_Name,
            NickName = Resources.Strings.Struct.SupportPlate.CoordSys_NickName,
            Description = Resources.Strings.Struct.SupportPlate.CoordSys_Description,
            Access = GH_ParamAccess.item
          }
        )
      );
      return outList;
    }

    #region Constructors

    public SupportPlateType()
    {
      Value = null;
    }

    public SupportPlateType(SupportPlate value)
    {
      Value = value;
    }

    public SupportPlateType(SupportPlateType source)
    {
      Value = source.Value;
    }

    #endregion

    public override IGH_Goo Duplicate()
    {
      return new SupportPlateType(this);
    }

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      GH_Surface curve = null;
      // Nothing is drawn if the polygon cannot be cast to a GH_Surface.
      if (new CSPolygonType(Value.Polygon).CastTo(ref curve))
      {
        // Each boundary curve of the surface is sampled on its own, so a polygon with several
        // loops gets glyphs on every loop.
        foreach (Curve curvePoly in curve.Value.Curves3D)
        {
          Point3d[] pointst;
          // Uses the same density rule as support edges: one segment per 1000 units, clamped to
          // 2..100. For example, a boundary 8000 units long gets 8 segments, which gives 9 points.
          int pts = (int)(curvePoly.GetLength() / 1000);

          if (pts < 2)
            pts = 2;
          else if (pts > 100)
            pts = 100;

          curvePoly.DivideByCount(pts, true, out pointst);

          foreach (Point3d point in pointst)
          {
            // There are no local-direction or eccentricity adjustments, so every glyph on the
            // plate shares one orientation.
            Plane plane = new Plane(point, Value.LocalCoordinateSystem.Value.X.Vector3dToVector3d(), Value.LocalCoordinateSystem.Value.Y.Vector3dToVector3d());

            SupportType.DrawSupportWires(Value.Support, plane, args, false);

            args.Pipeline.DrawLine(new Rhino.Geometry.Line(point, plane.Origin), SupportType.DisplayColor);
          }
        }
      }
    }

    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      return;
    }

    /// <summary>
    /// Any requested type that a SupportType can be assigned to receives the wrapped Support,
    /// including when Value is null.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target)
    {
      switch (target)
      {
        case var _ when typeof(Q).IsAssignableFrom(typeof(SupportType)):
          target = (Q)(object)new SupportType(Value?.Support);
          return true;
      }

      return false;
    }

    public override string TypeName => Resources.Strings.Struct.SupportPlate.SupportPlateNick;
    public override string TypeDescription => Resources.Strings.Struct.SupportPlate.SupportPlateName;

    public BoundingBox Boundingbox
    {
      get
      {
        if (Value?.Polygon != null)
        {
          return new BoundingBox(
            Value.Polygon.Edges.SelectMany(e => {
              DalraVan.CsMath.Point3D point = default(DalraVan.CsMath.Point3D);
              e.EvaluateEdgeAtParameter(out point, 0.5);

              return new Point3d[]{
                e.StartNode.Value.Point3dToPoint3d(),
                e.EndNode.Value.Point3dToPoint3d(),
                point.Point3dToPoint3d()
              };
            })
          );
        }

        // An empty box is returned when there is no plate value or polygon.
        return new BoundingBox();
      }
    }

    public BoundingBox ClippingBox => Boundingbox;
  }
}
