/*
 * Wraps a Support model object as Grasshopper data and provides static helpers that preview it in
 * the Rhino viewport. Parameters maps Support properties, found by reflection, to Grasshopper
 * inputs. The preview starts from fixed template curves built around the world origin.
 * GetSupportWires copies the template set of each release direction that is not Fix, orients it
 * onto a plane and scales it, and DrawSupportWires draws the result over other geometry.
 * GetBoundingBox gives a matching extent from the union of all template sets, and the static
 * DisplayColor and GlobalScalingFactor apply to every support drawn.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.EnumParameters;
using Struct = Pangolin.Resources.Strings.Struct;
using Rhino.DocObjects;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Pangolin.DataTypes
{ /// <summary >
  /// API CLASS BRIDGE
  /// </summary >
    public class SupportType : BaseCSType<Support>
    {
        /// <summary>
        /// Builds a new list on each call. Each entry pairs a Support property, looked up by
        /// reflection, with the Grasshopper parameter for it. Entries keep the order in which they
        /// are added, and all use item access, so each input takes a single value.
        /// </summary>
        public static IReadOnlyList< NorroRexPropertyParameter> Parameters()
        {
            var propertyParameters = new List<NorroRexPropertyParameter>();

            // Add Name parameter.
            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.Name)),
                    new Param_String()
                    {
                        Name = Struct.Support.Name_Name,
                        NickName = Struct.Support.Name_NickName,
                        Description = Struct.Support.Name_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            // The support type input starts at the enum's zero value, default(eSupportType).
            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.SupportType)),
                    new EnumParam<eSupportType>(default(eSupportType))
                    {
                        Name = Struct.Support.SupportType_Name,
                        NickName = Struct.Support.SupportType_NickName,
                        Description = Struct.Support.SupportType_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            // The X through W entries all follow one pattern: a number input whose labels come
            // from the matching Struct.Support resource strings.
            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.X)),
                    new Param_Number()
                    {
                        Name = Struct.Support.X_Name,
                        NickName = Struct.Support.X_NickName,
                        Description = Struct.Support.X_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.Y)),
                    new Param_Number()
                    {
                        Name = Struct.Support.Y_Name,
                        NickName = Struct.Support.Y_NickName,
                        Description = Struct.Support.Y_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.Z)),
                    new Param_Number()
                    {
                        Name = Struct.Support.Z_Name,
                        NickName = Struct.Support.Z_NickName,
                        Description = Struct.Support.Z_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.XX)),
                    new Param_Number()
                    {
                        Name = Struct.Support.XX_Name,
                        NickName = Struct.Support.XX_NickName,
                        Description = Struct.Support.XX_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.YY)),
                    new Param_Number()
                    {
                        Name = Struct.Support.YY_Name,
                        NickName = Struct.Support.YY_NickName,
                        Description = Struct.Support.YY_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.ZZ)),
                    new Param_Number()
                    {
                        Name = Struct.Support.ZZ_Name,
                        NickName = Struct.Support.ZZ_NickName,
                        Description = Struct.Support.ZZ_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            propertyParameters.Add(new NorroRexPropertyParameter(
                    typeof(Support).GetProperty(nameof(Support.W)),
                    new Param_Number()
                    {
                        Name = Struct.Support.W_Name,
                        NickName = Struct.Support.W_NickName,
                        Description = Struct.Support.W_Description,
                        Access = GH_ParamAccess.item
                    }
                ));

            return propertyParameters;
        }


        /// <summary>
        /// Leaves Value null, so an instance made this way wraps no Support until one is assigned.
        /// </summary>
        public SupportType ()
            : base()
        {
            this.Value = null;
        }

        public SupportType (Support value)
            : base()
        {
            this.Value = value;
        }

        /// <summary>
        /// Used by Duplicate. It assigns source.Value directly without calling anything on the
        /// Support, and a null source throws NullReferenceException when source.Value is read.
        /// </summary>
        public SupportType (SupportType source)
        {
            this.Value = source.Value;
        }


        /// <summary>
        /// Returns a new wrapper that holds the same Value, built through the copy constructor.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new SupportType(this);
        }


        /// <summary>
        /// TypeName and TypeDescription read Struct.Support resource strings, not literals.
        /// </summary>
        public override string TypeName => Struct.Support.SupportNick;

        public override string TypeDescription => Struct.Support.SupportName;

        /// <summary>
        /// Gets the <see cref="BoundingBox"/> that encompasses all release elements at a location 1 meter away from the rotation point.
        /// </summary>
        static BoundingBox InitialBBox => CalculateInitialBBox();
        /// <summary>
        /// Runs again on every read of InitialBBox, because that property is expression-bodied and
        /// each ReleaseCurves property builds new curves. The union starts from a zeroed box at the
        /// origin; the Z and ZZ stems already pass through the origin, so this adds nothing. With
        /// the templates below, the result spans (-40, -40, -200) to (200, 200, 40): the rotated X
        /// and Y sets reach 200 along +X and +Y, the stems reach -200, and the W shape reaches ±40.
        /// </summary>
        static BoundingBox CalculateInitialBBox()
        {
            BoundingBox bbox = new BoundingBox();

            foreach (var crv in ReleaseCurvesX.Concat(ReleaseCurvesW).Concat(ReleaseCurvesXX).Concat(ReleaseCurvesY).Concat(ReleaseCurvesYY).Concat(ReleaseCurvesZ).Concat(ReleaseCurvesZZ))
            {
                bbox.Union(crv.GetBoundingBox(false));
            }

            return bbox;
        }

        /// <summary>
        /// Static and settable, so a change recolors the wires of every support that
        /// DrawSupportWires draws afterwards.
        /// </summary>
        public static System.Drawing.Color DisplayColor { get; set; } = System.Drawing.Color.Orange;

        /// <summary>
        /// Multiplies the preview size in both GetBoundingBox and GetSupportWires for every
        /// support. A value of 0 collapses the geometry onto its anchor point, and a negative value
        /// mirrors it through that point.
        /// </summary>
        public static double GlobalScalingFactor { get; set; } = 1;


        /// <summary>
        /// Gets the <see cref="BoundingBox"/> that encompasses all release elements at a desired view scale.
        /// </summary>
        public static BoundingBox GetBoundingBox(Point3d point, GH_PreviewArgs args, bool scaledToView = false)
        {
            const double BaseScale = 2;
                
            double scale = BaseScale;
            // With scaledToView, the size follows camera distance as distance / 10000, so a point
            // 5000 units from the camera gives 0.5; otherwise the size is 1. GlobalScalingFactor
            // then multiplies the result.
            if(scaledToView) scale = (point - args.Viewport.CameraLocation).Length / 10000;
            else scale = 1;

            // The transform product applies right to left: the templates are scaled about the
            // world origin, then moved so the origin lands on point. No plane rotation is applied,
            // so the box stays aligned with the world axes. For example, scale 0.5 at point (10,
            // 0, 0) gives a box from (-10, -20, -100) to (110, 100, 20).
            var transform = Transform.Translation(point - Point3d.Origin) * Transform.Scale(Point3d.Origin, scale * GlobalScalingFactor);

            BoundingBox bbox = InitialBBox;
            bbox.Transform(transform);

            return bbox;
        }
        
        /// <summary>
        /// Returns new curves for each release direction whose type is not Fix, in the order X, Y,
        /// Z, XX, YY, ZZ, W. A support fixed in all seven directions returns an empty list. The
        /// method reads args only when scaledToView is true.
        /// </summary>
        public static List<Curve> GetSupportWires(Support support, Plane basePlane, GH_PreviewWireArgs args, bool scaledToView=false)
        {
            const double BaseScale = 2;


            var curves = new List<Curve>();

            



            double scale = BaseScale;
            // The size starts at BaseScale 2. With scaledToView it is multiplied by camera
            // distance / 10000, then by GlobalScalingFactor. For example, a plane origin 10000
            // units from the camera with factor 1 gives 2, so the 200-unit stems draw 400 units
            // long.
            if (scaledToView) scale *= (basePlane.Origin - args.Viewport.CameraLocation).Length / 10000;

            scale *= GlobalScalingFactor;

            // The templates are authored in world coordinates. transform0 carries world X, Y, Z
            // and the origin onto basePlane's axes and origin. transform1 then scales about
            // basePlane.Origin, so the scaling happens after orientation and the anchor point
            // stays in place.
            var transform0 = Transform.PlaneToPlane(Plane.WorldXY, basePlane);
            var transform1 = Transform.Scale(basePlane.Origin, scale) * transform0;




            if (support.X_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesX)
                {
                    // Transform changes a curve in place, so a copy is transformed and added
                    // rather than the template itself.
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }

            if (support.Y_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesY)
                {
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }

            if (support.Z_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesZ)
                {
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }

            if (support.XX_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesXX)
                {
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }

            if (support.YY_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesYY)
                {
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }

            if (support.ZZ_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesZZ)
                {
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }

            if (support.W_type != eReleaseType.Fix)
            {
                foreach (var crv in ReleaseCurvesW)
                {
                    var outCrv = crv.DuplicateCurve();
                    outCrv.Transform(transform1);
                    curves.Add(outCrv);
                }
            }


            return curves;
        }
        


        /// <summary>
        /// Gets the wires from GetSupportWires and draws each at thickness 2 in DisplayColor. Depth
        /// testing is off while drawing, so the symbol shows through other geometry, and it is
        /// switched back on afterwards.
        /// </summary>
        public static void DrawSupportWires(Support support, Plane basePlane, GH_PreviewWireArgs args, bool scaledToView = false)
        {
            

            var curves = GetSupportWires(support, basePlane, args, scaledToView);


            args.Pipeline.EnableDepthTesting(false);
            foreach (var crv in curves)
            {
                args.Pipeline.DrawCurve(crv, DisplayColor, 2);
            }
            args.Pipeline.EnableDepthTesting(true);
        }

        internal static void DrawSupportMeshes(Support support, Plane plane, GH_PreviewMeshArgs args)
        {
        }

        /// <summary>
        /// Template for the Z set: a 200-unit stem from the origin down -Z, plus four short lines
        /// that fan from z = -80 out to 15 units off the axis at z = -120. The X and Y sets are
        /// rotated copies of it.
        /// </summary>
        public static Curve[] ReleaseCurvesZ => new Curve[] {
                new LineCurve(new Line(0, 0, 0, 0, 0, -200)),
                new LineCurve(new Line(0, 0, -80, 0, 15, -120)),
                new LineCurve(new Line(0, 0, -80, 0, -15, -120)),
                new LineCurve(new Line(0, 0, -80, 15, 0, -120)),
                new LineCurve(new Line(0, 0, -80, -15, 0, -120)),
            };

        /// <summary>
        /// ZZ template: the same 200-unit stem, ending in a cross of two 40-unit lines and a circle
        /// of radius 20 at z = -200.
        /// </summary>
        public static Curve[] ReleaseCurvesZZ => new Curve[] {
                new LineCurve(new Line(0, 0, 0, 0, 0, -200)),
                new LineCurve(new Line(20, 0, -200, -20, 0, -200)),
                new LineCurve(new Line(0, 20, -200, 0, -20, -200)),
                new ArcCurve(new Circle(new Point3d(0, 0, -200), 20))
            };

        /// <summary>
        /// Rotating the Z template by -π/2 about the Y axis sends (0, 0, -200) to (200, 0, 0), so
        /// the X set points along +X. The Y set rotates by +π/2 about the X axis, which sends that
        /// point to (0, 200, 0).
        /// </summary>
        public static Curve[] ReleaseCurvesX => RotateCurves(ReleaseCurvesZ, Vector3d.YAxis, -Math.PI/2);
        public static Curve[] ReleaseCurvesY => RotateCurves(ReleaseCurvesZ, Vector3d.XAxis, Math.PI/2);

        /// <summary>
        /// XX and YY apply the same two rotations to the ZZ template.
        /// </summary>
        public static Curve[] ReleaseCurvesXX => RotateCurves(ReleaseCurvesZZ, Vector3d.YAxis, -Math.PI / 2);
        public static Curve[] ReleaseCurvesYY => RotateCurves(ReleaseCurvesZZ, Vector3d.XAxis, Math.PI / 2);

        /// <summary>
        /// W template: twelve lines forming a double pyramid. The base is a square in the XY plane
        /// with corners at (±40, ±40, 0), and each corner joins apexes at (0, 0, 40) and (0, 0,
        /// -40). This set is used unrotated.
        /// </summary>
        public static Curve[] ReleaseCurvesW => new Curve[] {
                new LineCurve(new Line(40, 40, 0, 40, -40, 0)),
                new LineCurve(new Line(40, 40, 0, 0, 0, 40)),
                new LineCurve(new Line(40, 40, 0, 0, 0, -40)),
                new LineCurve(new Line(40, -40, 0, -40, -40, 0)),
                new LineCurve(new Line(40, -40, 0, 0, 0, 40)),
                new LineCurve(new Line(40, -40, 0, 0, 0, -40)),
                new LineCurve(new Line(-40, -40, 0, -40, 40, 0)),
                new LineCurve(new Line(-40, -40, 0, 0, 0, 40)),
                new LineCurve(new Line(-40, -40, 0, 0, 0, -40)),
                new LineCurve(new Line(-40, 40, 0, 40, 40, 0)),
                new LineCurve(new Line(-40, 40, 0, 0, 0, 40)),
                new LineCurve(new Line(-40, 40, 0, 0, 0, -40)),
            };


        /// <summary>
        /// Returns copies rotated about an axis through the world origin. The input curves are left
        /// untouched because Rotate acts on the duplicates.
        /// </summary>
        static Curve[] RotateCurves(Curve[] curves, Vector3d axis, double angleRad)
        {
            var newCurves = new List<Curve>();

            foreach (var crv in curves)
            {
                var newCrv = crv.DuplicateCurve();
                newCrv.Rotate(angleRad, axis, Point3d.Origin);
                newCurves.Add(newCrv);
            }

            return newCurves.ToArray();
        }

        /// <summary>
        /// Reports every cast to a derived type as failed, without assigning target.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
    }
}
