/*
 * Wraps a structural Plate as Grasshopper data, so plates can pass between components, be
 * previewed and be converted to other types. Parameters() describes which Plate properties
 * components expose and through which parameter kinds. The solid used for preview, bounds and Brep
 * casts is built lazily by CalculateBreps from the plate's polygon and thickness. It is held in a
 * private cache that is dropped whenever Value is replaced. Casts not handled here fall through to
 * a wrapper around the plate's polygon.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.DataTypes.Structure.Material;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure.Material;
using Rhino.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;
using System.Reflection;
using PlateResource = Pangolin.Resources.Strings.Struct.Plate;

namespace Pangolin.DataTypes
{
    public class PlateType : BaseCSLayeredType<Plate>, IStructuralObjectType, ICSSurfaceLoadBearingType
    {
        #region Parameters

        /// <summary>
        /// Each entry pairs a Plate property, found by reflection, with the Grasshopper parameter
        /// that carries it. Using nameof means a renamed property breaks the build instead of
        /// yielding a null PropertyInfo. All six entries use item access, so each carries one value
        /// per plate.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(Plate).GetProperty(nameof(Plate.Polygon)),
                    new CSPolygonParam()
                    {
                        Name = PlateResource.PlateParam_PolygonName,
                        NickName = PlateResource.PlateParam_PolygonNick,
                        Description = PlateResource.PlateParam_PolygonDescription,
                        Access = GH_ParamAccess.item,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(Plate).GetProperty(nameof(Plate.Thickness)),
                    new Param_Number()
                    {
                        Name = PlateResource.Thickness_Name,
                        NickName = PlateResource.Thickness_NickName,
                        Description = PlateResource.Thickness_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(Plate).GetProperty(nameof(Plate.Material)),
                    new CSSteelParam()
                    {
                        Name = PlateResource.Material_Name,
                        NickName = PlateResource.Material_NickName,
                        Description = PlateResource.Material_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(Plate).GetProperty(nameof(Plate.AverageEdgeLength)),
                    new Param_Number()
                    {
                        Name = PlateResource.AverageEdgeLength_Name,
                        NickName = PlateResource.AverageEdgeLength_NickName,
                        Description = PlateResource.AverageEdgeLength_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(Plate).GetProperty(nameof(Plate.Name)),
                    new Param_String()
                    {
                        Name = PlateResource.Name_Name,
                        NickName = PlateResource.Name_NickName,
                        Description = PlateResource.Name_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));


            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(Plate).GetProperty(nameof(Plate.StructuralGroup)),
                    new StructuralGroupParam()
                    {
                        Name = PlateResource.StructGroup_Name,
                        NickName = PlateResource.StructGroup_NickName,
                        Description = PlateResource.StructGroup_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));

            return parameters;
        }
        #endregion

        /// <summary>
        /// Holds the solid built by CalculateBreps. Null means either not built yet or the build
        /// failed, so a failed build is attempted again on every read of BrepCache.
        /// </summary>
        private Brep _brepCache;

        /// <summary>
        /// Setting Value clears the cache so the solid is rebuilt for the new plate. Changes made
        /// inside the same Plate object after assignment are not picked up until Value is set
        /// again.
        /// </summary>
        public override Plate Value { get => base.Value; set { base.Value = value; _brepCache = null; } }
        /// <summary>
        /// Both explicit interface members return the same plate, typed as the interface each
        /// caller asks for.
        /// </summary>
        ISurfaceLoadBearing ICSSurfaceLoadBearingType.Value => Value;
        IStructuralObject IStructuralObjectType.Value => Value;
        /// <summary>
        /// Builds the solid on first read. It returns null when the plate has no polygon or the
        /// extrusion cannot be made, and callers below check for that.
        /// </summary>
        public Brep BrepCache
        {
            get
            {
                if (_brepCache == null)
                {
                    _brepCache = CalculateBreps();
                }
                return _brepCache;
            }
        }

        public PlateType()
        {
            Value = null;
        }

        public PlateType(Plate cSPlate) : base()
        {
            Value = cSPlate;
        }

        /// <summary>
        /// Takes the source's Value but starts with an empty cache, because the setter clears it.
        /// The copy therefore builds its own solid when first needed.
        /// </summary>
        public PlateType(PlateType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new PlateType(this);
        }

        public override string TypeName => PlateResource.Plate_Nick;

        public override string TypeDescription => PlateResource.Plate_Name;

        /// <summary>
        /// Empty if the solid could not be built, because the cache is then null.
        /// </summary>
        public override BoundingBox Boundingbox => BrepCache?.GetBoundingBox(false) ?? BoundingBox.Empty;

        public Layer Layer => Value.Layer as Layer;

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Target types are checked in order. The surface load-bearing and structural object
        /// wrappers are created around Value, and PlateType returns this instance. GH_Brep receives
        /// the cached solid, which may be null. Any other target is handed to a CSPolygonType built
        /// from the plate's polygon, so a plate converts to whatever its polygon converts to.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(SurfaceLoadBearingType))
            {
                target = (Q)(object)new SurfaceLoadBearingType(Value);
                return true;
            }
            if (typeof(Q) == typeof(PlateType))
            {
                target = (Q)(object)this;
                return true;
            }
            if (typeof(Q) == typeof(CSStructuralObjectType))
            {
                target = (Q)(object)new CSStructuralObjectType(Value);
                return true;
            }
            if (typeof(Q) == typeof(GH_Brep))
            {
                var goo = new GH_Brep(BrepCache);
                target = (Q)(object)goo;
                return true;
            }
            return new CSPolygonType(Value.Polygon).CastTo<Q>(ref target);
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
            // Nothing is drawn when the solid could not be built.
            if (BrepCache != null)
            {
                args.Pipeline.DrawBrepShaded(BrepCache, args.Material);
            }
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            // A plate without a solid draws no wires.
            if (BrepCache == null)
            {
                return;
            }

            var wires = BrepCache.GetWireframe(-1);

            foreach (var curve in wires)
            {
                args.Pipeline.DrawCurve(curve, args.Color);
            }
        }
        /// <summary>
        /// Extrudes the polygon's face along its plane normal by Thickness, then shifts the result
        /// back by half the thickness so the polygon lies on the slab's mid-plane. Returns null if
        /// Value or its polygon is null, the polygon does not cast to a surface, the face is not
        /// planar, or the extrusion fails.
        /// </summary>
        private Brep CalculateBreps()
        {
            if (Value?.Polygon == null)
            {
                return null;
            }

            var masterExteriorContour = new CSPolygonType(Value.Polygon);

            GH_Surface surface = null;
            if (masterExteriorContour.CastTo(ref surface))
            {
                var brepFace = surface.Face;
                if (brepFace.TryGetPlane(out var polygonPlane))
                {
                    // The path is a line of length Thickness along world Z. Mapping WorldXY onto
                    // the polygon plane turns it into a segment along that plane's normal, which
                    // sets the extrusion direction.
                    var extrusionCurve = new LineCurve(new Line(0, 0, 0, 0, 0, Value.Thickness));
                    var t = Transform.PlaneToPlane(Plane.WorldXY, polygonPlane);
                    extrusionCurve.Transform(t);
                    // The active Rhino document's absolute tolerance is used only for splitting
                    // kinked faces.
                    var tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

                    var extrusion = brepFace.CreateExtrusion(extrusionCurve, true);

                    extrusion?.Faces.SplitKinkyFaces(tolerance);
                    extrusion?.Standardize();
                    extrusion?.Compact();

                    // Flipping makes the faces point outward when the extrusion came out with
                    // inward orientation.
                    if (extrusion?.SolidOrientation == BrepSolidOrientation.Inward)
                    {
                        extrusion.Flip();
                    }

                    if (extrusion != null)
                    {
                        // Example: Thickness 0.2 gives a solid spanning 0 to 0.2 along the normal.
                        // Moving it by -0.1 leaves it spanning -0.1 to 0.1, centred on the
                        // polygon.
                        extrusion.Translate((polygonPlane.ZAxis * (Value.Thickness / 2 * -1)));
                        return extrusion;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true with a surface when CastTo produces a GH_Surface; otherwise surface stays
        /// null and the result is false.
        /// </summary>
        public bool GetGHSurface(out GH_Surface surface)
        {
            surface = null;
            if (CastTo(ref surface))
            {
                return true;
            }
            return false;
        }
    }
}
