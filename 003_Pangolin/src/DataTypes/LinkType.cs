/*
 * Wraps a structural link as layered Grasshopper data and draws it in the viewport during the wire
 * pass. A point link shows its release symbol and a small rectangle on a plane at its interface
 * location, plus a line between its two linked points. A line link shows lines tied to its
 * interface side and a half-transparent planar face spanning the two linked lines. Other links,
 * and links whose location or reference line cannot be found, draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Util;
using Rhino.Display;
using Rhino.Geometry;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Structural;
using Point3d = DalraVan.CsMath.Point3D;
using Vector3d = DalraVan.CsMath.Vector3D;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Plane = Rhino.Geometry.Plane;
using Transform = Rhino.Geometry.Transform;

namespace Pangolin.DataTypes
{
    public class LinkType : BaseCSLayeredType<Link>, IGH_PreviewData

    {
        /// <summary>
        /// Needed to pass as Generic for derived types
        /// </summary>
        public LinkType()
        {
            Value = null;
        }

        public LinkType(Link value)
        {
            Value = value;
        }

        public LinkType(LinkType source)
        {
            // Takes the source's Value.
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new LinkType(this);
        }
        /// <summary>
        /// The mesh pass draws nothing. The shaded face of a line link is drawn from the wire pass
        /// instead.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
        }

        /// <summary>
        /// A 100 by 100 rectangle in the XZ plane, with x from 0 to 100 and z from -50 to 50. The
        /// getter builds new curves on every read.
        /// </summary>
        public static Curve[] LinkPointGraphic => new Curve[]
        {
            new LineCurve(new Line(0, 0, 50, 100, 0, 50)),
            new LineCurve(new Line(0, 0, -50, 100, 0, -50)),
            new LineCurve(new Line(100, 0, 50, 100, 0, -50)),
            new LineCurve(new Line(0, 0, 50, 0, 0, -50))
        };

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            if (Value is LinkPoint linkpoint)
            {
                if (linkpoint.TryGetInterfaceLocation(out var point))
                {
                    var plane = Value.LocalCoordSys.Value.PlaneToPlane();
                    // The plane is taken from the link's local system and turned by the link
                    // rotation about its own X axis.
                    plane.Rotate(Value.RotationRad, plane.XAxis);
                    // Past the link's midpoint, a half turn about Y reverses X, so the graphic
                    // extends the other way.
                    if (linkpoint.InterfacePosition > 0.5) plane.Rotate(Math.PI, plane.YAxis);

                    // The origin is set after the rotations, which turn about the plane's own
                    // origin.
                    plane.Origin = point.Point3dToPoint3d();
                    ReleaseType.DrawRelease(Value.Release, plane, false, args);
                    DrawLinkGraphic(plane,args);

                    args.Pipeline.DrawLine(new Line(linkpoint.LinkA.Value.Point3dToPoint3d(), linkpoint.LinkB.Value.Point3dToPoint3d()), args.Color);
                    return;
                }

            }
            else if (Value is LinkLine linkLine)
            {
                if (linkLine.TryGetReferenceLine(out var pointCurve))
                {
                    var startALocation = linkLine.LinkA.StartNode.Value.Point3dToPoint3d();
                    var endALocation = linkLine.LinkA.EndNode.Value.Point3dToPoint3d();
                    var startBLocation = linkLine.LinkB.StartNode.Value.Point3dToPoint3d();
                    var endBLocation = linkLine.LinkB.EndNode.Value.Point3dToPoint3d();
                    if (linkLine.InterfacePosition == 0)
                    {
                        // With the interface at 0, both ends of A are tied to B's midpoint. For
                        // example, B running from (0,0,0) to (10,0,0) gives a support point at
                        // (5,0,0). Position 1 mirrors this with A and B swapped.
                        var pointSupport = ((endBLocation - startBLocation) / 2) + startBLocation;
                        args.Pipeline.DrawLine(new Line(startALocation, pointSupport), args.Color);
                        args.Pipeline.DrawLine(new Line(endALocation, pointSupport), args.Color);
                    }
                    else if (linkLine.InterfacePosition == 1)
                    {
                        var pointSupport = ((endALocation - startALocation) / 2) + startALocation;
                        args.Pipeline.DrawLine(new Line(startBLocation, pointSupport), args.Color);
                        args.Pipeline.DrawLine(new Line(endBLocation, pointSupport), args.Color);
                    }
                    else
                    {
                        args.Pipeline.DrawLine(pointCurve.LineToLine(), args.Color);
                    }

                    List<Curve> block = new List<Curve>();

                    // Equal line vectors join start to start. Otherwise the ends are joined
                    // crosswise, treating the lines as opposite in direction so the outline does
                    // not cross itself.
                    if (linkLine.LinkB.LineVector - linkLine.LinkA.LineVector == Vector3d.globalO)
                    {
                        block.Add(new LineCurve(startALocation, startBLocation));
                        block.Add(new LineCurve(endALocation, endBLocation));
                    }
                    else
                    {
                        block.Add(new LineCurve(startALocation, endBLocation));
                        block.Add(new LineCurve(endALocation, startBLocation));
                    }
                    block.Add(new LineCurve(startALocation, endALocation));
                    block.Add(new LineCurve(startBLocation, endBLocation));
                    var brep = Brep.CreatePlanarBreps(block, 0.01);
                    // Shaded at 0.5 transparency only when the four edges form exactly one planar
                    // face within 0.01.
                    if (brep != null && brep.Count() ==1) args.Pipeline.DrawBrepShaded(brep[0],new DisplayMaterial(args.Color, 0.5));
                    return;
                }

            }
        }

        #region Methods
        public override string TypeName => Resources.Strings.Param.LinkParam.LinkNick;

        public override string TypeDescription => Resources.Strings.Param.LinkParam.LinkName;

        /// <summary>
        /// A new default box, not one fitted to the link's geometry.
        /// </summary>
        public override BoundingBox Boundingbox => new BoundingBox();

        private void DrawLinkGraphic(Plane crossSectionPlane, GH_PreviewWireArgs args, bool scaledToView = false)
        {
            double scale = 2;
            // Only scales with camera distance when scaledToView is set, which this file never
            // passes. For example, at a distance of 5000 the scale becomes 2 × 0.5 = 1.
            scale *= scaledToView ? ((crossSectionPlane.Origin - args.Viewport.CameraLocation).Length / 10000) : 1;
            var movementTransform = Transform.PlaneToPlane(Plane.WorldXY, crossSectionPlane);
            var scalingFactor= Transform.Scale(crossSectionPlane.Origin, scale * GlobalMenuItemContainer.GlobalScalingFactor);
            // Placing the scale on the left applies the move first, then scales about the moved
            // origin.
            var transform = scalingFactor * movementTransform;

            // Only point links receive this graphic.
            if (Value is LinkPoint)
            {
                foreach (var curve in LinkPointGraphic)
                {
                    Curve duplicateCurve = curve.DuplicateCurve();
                    duplicateCurve.Transform(transform);
                    args.Pipeline.DrawCurve(duplicateCurve, args.Color);
                }
            }
        }
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // No conversion to any other type is offered.
            return false;
        }

        #endregion
    }
}
