/*
 * Wraps a structural Beam as a Grasshopper goo value so it can pass between components, be cast to
 * other Grasshopper types and be drawn in the Rhino viewport. Setting Value clears a lazily built
 * mesh cache, and MeshCache then calls CalculateMeshes. CalculateMeshes lists normalized stations
 * along the edge, each with a rotation and translation pair: fixed steps without displacement, or
 * result stations with scaled deformations. BuildBeamMesh sweeps the section outlines through
 * those stations with AddContour, joins neighbouring rings into walls, caps both ends and appends
 * haunch meshes. The bounding box, the per-point section transform and the haunch placement all
 * anchor the section the same way, from its eccentricity type and its Y and Z eccentricities.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Pangolin.DataTypes.General;
using Pangolin.DataTypes.Geometry;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Parameters.Structure;
using Pangolin.Parameters.Structure.Sections;
using static Pangolin.Resources.Strings.Struct.Beam;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Line = Rhino.Geometry.Line;
using Plane = Rhino.Geometry.Plane;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Transform = Rhino.Geometry.Transform;

namespace Pangolin.DataTypes
{
    /// <summary>
    /// Goo wrapper around one Beam that also serves as a structural object and as viewport preview
    /// data; the base class supplies the layered drawing that calls the Derived draw overrides
    /// below.
    /// </summary>
    public class BeamType : BaseCSLayeredType<Beam>, IStructuralObjectType, IGH_PreviewData
    {
        /// <summary>
        /// Each entry binds a Beam property, looked up by name through reflection, to the parameter
        /// that edits it. Renaming a Beam property breaks this silently, because GetProperty
        /// returns null. The finite element type defaults to FE_Type_7dofElem.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters() => new List<NorroRexPropertyParameter>{
                        new  ( typeof(Beam).GetProperty("Layer")
                                , new CSLayerParam
                                    {
                                    Name = BeamParam_Layer_Name,
                                    NickName = BeamParam_Layer_NickName,
                                    Description = BeamParam_Layer_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("Edge")
                                , new CSEdgeParam
                                    {
                                    Name = Edge_Name,
                                    NickName= Edge_NickName,
                                    Description=Edge_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("Section")
                                , new CSSectionParam
                                    {
                                    Name = Section_Name,
                                    NickName= Section_NickName,
                                    Description=Section_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("ReleaseStart")
                                , new CSReleaseParam
                                    {
                                    Name = ReleaseStart_Name,
                                    NickName= ReleaseStart_NickName,
                                    Description=ReleaseStart_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("ReleaseEnd")
                                , new CSReleaseParam
                                    {
                                    Name = ReleaseEnd_Name,
                                    NickName= ReleaseEnd_NickName,
                                    Description=ReleaseEnd_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("Name")
                                , new Param_String
                                    {
                                    Name = Name_Name,
                                    NickName= Name_NickName,
                                    Description=Name_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("Direction_Rad")
                                , new Param_Number
                                    {
                                    Name = Direction_Rad_Name,
                                    NickName= Direction_Rad_NickName,
                                    Description=Direction_Rad_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("BowImperfectionY")
                                , new Param_Number
                                    {
                                    Name = BowImperfectionY_Name,
                                    NickName= BowImperfectionY_NickName,
                                    Description=BowImperfectionY_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("BowImperfectionZ")
                                , new Param_Number
                                    {
                                    Name = BowImperfectionZ_Name,
                                    NickName= BowImperfectionZ_NickName,
                                    Description=BowImperfectionZ_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("FiniteElementCount")
                                , new Param_Number
                                    {
                                    Name = FiniteElementCount_Name,
                                    NickName= FiniteElementCount_NickName,
                                    Description=FiniteElementCount_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("FiniteElementType")
                                , new EnumParam<eFE_Type_7dofElem>(eFE_Type_7dofElem.FE_Type_7dofElem)
                                    {
                                    Name = FiniteElementType_Name,
                                    NickName= FiniteElementType_NickName,
                                    Description=FiniteElementType_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("StructuralGroup")
                                , new StructuralGroupParam
                                    {
                                    Name = StructuralGroup_Name,
                                    NickName= StructuralGroup_NickName,
                                    Description=StructuralGroup_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("Eccentricity_Y")
                                , new Param_Number
                                    {
                                    Name = Eccentricity_Y_Name,
                                    NickName= Eccentricity_Y_NickName,
                                    Description=Eccentricity_Y_Description,
                                    Access = GH_ParamAccess.item
                                    })
                        , new ( typeof(Beam).GetProperty("Eccentricity_Z")
                                , new Param_Number
                                    {
                                    Name = Eccentricity_Z_Name,
                                    NickName= Eccentricity_Z_NickName,
                                    Description=Eccentricity_Z_Description,
                                    Access = GH_ParamAccess.item
                                    })
        };
        /// <summary>
        /// Every assignment, including the ones in the constructors, passes through this setter, so
        /// a new beam never shows a mesh built for the previous one.
        /// </summary>
        public override Beam Value
        {
            get => base.Value;
            set
            {
                // The base value is stored before the cache is cleared, so a later MeshCache read
                // builds from the new beam.
                base.Value = value;
                // Clearing alone is enough, because MeshCache rebuilds on the next read.
                _meshCache = null;
            }
        }
        /// <summary>
        /// Exposes the same beam through the structural interface, so callers that only know
        /// IStructuralObjectType reach it without a cast.
        /// </summary>
        IStructuralObject IStructuralObjectType.Value => Value;
        #region Properties
        /// <summary>
        /// A null value means not built yet; only the Value setter clears it back to null.
        /// </summary>
        List<Mesh> _meshCache = null;
        /// <summary>
        /// Built on the first read rather than on assignment, so wrappers that are never drawn
        /// never pay for meshing.
        /// </summary>
        public List<Mesh> MeshCache
        {
            get
            {
                if (_meshCache == null)
                {
                    // CalculateMeshes returns null when there is no edge or the edge cannot become
                    // a Rhino curve, so in those cases the cache stays null and a rebuild is tried
                    // on every read.
                    _meshCache = CalculateMeshes();
                }
                return _meshCache;
            }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Goes through the Value setter, so the cache also starts cleared.
        /// </summary>
        public BeamType() => Value = null;
        public BeamType(Beam cSBeam) => Value = cSBeam;
        /// <summary>
        /// Takes the source's beam through the setter, so the new wrapper builds its own mesh cache
        /// instead of sharing the source's.
        /// </summary>
        public BeamType(BeamType source) => Value = source.Value;
        /// <summary>
        /// Duplicates through the copy constructor, so the duplicate starts with an empty mesh
        /// cache.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new BeamType(this);
        }
        #endregion

        /// <summary>
        /// The type name shown to users is the short beam string, and the description is the long
        /// one.
        /// </summary>
        public override string TypeName => Beam_Nick;
        public override string TypeDescription => Beam_Name;

        #region I_GH_Preview implementation

        /// <summary>
        /// Recomputed on every access, unlike the meshes, so a changed section or edge shows up
        /// here without a cache reset.
        /// </summary>
        public override Rhino.Geometry.BoundingBox Boundingbox => CalculateBoundingBox();

        #endregion
        /// <summary>
        /// Asks the edge for its cross-section plane at the point. It then builds a plane at that
        /// point whose X and Y axes are the reference plane's Y and Z axes, so its normal follows
        /// the reference plane's X axis when that plane is right-handed. Finally it turns the plane
        /// by Direction_Rad about that normal.
        /// </summary>
        public bool GetRotatedSectionPlaneAtPoint(out Plane plane, Rhino.Geometry.Point3d point)
        {
            if (Value.Edge.GetCrossSectionPlaneAtPoint(out DalraVan.CsMath.Plane refPlane, point.Point3dToPoint3d()))
            {
                plane = new(point, refPlane.Y.Vector3dToVector3d(), refPlane.Z.Vector3dToVector3d());
                // The rotation uses the plane's own Z axis, so the section spins in its own plane
                // about the given point.
                plane.Rotate(Value.Direction_Rad, plane.ZAxis);
                return true;
            }
            // Callers must check the return value, because the out plane is Unset on failure.
            plane = Plane.Unset;
            return false;
        }
        /// <summary>
        /// Yields null when the beam's layer is not a Layer instance, because of the as cast.
        /// </summary>
        public Layer Layer => Value.Layer as Layer;

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Checks the requested target types in order, and the first match wins. The line and arc
        /// casts apply only when the edge is of that kind; otherwise control falls through to the
        /// later checks. Any target type not listed here returns false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            //Cast to itself
            if (typeof(Q) == typeof(BeamType))
            {
                target = (Q)(object)this;
                return true;
            }
            //Cast to EdgeType
            if (typeof(Q) == typeof(CSEdgeType))
            {
                // Wraps the beam's edge, so downstream edge components see the beam's centre line.
                target = (Q)(object)new CSEdgeType(Value.Edge);
                return true;
            }
            //Cast to CSStructuralObjectType
            if (typeof(Q) == typeof(CSStructuralObjectType))
            {
                // Hands the whole beam on as a generic structural object.
                target = (Q)(object)new CSStructuralObjectType(Value);
                return true;
            }
            //Cast to SectionType
            if (typeof(Q) == typeof(SectionType))
            {
                // Exposes only the beam's section, wrapped for section components.
                target = (Q)(object)new SectionType(Value.Section);
                return true;
            }
            //Cast to CSLayerType
            if (typeof(Q) == typeof(CSLayerType))
            {
                var cast = new CSLayerType(Value.Layer as Layer);
                target = (Q)(object)cast;
                return cast != null;
            }
            //Cast to LineType
            if (typeof(Q) == typeof(GH_Line) && Value.Edge is DalraVan.ModelObjects.Geometry.Line)
            {
                // The line is built straight from the start and end node coordinates, so it
                // ignores eccentricity and direction, unlike the mesh.
                var cast = new GH_Line(new Line(Value.Edge.StartNode.Value.X, Value.Edge.StartNode.Value.Y, Value.Edge.StartNode.Value.Z,
                    Value.Edge.EndNode.Value.X, Value.Edge.EndNode.Value.Y, Value.Edge.EndNode.Value.Z));
                target = (Q)(object)cast;
                return true;
            }
            //Cast to ArcType
            if (typeof(Q) == typeof(GH_Arc) && Value.Edge is DalraVan.ModelObjects.Geometry.Arc)
            {
                // The conversion is delegated to the arc wrapper. If that cast fails, the later
                // checks cannot match a GH_Arc target either, so the method ends up returning
                // false.
                var cast = new CSArcType(Value.Edge as DalraVan.ModelObjects.Geometry.Arc);
                GH_Arc gHCast = null;
                if (cast.CastTo(ref gHCast))
                {
                    target = (Q)(object)gHCast;
                    return true;
                }
            }
            //Cast to CurveType
            if (typeof(Q) == typeof(GH_Curve))
            {
                //Convert via edge type
                var cast = new CSEdgeType(Value.Edge);
                // Works for any edge kind that CSEdgeType can turn into a Rhino curve. Line and
                // arc beams asked for a GH_Curve also arrive here, because the earlier checks only
                // match their own target types.
                var cvTarget = new GH_Curve();
                if (cast.CastTo(ref cvTarget))
                {
                    target = (Q)(object)cvTarget;
                    return true;
                }
            }

            // Reached for unsupported target types, and for line, arc or curve targets whose
            // conversion failed.
            return false;
        }
        #region Private methods
        /// <summary>
        /// Reading MeshCache here can trigger the first mesh build, so the first shaded redraw
        /// after a Value change carries the meshing cost.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
            // Skips drawing when meshing produced nothing, for example when the beam has no usable
            // edge.
            if (MeshCache != null)
            {
                foreach (var mesh in MeshCache)
                {
                    args.Pipeline.DrawMeshShaded(mesh, args.Material);
                }
            }
        }
        /// <summary>
        /// Draws a release symbol at each end, then the edge curve, then, unless the wireframe
        /// reference-line option is set, the wires of the cached meshes. Unlike
        /// CalculateBoundingBox, it uses Value.Edge without a null check.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {

            // Each end's cross-section plane is turned by the beam's direction angle about its own
            // X axis, so the release symbols turn with the section.
            var cs_refPlane = Value.Edge.StartCrossSectionPlane.PlaneToPlane();
            cs_refPlane.Rotate(Value.Direction_Rad, cs_refPlane.XAxis);
            var cs_refPlane2 = Value.Edge.EndCrossSectionPlane.PlaneToPlane();
            cs_refPlane2.Rotate(Value.Direction_Rad, cs_refPlane2.XAxis);
            // The boolean is false for the start release and true for the end release; the same
            // DrawRelease routine serves both ends.
            ReleaseType.DrawRelease(Value.ReleaseStart, cs_refPlane, false, args);
            ReleaseType.DrawRelease(Value.ReleaseEnd, cs_refPlane2, true, args);
            var rhinoLine = new CSEdgeType(Value.Edge);
            // Delegates centre-line drawing to the edge wrapper, so beams and bare edges look the
            // same in wireframe.
            rhinoLine.DrawViewportWires(args);

            // Mesh wires are drawn only when the global wireframe reference-line option is off;
            // when it is on, only the centre line and the releases remain.
            if (!GlobalMenuItemContainer.WireFrameRefLines)
            {
                if (MeshCache != null)
                {
                    foreach (Mesh mesh in MeshCache)
                    {
                        args.Pipeline.DrawMeshWires(mesh, args.Color);
                    }
                }
            }
        }
        #endregion

        #region Calculations
        /// <summary>
        /// Unions the edge curve's box with the section's box placed at the start cross-section
        /// plane. The section is placed only at the start, so a curved beam's far end is covered
        /// only by the curve box. Returns Empty when there is no value or edge, or the edge cannot
        /// become a curve.
        /// </summary>
        BoundingBox CalculateBoundingBox()
        {
            if (Value?.Edge != null)
            {
                var cSEdgeType = new CSEdgeType(Value.Edge);
                var cvTarget = new GH_Curve();
                if (cSEdgeType.CastTo(ref cvTarget))
                {
                    var curve = cvTarget.Value;
                    // The false flag asks for the fast, possibly loose, axis-aligned box of the
                    // curve.
                    var curveBB = curve.GetBoundingBox(false);
                    var sectionType = new SectionType(Value.Section);
                    //If the edge (curves) is the reference location
                    Rhino.Geometry.Plane edgeRefPlane = Plane.WorldXY;//WorldXY is global view, required for use of this Transform constructor Transform.PlaneToPlane
                    //If section placement reference
                    AreaMassProperties sectionAMP = GeometryCache.GetAreaMassProperty(Value.Section);
                    // The section box and the centroid are in the section's own XY coordinates,
                    // and they come from GeometryCache rather than being measured again on each
                    // call.
                    BoundingBox bbox = GeometryCache.GetBoundingBox(Value.Section);
                    // Picks the anchor that will land on the edge: B, M and T choose Min, Center
                    // or Max Y, and L, M and R choose Min, Center or Max X, while C uses the area
                    // centroid. For a box from X −100 to 100 and Y 0 to 300, TM moves the origin
                    // to (0, 300, 0). The same table is repeated in GetSectionTransformAtPoint, so
                    // the two must be changed together.
                    switch (Value.EccType)
                    {
                        case eEccType.EccType_C:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(sectionAMP.Centroid.X, sectionAMP.Centroid.Y, 0));
                            break;
                        case eEccType.EccType_BL:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Min.X, bbox.Min.Y, 0));
                            break;
                        case eEccType.EccType_BM:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Center.X, bbox.Min.Y, 0));
                            break;
                        case eEccType.EccType_BR:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Max.X, bbox.Min.Y, 0));
                            break;
                        case eEccType.EccType_ML:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Min.X, bbox.Center.Y, 0));
                            break;
                        case eEccType.EccType_MM:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Center.X, bbox.Center.Y, 0));
                            break;
                        case eEccType.EccType_MR:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Max.X, bbox.Center.Y, 0));
                            break;
                        case eEccType.EccType_TL:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Min.X, bbox.Max.Y, 0));
                            break;
                        case eEccType.EccType_TM:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Center.X, bbox.Max.Y, 0));
                            break;
                        case eEccType.EccType_TR:
                            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Max.X, bbox.Max.Y, 0));
                            break;
                        default:
                            // Any other eccentricity type throws here, so adding an enum member
                            // without a case breaks the bounding box and therefore the preview.
                            throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + Value.EccType.ToString());
                    }
                    //Apply eccentricity
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(-Value.Eccentricity_Y, -Value.Eccentricity_Z, 0));
                    //Create the transform on what the section geometry is scaled to
                    Rhino.Geometry.Transform sectionToRealDimensions = Transform.PlaneToPlane(edgeRefPlane,Value.StartCrossSectionPlane.PlaneToPlane());
                    // The anchored plane, shifted by minus the Y and Z eccentricities, is mapped
                    // onto the start cross-section plane, and its origin lands on the edge.
                    // Example: with anchor (0, 300), Eccentricity_Y 20 and Eccentricity_Z 50, the
                    // origin is (−20, 250), so the anchor ends up 20 and 50 off the edge line.
                    Transform transform = sectionToRealDimensions;
                    // Rhino transforms the eight corners and takes their axis-aligned box, so a
                    // rotated section gives a box larger than the section.
                    bbox.Transform(transform);
                    #region Merge with curve BB
                    var min = bbox.Min; var max = bbox.Max;
                    // A component-wise min of the minimums and max of the maximums yields the
                    // union of the two boxes.
                    curveBB.Min = new Rhino.Geometry.Point3d(Math.Min(curveBB.Min.X, min.X), Math.Min(curveBB.Min.Y, min.Y), Math.Min(curveBB.Min.Z, min.Z));
                    curveBB.Max = new Rhino.Geometry.Point3d(Math.Max(curveBB.Max.X, max.X), Math.Max(curveBB.Max.Y, max.Y), Math.Max(curveBB.Max.Z, max.Z));
                    #endregion
                    return curveBB;
                }
            }
            // Empty keeps Grasshopper's zoom and clipping from counting a beam with no geometry.
            return BoundingBox.Empty;
        }
        /// <summary>
        /// Builds a list of normalized edge parameters from 0 to 1, each paired with a rotation and
        /// a translation, then sweeps the section through them. Without a displacement result both
        /// transforms are identity. A line gets stations 0 and 1. An arc gets one station about
        /// every 15 degrees plus a final 1. Returns null when there is no edge or the edge cannot
        /// become a curve.
        /// </summary>
        public List<Mesh> CalculateMeshes(DisplacementResult displacement = null, double displacementScale = 1.0)
        {
            // Rotation results are treated as degrees and converted to radians with this factor.
            const double degToRadFactor = Math.PI / 180;
            List<Mesh> meshes = null;
            if (Value?.Edge != null)
            {
                var cSEdgeType = new CSEdgeType(Value.Edge);
                var cvTarget = new GH_Curve();
                if (cSEdgeType.CastTo(ref cvTarget))
                {
                    var curve = cvTarget.Value;
                    var tm = Value.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.eOwnedBy).FirstOrDefault();
                    var section = new SectionType(Value.Section);
                    var sectionScaleBakeCurve = section.GetOutlineWithHoles();
                    //Create parameters where to take transforms
                    List<KeyValuePair<float, KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>>> contourParameters =
                        new List<KeyValuePair<float, KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>>>();
                    if (displacement == null)//Not considering displacement
                    {
                        KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform> translationRotation =
                                new KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>(
                                                    Rhino.Geometry.Transform.Identity, Rhino.Geometry.Transform.Identity);
                        contourParameters.Add(
                            new KeyValuePair<float, KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>>(
                                                                                                        0.0f, translationRotation));
                        // A straight beam needs only its two end rings, because the walls between
                        // them are straight.
                        if (Value.Edge is DalraVan.ModelObjects.Geometry.Line)
                        {
                            contourParameters.Add(
                                new KeyValuePair<float, KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>>(
                                                                                                            1.0f, translationRotation));
                        }
                        else if (Value.Edge is DalraVan.ModelObjects.Geometry.Arc arc)
                        {
                            double degreeStep = 15;
                            // Example: a 90° arc gives steps = 6, so the loop makes stations 0,
                            // 1/6 … 5/6, and 1.0 is then appended, for seven rings.
                            var steps = (float)(arc.AngleDeg / degreeStep);
                            // The −0.5 margin stops a loop station from falling within about half
                            // a step of the final 1.0. For 95°, steps is 6.33, so the loop ends at
                            // 5/6.33 ≈ 0.79 instead of adding a sliver ring near 1.
                            for (int i = 0; i < steps - 0.5; i++)
                            {
                                contourParameters.Add(
                                    new KeyValuePair<float, KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>>(
                                                                                                    (float)(i / steps), translationRotation));
                            }
                            contourParameters.Add(
                                    new KeyValuePair<float, KeyValuePair<Rhino.Geometry.Transform, Rhino.Geometry.Transform>>(
                                                                                                        1.0f, translationRotation));
                        }
                    }
                    else
                    {
                        // The station parameters come from the back references, from displacement
                        // to load-combination result to beam result. SingleOrDefault throws if
                        // more than one holder is found. If any link is missing, no stations are
                        // added, and BuildBeamMesh then yields only an empty beam mesh plus
                        // haunches.
                        var loadComb = displacement.GetBackRefHoldersWhere<LoadCombinationResult>(eReferenceType.eNotSet).SingleOrDefault();
                        var beamOf = loadComb?.GetBackRefHoldersWhere<BeamResult>(eReferenceType.eNotSet).SingleOrDefault();
                        var parameters = beamOf?.Parameters;
                        if (parameters != null)
                        {
                            // The same index i reads both the parameter list and the X, Y, Z, Rx,
                            // Ry and Rz arrays, so each array needs at least parameters.Count
                            // entries.
                            for (int i = 0; i < parameters.Count; i++)
                            {
                                // displacementScale multiplies both rotations and translations.
                                // For example, X = 0.002 with a scale of 100 moves the ring by
                                // 0.2. The pair's Key is the rotation and its Value is the
                                // translation.
                                contourParameters.Add(new KeyValuePair<float, KeyValuePair<Transform, Transform>>(
                                (float)parameters[i], new KeyValuePair<Transform, Transform>(
                                    Transform.RotationZYX(displacement.Rx[i] * displacementScale * degToRadFactor,
                                    displacement.Rz[i] * displacementScale * degToRadFactor,
                                    displacement.Ry[i] * displacementScale * degToRadFactor),
                                    Transform.Translation(displacement.X[i] * displacementScale,
                                    displacement.Y[i] * displacementScale,
                                    displacement.Z[i] * displacementScale))));
                            }
                        }
                    }
                    // A single call turns all stations into the beam mesh and any haunch meshes.
                    meshes = BuildBeamMesh(Value, contourParameters);
                }
            }
            return meshes;
        }
        /// <summary>
        /// Uses the same anchoring and eccentricity shift as the bounding box, but maps onto the
        /// section plane at the given point after it is turned by Direction_Rad. Returns false with
        /// Identity when the edge cannot give a plane there. An unhandled eccentricity type throws.
        /// </summary>
        public bool GetSectionTransformAtPoint(Rhino.Geometry.Point3d point, out Transform transform)
        {
            //If the edge (curves) is the reference location
            Plane edgeRefPlane = Plane.WorldXY;//WorldXY is global view, required for use of this Transform constructor Transform.PlaneToPlane
            //If section placement reference
            AreaMassProperties sectionAMP = GeometryCache.GetAreaMassProperty(Value.Section);
            BoundingBox bbox = GeometryCache.GetBoundingBox(Value.Section);
            switch (Value.EccType)
            {
                case eEccType.EccType_C:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(sectionAMP.Centroid.X, sectionAMP.Centroid.Y, 0));
                    break;
                case eEccType.EccType_BL:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Min.X, bbox.Min.Y, 0));
                    break;
                case eEccType.EccType_BM:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Center.X, bbox.Min.Y, 0));
                    break;
                case eEccType.EccType_BR:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Max.X, bbox.Min.Y, 0));
                    break;
                case eEccType.EccType_ML:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Min.X, bbox.Center.Y, 0));
                    break;
                case eEccType.EccType_MM:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Center.X, bbox.Center.Y, 0));
                    break;
                case eEccType.EccType_MR:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Max.X, bbox.Center.Y, 0));
                    break;
                case eEccType.EccType_TL:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Min.X, bbox.Max.Y, 0));
                    break;
                case eEccType.EccType_TM:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Center.X, bbox.Max.Y, 0));
                    break;
                case eEccType.EccType_TR:
                    edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(bbox.Max.X, bbox.Max.Y, 0));
                    break;
                default:
                    throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + Value.EccType.ToString());
            }
            //Apply eccentricity
            edgeRefPlane.Translate(new Rhino.Geometry.Vector3d(-Value.Eccentricity_Y, -Value.Eccentricity_Z, 0));

            // This plane is the one from GetRotatedSectionPlaneAtPoint, so the section's local Y
            // and Z become the reference plane's Y and Z turned by the direction angle.
            if (GetRotatedSectionPlaneAtPoint(out var plane, point))
            {
                // PlaneToPlane sends the shifted anchor origin onto the point on the edge, and
                // section X and Y follow the target plane's axes.
                var t = Transform.PlaneToPlane(edgeRefPlane, plane);
                transform = t;
                return true;
            }
            transform = Transform.Identity;
            return false;
        }
        /// <summary>
        /// Adds one ring of section vertices at a normalized edge parameter. The vertices are first
        /// added in section coordinates and then moved in place to world space. Nothing is added
        /// when the edge cannot be evaluated there, so such stations simply drop out of the sweep.
        /// </summary>
        void AddContour(DalraVan.ModelObjects.Structural.Beam beam, Mesh mesh, List<List<OutlineWithHoles>> contours, float parameter, Transform deformationTranslation, Transform deformationRotation)
        {
            if (beam.Edge.EvaluateEdgeAtParameter(out var OpenCADPoint, parameter))
            {
                var tm = Value.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.eOwnedBy).FirstOrDefault();
                Section? modifiedSection;
                // A tapered member owning the beam supplies a section varied by parameter. The
                // beam's own section is used when there is no such member or no cached modified
                // section.
                if (tm is null || !GeometryCache.TryGetModifiedSectionCached(tm, out modifiedSection, parameter))
                {
                    modifiedSection = beam.Section;
                }

                // Each outline and each of its holes becomes a list of mesh vertex indices. These
                // lists are what later code joins into walls and caps.
                var outlines = modifiedSection.GetOutlines().Select(p => new OutlineWithHoles(AddContour(p.Edges, mesh), p.Holes.Select(h => AddContour(h.Edges, mesh)).ToList())).ToList();

                #region Addition of rotated section points
                // If the transform cannot be found, the ring is still recorded but stays in
                // section coordinates at the world origin.
                if (GetSectionTransformAtPoint(OpenCADPoint.Point3dToPoint3d(), out var t))
                {
                    // Rhino applies the rightmost transform first. BuildBeamMesh passes the
                    // rotation in the deformationTranslation slot and the translation in
                    // deformationRotation. So the station rotation acts first in section
                    // coordinates, then the placement onto the edge, then the world translation.
                    t = deformationRotation * t * deformationTranslation;
                    foreach (var outline in outlines)
                    {
                        foreach (var i in outline.AllIndices)
                        {
                            // Mesh vertices are single precision, so the double-precision result
                            // is cast back to Point3f.
                            mesh.Vertices[i] = (Point3f)(t * mesh.Vertices[i]);
                        }
                    }
                }
                #endregion
                // One entry per evaluated station. Its order matches the station order, which the
                // wall loop relies on.
                contours.Add(outlines);
            }
        }
        /// <summary>
        /// This struct is used to ensure that the IList, which has defined mesh vertices, are not left out
        /// </summary>
        readonly struct OutlineWithHoles
        {
            /// <summary>
            /// Keeps the outline's vertex indices together with the index lists of its holes, so
            /// one ring's indices can be transformed and later joined as a unit.
            /// </summary>
            public OutlineWithHoles(List<int> outlineIndices, List<List<int>> holeIndices)
            {
                OutlineIndices = outlineIndices;
                HoleIndices = holeIndices;
            }
            public IList<int> OutlineIndices { get; }
            public IEnumerable<IList<int>> HoleIndices { get; }
            /// <summary>
            /// Lists the outline's indices first, then every hole's indices flattened, so a single
            /// loop can transform every vertex of the ring.
            /// </summary>
            public IEnumerable<int> AllIndices => OutlineIndices.Concat(HoleIndices.SelectMany(indices => indices));
        }
        /// <summary>
        /// Builds all rings into a single mesh and joins each pair of consecutive rings with walls.
        /// It then caps the first and last rings, cleans up normals and returns a list whose first
        /// entry is this mesh, followed by any haunch meshes.
        /// </summary>
        List<Mesh> BuildBeamMesh(Beam beam, IReadOnlyList<KeyValuePair<float, KeyValuePair<Transform, Transform>>> contourParameters)
        {
            var tm = Value.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.eOwnedBy).FirstOrDefault();
            var mesh = new Mesh();
            List<List<OutlineWithHoles>> contours = new List<List<OutlineWithHoles>>();
            foreach (var loc in contourParameters)
            {
                // The pair's Key, the rotation, goes into the deformationTranslation slot, and its
                // Value, the translation, goes into deformationRotation.
                AddContour(beam, mesh, contours, loc.Key, loc.Value.Key, loc.Value.Value);
            }
            // Only neighbouring rings are joined, so the station order decides the wall sequence.
            for (int contourIndex = 0; contourIndex < contours.Count - 1; contourIndex++)
            {
                var startCsOutlines = contours[contourIndex];
                var endCsOutlines = contours[contourIndex + 1];
                // Zip pairs outlines by position and stops at the shorter list. If two rings
                // differ in outline or hole count, the extras get no walls.
                foreach (var (start, end) in startCsOutlines.Zip(endCsOutlines, (start, end) => (start, end)))
                {
                    Pangolin.Util.MeshBuilder.AddWalls(start.OutlineIndices, end.OutlineIndices, mesh);
                    foreach (var (startHole, endHole) in start.HoleIndices.Zip(end.HoleIndices, (start, end) => (start, end)))
                    {
                        Pangolin.Util.MeshBuilder.AddWalls(startHole, endHole, mesh);
                    }
                }
            }
            // With fewer than two rings there are no walls, so caps are skipped as well.
            if (contours.Count > 1)
            {
                // Builds a planar patch for each outline of one ring from its already transformed
                // vertices, with the holes cut out. The patch is appended to the shared mesh.
                void cap(int index)
                {
                    foreach (var outlines in contours[index])
                    {
                        var curve = new Polyline(outlines.OutlineIndices.Select(vertIndex => new Point3d(mesh.Vertices[vertIndex])));
                        // Repeating the first point closes the polyline, which CreatePatch needs
                        // as a boundary; hole curves are closed the same way by concatenating
                        // their first point.
                        curve.Add(curve[0]);
                        var holes = outlines.HoleIndices.Select(holeIndices => new PolylineCurve(holeIndices.Select(vertIndex => new Point3d(mesh.Vertices[vertIndex])).Concat(new Point3d(mesh.Vertices[holeIndices.First()]).Yield()))).ToList();
                        // 1e-4 is the patch tolerance; the remaining nulls and false mean no extra
                        // surface, points or trimming curves.
                        var cap = Mesh.CreatePatch(curve, 1.0e-4, null, holes, null, null, false, 0);
                        mesh.Append(cap);
                    }
                }
                // Only the first and last rings are capped, so the sweep is closed at both beam
                // ends.
                cap(0);
                cap(contours.Count - 1);
            }

            // Compact drops unused vertices, and the normals are unified so shading faces one way.
            mesh.Compact();
            mesh.FaceNormals.ComputeFaceNormals();
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();
            // Unwelding at 1e-4 radians splits the vertices at almost every crease, so the faces
            // shade flat with hard edges.
            mesh.Unweld(1.0e-4, true);

            var meshes = new List<Mesh>();
            meshes.Add(mesh);
            // Haunches are added as separate meshes, so they can be drawn alongside the beam
            // without being merged into it.
            CreateHaunchMeshes(meshes);
            return meshes;
        }
        /// <summary>
        /// Places a mesh for each haunch owned by the beam, but only for straight edges whose
        /// section transform at the start node can be found. Each mesh comes from
        /// HaunchedMemberType and is copied before being moved. A centric haunch yields two copies,
        /// one on top and one mirrored below.
        /// </summary>
        void CreateHaunchMeshes(IList<Mesh> meshes)
        {
            // The transform is taken at the start node, so every haunch is positioned relative to
            // the beam's start section.
            if (Value.Edge is DalraVan.ModelObjects.Geometry.Line line && GetSectionTransformAtPoint(line.StartNode.Value.Point3dToPoint3d(), out var transform))
            {
                var haunches = Value.GetBackRefHoldersWhere<HaunchedMember>(eReferenceType.eOwnedBy);
                //If the edge (curves) is the reference location
                Rhino.Geometry.Plane ccsPlane1 = Value.StartCrossSectionPlane.PlaneToPlane();
                //If section placement reference
                BoundingBox sectionBBox = GeometryCache.GetBoundingBox(Value.Section);

                foreach (var haunch in haunches)
                {
                    var mesh = HaunchedMemberType.CalculateMesh(haunch);
                    // Haunches whose mesh cannot be built are skipped rather than stopping the
                    // others.
                    if (mesh == null) continue;
                    if (haunch.Placement == Placement.Centric || haunch.Placement == Placement.Top)
                    {
                        // The section transform applies first, then a shift built from the start
                        // plane's axes: Max Y up, StartSum along the beam and the box's centre X
                        // sideways.
                        Transform moveHaunch = Rhino.Geometry.Transform.Translation(ccsPlane1.YAxis * 1.0 * sectionBBox.Max.Y + ccsPlane1.ZAxis * haunch.StartSum + ccsPlane1.XAxis*sectionBBox.Center.X) * transform;
                        // The mirror is multiplied on the right, so it flips the haunch about its
                        // own XY plane before the other steps, reversing its direction.
                        if (haunch.Reverse)
                            moveHaunch *= Rhino.Geometry.Transform.Mirror(Plane.WorldXY);
                        // Works on a copy so the mesh returned by HaunchedMemberType stays
                        // untouched.
                        var edgedHaunch = mesh.DuplicateMesh();
                        edgedHaunch.Transform(moveHaunch);
                        meshes.Add(edgedHaunch);
                    }
                    if (haunch.Placement == Placement.Centric || haunch.Placement == Placement.Bottom)
                    {
                        // Bottom placement uses −Max Y and first mirrors the haunch about WorldZX,
                        // flipping Y so that it hangs below the section.
                        Transform moveHaunch = 
                            Rhino.Geometry.Transform.Translation(ccsPlane1.YAxis * 1.0 * -sectionBBox.Max.Y + ccsPlane1.ZAxis * haunch.StartSum + ccsPlane1.XAxis * sectionBBox.Center.X) * transform
                            * Rhino.Geometry.Transform.Mirror(Plane.WorldZX); //WorldZX is a transform to the left (-90 deg) from WorldYZ.
                        if (haunch.Reverse)
                            moveHaunch *= Rhino.Geometry.Transform.Mirror(Plane.WorldXY);
                        var edgedHaunch = mesh.DuplicateMesh();
                        edgedHaunch.Transform(moveHaunch);
                        meshes.Add(edgedHaunch);
                    }
                }
            }
        }
        /// <summary>
        /// Turns a chain of section edges into mesh vertices and returns their indices in order. It
        /// adds the first edge's start node, then each line's end node, and ten points at
        /// parameters 0.1 to 1.0 for each arc. Edges that are neither lines nor arcs add nothing. A
        /// closed chain of four lines gives five indices, the last repeating the first position.
        /// </summary>
        List<int> AddContour(IEnumerable<IEdge> contour, Mesh toBeExtended)
        {
            var extend = new List<int>();
            var first = contour.FirstOrDefault();
            // If the first edge has no Point3D start node, the start vertex is left out and the
            // ring begins at the first end point.
            if (first?.StartNode?.Value is Point3D cSPoint3D)
            {
                var p = cSPoint3D;
                extend.Add(toBeExtended.Vertices.Add(p.Point3dToPoint3d()));
            }
            foreach (var c in contour)
            {
                if (c is DalraVan.ModelObjects.Geometry.Line line)
                {
                    extend.Add(toBeExtended.Vertices.Add(line.EndNode.Value.Point3dToPoint3d()));
                }
                else if (c is DalraVan.ModelObjects.Geometry.Arc arc)
                {
                    double pointInc = 0.1;
                    // The 1.0001 bound makes sure the last step is included, because adding 0.1
                    // ten times gives a sum just below 1.0.
                    for (double j = pointInc; j <= 1.0001; j += pointInc)
                    {
                        // The success flag is discarded, and p is used whatever the evaluation
                        // returned.
                        _ = arc.EvaluateEdgeAtParameter(out var p, j);
                        extend.Add(toBeExtended.Vertices.Add(p.Point3dToPoint3d()));
                    }
                }
            }
            return extend;
        }
        /// <summary>
        /// Samples a Rhino curve as eleven vertices, its start and then PointAt for j from 0.1 to
        /// 1.0. j is a raw curve parameter, so these points span the whole curve only when its
        /// domain is 0 to 1.
        /// </summary>
        List<int> AddContour(Rhino.Geometry.Curve contour, Mesh toBeExtended)
        {
            double pointInc = 0.1;
            var extend = new List<int>();
            var first = contour.PointAtStart;
            extend.Add(toBeExtended.Vertices.Add(first));
            for (double j = pointInc; j <= 1.0001; j += pointInc)
            {
                Rhino.Geometry.Point3d p = contour.PointAt(j);
                extend.Add(toBeExtended.Vertices.Add(p));
            }
            return extend;
        }
        /// <summary>
        /// Change eccentricity to the given corner of the section if the point given is on top of it's haunch. 
        /// </summary>
        /// <param name="eEccType">Eccentricity type that will be taken into account</param>
        /// <param name="point">Point to concider the proximity</param>
        /// <param name="eccX">Change to eccentricity X</param>
        /// <param name="eccY">Change to eccentricity Y</param>
        public void TranslationBySectionCorner(eEccType eEccType, Rhino.Geometry.Point3d point, out double eccX, out double eccY) 
        { 
            // Starts from the section's own corner offsets for the given eccentricity type. Haunch
            // height is added below only for top and bottom corner types.
            var CsSec = new SectionType(Value.Section);
            CsSec.TranslationBySectionCorner(eEccType, out eccX, out eccY);

            // Stays null for the centre, middle-row and centroid types, which keep the section's
            // offsets unchanged.
            HaunchedMember closestHaunch = null;
            if (eEccType == eEccType.EccType_BL || eEccType == eEccType.EccType_BM || eEccType == eEccType.EccType_BR
                || eEccType == eEccType.EccType_TL || eEccType == eEccType.EccType_TM || eEccType == eEccType.EccType_TR)
            {
                //Get haunch on bottom, 
                closestHaunch = Value.GetHaunchesOverlappingPoint(point.Point3dToPoint3d())
                    .Where(h => h.Placement == Placement.Bottom || h.Placement == Placement.Centric)
                    .FirstOrDefault();
                //If found, then search is there a trimmed line which could on top of it
                if (closestHaunch != null)
                {
                    // The curve is needed so the point can be projected onto the beam before
                    // measuring its distance to the haunch.
                    GH_Curve gh_Curve = null;
                    if (CSEdgeType.CreateCSEdgeType(Value.Edge).CastTo(ref gh_Curve)) //May crash if edge is not a curve. Should never happen
                    {
                        // The projected point is used rather than the given one, so a point beside
                        // the beam is measured at its matching station.
                        gh_Curve.Value.ClosestPoint(point, out var t);
                        var pointOnCrv = gh_Curve.Value.PointAt(t);
                        if (closestHaunch.TryGetStartPoint(out Point3D haunchEdgeStart) &&
                            closestHaunch.TryGetEndPoint(out Point3D haunchEdgeEnd))
                        {
                            var distToStart = (pointOnCrv - haunchEdgeStart.Point3dToPoint3d()).Length;
                            var distToEnd = (pointOnCrv - haunchEdgeEnd.Point3dToPoint3d()).Length;
                            // Haunch height falls linearly from HeightStart to HeightEnd over L,
                            // using the straight-line distance from the haunch start. Example:
                            // HeightStart 400, HeightEnd 0, L 2000 and a point 500 from the start
                            // give 400 − 500·400/2000 = 300.
                            var height = closestHaunch.HeightStart - distToStart * (closestHaunch.HeightStart - closestHaunch.HeightEnd) / closestHaunch.L;
                            // Bottom corners move eccY down by the height and top corners move it
                            // up. Any other value leaves it unchanged.
                            switch (eEccType)
                            {
                                case eEccType.EccType_BL:
                                case eEccType.EccType_BM:
                                case eEccType.EccType_BR:
                                    eccY -= height;
                                    break;
                                case eEccType.EccType_TL:
                                case eEccType.EccType_TM:
                                case eEccType.EccType_TR:
                                    eccY += height;
                                    break;
                                default:
                                    break;
                            }
                        }   
                    }
                }
            }
        }
        #endregion
    }
}
