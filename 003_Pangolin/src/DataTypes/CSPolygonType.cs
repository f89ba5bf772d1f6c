/*
 * Wraps a polygon with holes so Grasshopper can show and convert it. The curve cast turns each
 * line or arc edge into a curve and joins them into one outline. The surface cast makes one planar
 * Brep from the outline and hole curves. GetCurves gathers the outline and every hole by running
 * that same curve cast on each hole polygon, and both preview passes and the surface cast rely on
 * it.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Resources.Strings.Geometry;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using SmGeometry = DalraVan.ModelObjects.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace Pangolin.DataTypes;

public class CSPolygonType : BaseCSLayeredType<SmGeometry.Polygon>
{
    public CSPolygonType() => Value = null!;
    public CSPolygonType(SmGeometry.Polygon cSPolygon) => Value = cSPolygon;
    public CSPolygonType(CSPolygonType source) => Value = source.Value;

    public override IGH_Goo Duplicate() => new CSPolygonType(this);

    protected override bool CastToDerived<Q>(ref Q target)
    {
        if (typeof(Q) == typeof(GH_Curve))
        {
            List<Curve> curves = [];
            GH_Curve curveTemp = new();
            // An edge that is neither a line nor an arc fails the whole cast, and so does a failed
            // cast of any single edge.
            foreach (var edge in Value.Edges)
            {
                if (edge is SmGeometry.Line line)
                {
                    if (!new CSLineType(line).CastTo(ref curveTemp)) return false;
                    curves.Add(curveTemp.Value);
                }
                else if (edge is SmGeometry.Arc arc)
                {
                    if (!new CSArcType(arc).CastTo(ref curveTemp)) return false;
                    curves.Add(curveTemp.Value);
                }
                else return false;
            }

            // Joining with tolerance 0.0001 has to give exactly one curve; if a gap between two
            // edges is larger than that, two pieces come back and the cast returns false.
            Curve[] curvesArray = Curve.JoinCurves(curves, 0.0001);
            if (curvesArray.Count() != 1) return false;

            // Going through object lets the GH_Curve be cast to the generic Q, since C# has no
            // direct conversion from GH_Curve to an unconstrained type parameter.
            object targetBubbling = new GH_Curve(curvesArray[0]);
            target = (Q)targetBubbling;
            return true;
        }

        if (typeof(Q) == typeof(GH_Surface))
        {
            // Outline and hole curves go to CreatePlanarBreps with tolerance 0.01; a null result
            // or more than one Brep fails the cast.
            Brep[] curvesArray = Brep.CreatePlanarBreps(GetCurves(), 0.01);
            if (curvesArray is null || curvesArray.Count() != 1) return false;

            object targetBubbling = new GH_Surface(curvesArray[0]);
            target = (Q)targetBubbling;
            return true;
        }

        return false;
    }

    public override string TypeName { get => Polygon.Polygon_Nick; }
    public override string TypeDescription { get => Polygon.Polygon_Name; }

    public override BoundingBox Boundingbox
    {
        get
        {
            GH_Curve outLineCurve = new();
            // The cast result is ignored; on failure the box is read from the new GH_Curve, which
            // holds no curve.
            _ = CastTo(ref outLineCurve);
            return outLineCurve.Boundingbox;
        }
    }

    public override string ToString() => Value.ToString();

    protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
    {
        foreach (Curve curve in GetCurves())
            args.Pipeline.DrawCurve(curve, args.Color);
    }

    protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
    {
        Brep[] breps = Brep.CreatePlanarBreps(GetCurves(), 0.01);
        if (breps is null) return;
        foreach(Brep brep in breps)
            args.Pipeline.DrawBrepShaded(brep, args.Material);
    }

    public List<Curve> GetCurves()
    {
        List<Curve> curves = [];
        GH_Curve? outLineCurve = null;
        _ = CastTo(ref outLineCurve);
        // When the outline cast leaves the variable null, an empty list comes back and the
        // previews draw nothing.
        if (outLineCurve is null) return curves;
        curves.Add(outLineCurve.Value);
        // Each hole is itself a Polygon cast through a new wrapper; a hole that fails to cast is
        // skipped, and the rest of the list is kept.
        foreach (SmGeometry.Polygon hole in Value.Holes)
        {
            CSPolygonType temp = new(hole);
            GH_Curve? holeCurve = null;
            if (temp.CastTo(ref holeCurve)) curves.Add(holeCurve!.Value);
        }
        return curves;
    }

    public GH_Curve? GetOutLineCurve()
    {
        GH_Curve? outLineCurve = null;
        _ = CastTo(ref outLineCurve);
        return outLineCurve;
    }

    public List<GH_Curve> GetHoleCurves()
    {
        List<GH_Curve> holes = [];
        foreach (SmGeometry.Polygon hole in Value.Holes)
        {
            CSPolygonType temp = new(hole);
            GH_Curve? holeCurve = null;
            if (temp.CastTo(ref holeCurve)) holes.Add(holeCurve!);
        }
        return holes;
    }
}
