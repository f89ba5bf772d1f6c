/*
 * Wraps a structural support edge as Grasshopper data, exposes its settable properties as a list
 * of reflection-backed parameters, and draws support glyphs along the edge in the viewport.
 * DrawViewportWires turns the edge into a Rhino curve, samples points along it, builds a plane at
 * each point, moves that plane by the section corner and eccentricity offsets when the edge sits
 * on a beam, and then draws the support symbol there. The bounding box built from the edge's end
 * points and midpoint serves as both preview and clipping extent.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.ModelObjects.Structural;
using System.Reflection;

namespace Pangolin.DataTypes
{
  public class SupportEdgeType : BaseCSType<SupportEdge>, IGH_PreviewData
  {
    /// <summary>
    /// Each entry pairs a SupportEdge property, found by its string name through reflection, with
    /// the Grasshopper parameter that edits it. If a property is renamed, GetProperty returns null
    /// for that entry. A new list is built on every call.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
      List<NorroRexPropertyParameter> outList = new List<NorroRexPropertyParameter>();

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("Name"),
          new Param_String
          {
            Name = Resources.Strings.Struct.Edge.Name_Name,
            NickName = Resources.Strings.Struct.Edge.Name_NickName,
            Description = Resources.Strings.Struct.Edge.Name_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("StructuralObject"),
          new CSStructuralObjectParam
          {
            Name = Resources.Strings.Struct.Edge.StructObj_Name,
            NickName = Resources.Strings.Struct.Edge.StructObj_NickName,
            Description = Resources.Strings.Struct.Edge.StructObj_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("Support"),
          new CSSupportParam
          {
            Name = Resources.Strings.Struct.Edge.SupportModel_Name,
            NickName = Resources.Strings.Struct.Edge.SupportModel_NickName,
            Description = Resources.Strings.Struct.Edge.SupportModel_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("CoordinateSystem"),
          new EnumParam<eDirectionType>((eDirectionType)1)
          {
            Name = Resources.Strings.Struct.Edge.CoordSys_Name,
            NickName = Resources.Strings.Struct.Edge.CoordSys_NickName,
            Description = Resources.Strings.Struct.Edge.CoordSys_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("EccType"),
          new EnumParam<eEccType>((eEccType)1)
          {
            Name = Resources.Strings.Struct.Edge.EccentricityType_Name,
            NickName = Resources.Strings.Struct.Edge.EccentricityType_NickName,
            Description = Resources.Strings.Struct.Edge.EccentricityType_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("EccY"),
          new Param_Number
          {
            Name = Resources.Strings.Struct.Edge.EccentricityY_Name,
            NickName = Resources.Strings.Struct.Edge.EccentricityY_NickName,
            Description = Resources.Strings.Struct.Edge.EccentricityY_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("EccZ"),
          new Param_Number
          {
            Name = Resources.Strings.Struct.Edge.EccentricityZ_Name,
            NickName = Resources.Strings.Struct.Edge.EccentricityZ_NickName,
            Description = Resources.Strings.Struct.Edge.EccentricityZ_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      outList.Add(
        new NorroRexPropertyParameter(
          typeof(SupportEdge).GetProperty("Edge"),
          new CSEdgeParam
          {
            Name = Resources.Strings.Struct.Edge.SupportEdge_Name,
            NickName = Resources.Strings.Struct.Edge.SupportEdge_NickName,
            Description = Resources.Strings.Struct.Edge.SupportEdge_Description,
            Access = GH_ParamAccess.item
          }
        )
      );

      return outList;
    }
    #region Constructors

    public SupportEdgeType()
    {
      Value = null;
    }

    public SupportEdgeType(SupportEdge value)
    {
      Value = value;
    }

    /// <summary>
    /// Copies the wrapped reference only; Duplicate relies on this constructor.
    /// </summary>
    public SupportEdgeType(SupportEdgeType source)
    {
      Value = source.Value;
    }

    #endregion

    public override IGH_Goo Duplicate()
    {
      return new SupportEdgeType(this);
    }

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      GH_Curve curve = null;
      // Casts the edge through CSEdgeType to a GH_Curve. Nothing is drawn when that cast fails.
      if (new CSEdgeType(Value.Edge).CastTo(ref curve))
      {
        Point3d[] pointst;
        Curve curvet = curve.Value;

        // Takes one sample segment per 1000 model units of length, clamped to 2..100. For example,
        // a length of 25000 gives 25 and a length of 500 gives 0, which is raised to 2; a length
        // of 250000 is capped at 100.
        int pts = (int)(curvet.GetLength() / 1000);

        if (pts < 2)
          pts = 2;
        else if (pts > 100)
          pts = 100;

        // With the ends included, N segments produce N+1 points, so there are between 3 and 101
        // glyphs per edge.
        curvet.DivideByCount(pts, true, out pointst);

        foreach (Point3d point in pointst)
        {
          // The default plane at each point takes its axes from the support's own coordinate
          // system and is the same at every point.
          Plane plane = new Plane(point, Value.LocalCoordinateSystem.Value.X.Vector3dToVector3d(), Value.LocalCoordinateSystem.Value.Y.Vector3dToVector3d());

          if (Value.DirectionType == eDirectionType.Local)
          {
            DalraVan.CsMath.Plane ccp = default(DalraVan.CsMath.Plane);
            // In local mode this default is replaced by the edge's cross-section plane at the
            // sample point, which follows the edge's direction.
            if(Value.Edge.GetCrossSectionPlaneAtPoint(out ccp, point.Point3dToPoint3d()))
            {
              plane = new Plane(point, ccp.X.Vector3dToVector3d(), ccp.Y.Vector3dToVector3d());
            }
            else
            {
              // An exception thrown here stops the whole draw call, so the remaining points are
              // not drawn.
              throw new System.ArithmeticException("Could not calculate cross section plane at given point of edge.");
            }
          }

          // Offsets and rotation apply only when the owning object is a Beam; any other structural
          // object keeps the unshifted plane.
          if (Value.StructuralObject is Beam beam)
          {
            BeamType bt = new BeamType(beam);

            if (
              bt.GetRotatedSectionPlaneAtPoint(out Plane csPlane, point)
            )
            {
              SectionType sectionType = new SectionType(beam.Section);

              // Starts from the offset of the chosen section corner, then adds the support's own
              // eccentricity and the beam's. For example, a corner offset of 0.1 with EccY 0.05
              // and beam Eccentricity_Y 0.02 gives a local Y shift of 0.17.
              sectionType.TranslationBySectionCorner(Value.EccType, out double localYTrans, out double localZTrans);

              localYTrans += (Value.EccY + beam.Eccentricity_Y);
              localZTrans += (Value.EccZ + beam.Eccentricity_Z);

              // The local Y shift moves along the rotated section plane's X axis, and the local Z
              // shift moves along its Y axis.
              plane.Translate(csPlane.XAxis * localYTrans);
              plane.Translate(csPlane.YAxis * localZTrans);
            }

            // In local mode the plane is turned by the beam's direction angle about its own X axis
            // through the shifted origin, so the glyph follows the beam's rotation.
            if (Value.DirectionType == eDirectionType.Local)
            {
              plane.Transform(
                Transform.Rotation(
                  beam.Direction_Rad,
                  plane.XAxis,
                  plane.Origin
                )
              );
            }
          }

          SupportType.DrawSupportWires(Value.Support, plane, args, false);

          // The connector line runs from the point on the edge to the shifted plane origin. It
          // shows the eccentricity and has zero length when there is no offset.
          args.Pipeline.DrawLine(new Line(point, plane.Origin), SupportType.DisplayColor);
        }
      }
    }

    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      return;
    }

    /// <summary>
    /// Any requested type that a SupportType can be assigned to receives the inner Support. A null
    /// Value still succeeds and yields a SupportType wrapping null.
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

    public override string TypeName => Resources.Strings.Struct.Edge.SupportEdgeNick;
    public override string TypeDescription => Resources.Strings.Struct.Edge.SupportEdgeName;

    public BoundingBox Boundingbox
    {
      get
      {
        if (Value?.Edge != null)
        {
          DalraVan.CsMath.Point3D point = default(DalraVan.CsMath.Point3D);
          // The midpoint at parameter 0.5 is added to the two nodes so that a curved edge's bulge
          // is partly inside the box.
          Value.Edge.EvaluateEdgeAtParameter(out point, 0.5);

          return new BoundingBox(
            new Point3d[]{
              Value.Edge.StartNode.Value.Point3dToPoint3d(),
              Value.Edge.EndNode.Value.Point3dToPoint3d(),
              point.Point3dToPoint3d()
            }
          );
        }

        // Returns an empty box when there is no value or no edge.
        return new BoundingBox();
      }
    }

    /// <summary>
    /// Clipping uses the same three-point box as the preview.
    /// </summary>
    public BoundingBox ClippingBox => Boundingbox;
  }
}
