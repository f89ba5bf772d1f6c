/*
 * Wraps a surface load model for Grasshopper, supplies the parameter lists that map its properties
 * to component inputs, and draws the load in the Rhino viewport. Drawing goes through a cached
 * display proxy. The DisplayProxy getter rebuilds it through CalculateDisplayProxy whenever the
 * Value setter has cleared it or the global scaling factor has changed. CalculateDisplayProxy
 * meshes the load polygon and turns each mesh vertex into an arrow offset by the load value times
 * the multiplier, the scaling factor and a base scale of 50. Wire drawing reads the proxy's arrows
 * and shaded meshes unless Preview geometry is set, and the clipping box always comes from the
 * proxy.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.DataTypes.Geometry;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Util;
using Rhino.Display;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using SurfaceLoad = Pangolin.Resources.Strings.Loads.SurfaceLoad;
using SurfaceLoadModel = DalraVan.ModelObjects.Load.SurfaceLoad;
using Plane = Rhino.Geometry.Plane;
using Transform = Rhino.Geometry.Transform;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Color = System.Drawing.Color;

namespace Pangolin.DataTypes {
    /// <summary>
    /// Grasshopper goo for uniform and linear surface loads. The model is held in Value, and every
    /// assignment through its setter drops the cached display geometry.
    /// </summary>
    public class SurfaceLoadType : BaseCSLoadType<SurfaceLoadModel> {
        /// <summary>
        /// Builds the input description for a uniform surface load. Each entry pairs a model
        /// property, found by reflection through nameof so a rename stays in step, with a
        /// single-item Grasshopper parameter carrying the localized name, nickname and description.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersSurfaceLoad()
        {
            var parameters = new List<NorroRexPropertyParameter>();
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.Name))!, new Param_String()
            {
                Name = SurfaceLoad.Name_Name,
                NickName = SurfaceLoad.Name_NickName,
                Description = SurfaceLoad.Name_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.LoadCase))!, new CSLoadCaseParam()
            {
                Name = SurfaceLoad.LoadCase_Name,
                NickName = SurfaceLoad.LoadCase_NickName,
                Description = SurfaceLoad.LoadCase_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.LoadBearingObject))!, new CSSurfaceLoadBearingParam()
            {
                Name = SurfaceLoad.LoadBearingObject_Name,
                NickName = SurfaceLoad.LoadBearingObject_NickName,
                Description = SurfaceLoad.LoadBearingObject_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.Polygon))!, new CSPolygonParam()
            {
                Name = SurfaceLoad.PolygonParam_Name,
                NickName = SurfaceLoad.PolygonParam_NickName,
                Description = SurfaceLoad.PolygonParam_Description,
                Access = GH_ParamAccess.item
            }));
            // The direction type enum parameter defaults to Global.
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.DirectionType))!, new EnumParam<eDirectionType>(eDirectionType.Global)
            {
                Name = SurfaceLoad.DirectionType_Name,
                NickName = SurfaceLoad.DirectionType_NickName,
                Description = SurfaceLoad.DirectionType_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.LocalCoordinateSystem))!, new Param_Plane()
            {
                Name = SurfaceLoad.LocalCoordinateSystem_Name,
                NickName = SurfaceLoad.LocalCoordinateSystem_NickName,
                Description = SurfaceLoad.LocalCoordinateSystem_Description,
                Access = GH_ParamAccess.item
            }));
            // X, Y and Z are looked up on UniformSurfaceLoad, not on the base model type. These
            // are the per-axis values that CalculateDisplayProxy draws as up to three offset
            // surfaces.
            parameters.Add(new NorroRexPropertyParameter(typeof(UniformSurfaceLoad).GetProperty(nameof(UniformSurfaceLoad.X))!, new Param_Number()
            {
                Name = SurfaceLoad.X_Name,
                NickName = SurfaceLoad.X_NickName,
                Description = SurfaceLoad.X_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(UniformSurfaceLoad).GetProperty(nameof(UniformSurfaceLoad.Y))!, new Param_Number()
            {
                Name = SurfaceLoad.Y_Name,
                NickName = SurfaceLoad.Y_NickName,
                Description = SurfaceLoad.Y_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(UniformSurfaceLoad).GetProperty(nameof(UniformSurfaceLoad.Z))!, new Param_Number()
            {
                Name = SurfaceLoad.Z_Name,
                NickName = SurfaceLoad.Z_NickName,
                Description = SurfaceLoad.Z_Description,
                Access = GH_ParamAccess.item
            }));
            // Multiplier enters every drawn offset, either through GetDisplayMultiplier or through
            // the matching inline product.
            parameters.Add(new NorroRexPropertyParameter(typeof(SurfaceLoadModel).GetProperty(nameof(SurfaceLoadModel.Multiplier))!, new Param_Number()
            {
                Name = SurfaceLoad.Multiplier_Name,
                NickName = SurfaceLoad.Multiplier_NickName,
                Description = SurfaceLoad.Multiplier_Description,
                Access = GH_ParamAccess.item
            }));
            return parameters;
        }

        /// <summary>
        /// Builds the input description for a linear surface load in the same way, with every
        /// property looked up on LinearSurfaceLoad. It shares the name, load case, bearing object,
        /// polygon, direction type, coordinate system and multiplier entries and their resource
        /// strings with the uniform list. It adds the load axis and three point/value pairs.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLinearLoad()
        {
            var parameters = new List<NorroRexPropertyParameter>();
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Name))!, new Param_String()
            {
                Name = SurfaceLoad.Name_Name,
                NickName = SurfaceLoad.Name_NickName,
                Description = SurfaceLoad.Name_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LoadCase))!, new CSLoadCaseParam()
            {
                Name = SurfaceLoad.LoadCase_Name,
                NickName = SurfaceLoad.LoadCase_NickName,
                Description = SurfaceLoad.LoadCase_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LoadBearingObject))!, new CSSurfaceLoadBearingParam()
            {
                Name = SurfaceLoad.LoadBearingObject_Name,
                NickName = SurfaceLoad.LoadBearingObject_NickName,
                Description = SurfaceLoad.LoadBearingObject_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Polygon))!, new CSPolygonParam()
            {
                Name = SurfaceLoad.PolygonParam_Name,
                NickName = SurfaceLoad.PolygonParam_NickName,
                Description = SurfaceLoad.PolygonParam_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.DirectionType))!, new EnumParam<eDirectionType>(eDirectionType.Global)
            {
                Name = SurfaceLoad.DirectionType_Name,
                NickName = SurfaceLoad.DirectionType_NickName,
                Description = SurfaceLoad.DirectionType_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LocalCoordinateSystem))!, new Param_Plane()
            {
                Name = SurfaceLoad.LocalCoordinateSystem_Name,
                NickName = SurfaceLoad.LocalCoordinateSystem_NickName,
                Description = SurfaceLoad.LocalCoordinateSystem_Description,
                Access = GH_ParamAccess.item
            }));
            // The load axis defaults to Z. CalculateDisplayProxy uses it to pick which local axis
            // the corner arrows point along.
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LoadDirection))!, new EnumParam<eAxis>(eAxis.Z)
            {
                Name = SurfaceLoad.LoadDirection_Name,
                NickName = SurfaceLoad.LoadDirection_NickName,
                Description = SurfaceLoad.LoadDirection_Description,
                Access = GH_ParamAccess.item
            }));
            // Points and load values alternate, so each corner point comes directly before its
            // value in the list.
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.CSPoint1))!, new CSPointParam()
            {
                Name = SurfaceLoad.Point1_Name,
                NickName = SurfaceLoad.Point1_NickName,
                Description = SurfaceLoad.Point1_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Load1))!, new Param_Number()
            {
                Name = SurfaceLoad.Load1_Name,
                NickName = SurfaceLoad.Load1_NickName,
                Description = SurfaceLoad.Load1_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.CSPoint2))!, new CSPointParam()
            {
                Name = SurfaceLoad.Point2_Name,
                NickName = SurfaceLoad.Point2_NickName,
                Description = SurfaceLoad.Point2_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Load2))!, new Param_Number()
            {
                Name = SurfaceLoad.Load2_Name,
                NickName = SurfaceLoad.Load2_NickName,
                Description = SurfaceLoad.Load2_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.CSPoint3))!, new CSPointParam()
            {
                Name = SurfaceLoad.Point3_Name,
                NickName = SurfaceLoad.Point3_NickName,
                Description = SurfaceLoad.Point3_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Load3))!, new Param_Number()
            {
                Name = SurfaceLoad.Load3_Name,
                NickName = SurfaceLoad.Load3_NickName,
                Description = SurfaceLoad.Load3_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Multiplier))!, new Param_Number()
            {
                Name = SurfaceLoad.Multiplier_Name,
                NickName = SurfaceLoad.Multiplier_NickName,
                Description = SurfaceLoad.Multiplier_Description,
                Access = GH_ParamAccess.item
            }));
            return parameters;
        }

        /// <summary>
        /// Cached drawing data for one load: arrow shafts with their labels, a bounding box grown
        /// as shafts are added, and up to three offset meshes.
        /// </summary>
        public class SurfaceLoadDisplayProxy : LoadDisplayProxy {

            /// <summary>
            /// One arrow. Line runs from the offset tail to the tip on the loaded surface, and
            /// Value is the number printed beside it.
            /// </summary>
            public struct Shaft {
                public Line Line { get; }
                public double Value { get; }

                public Shaft(Line line, double value) {
                    Line = line;
                    Value = value;
                }
            }

            public IReadOnlyList<Shaft> Shafts => shafts;
            private readonly List<Shaft> shafts = new List<Shaft>();

            /// <summary>
            /// Kept as a field, so Union in AddShaft mutates this struct in place; a property
            /// getter would hand Union a copy and the box would never grow. It starts empty, so the
            /// first point added defines it.
            /// </summary>
            public BoundingBox BoundingBox = BoundingBox.Empty;

            public SurfaceLoadDisplayProxy( double globalScalingFactorUsed ) : base( globalScalingFactorUsed ) { }

            /// <summary>
            /// Offset copy of the loaded mesh for each axis, with its label text and label
            /// position. A slot stays null when its uniform component is zero, and the linear case
            /// fills only surfaceZ.
            /// </summary>
            public Mesh? surfaceX { get; set; }
            public string? valueX { get; set; }
            public Point3d valuePosX { get; set; }
            public Mesh? surfaceY { get; set; }
            public string? valueY { get; set; }
            public Point3d valuePosY { get; set; }
            public Mesh? surfaceZ { get; set; }
            public string? valueZ { get; set; }
            public Point3d valuePosZ { get; set; }



            /// <summary>
            /// Records the shaft and grows BoundingBox by both of its ends, so ClippingBox covers
            /// every arrow. The meshes themselves are not added to the box.
            /// </summary>
            public void AddShaft( Shaft shaft ) {
                shafts.Add(shaft);
                BoundingBox.Union(shaft.Line.From);
                BoundingBox.Union(shaft.Line.To);
            }
            /// <summary>
            /// The scaling factor times the base scale of 50, without the load's own Multiplier.
            /// For example, a factor of 0.02 gives 1 model unit per kN/m2.
            /// </summary>
            public double DisplayForceMultiplierUsed => GlobalScalingFactorUsed * _baseScale;
        }

        /// <summary>
        /// Null means stale. The Value setter clears it, and DisplayProxy rebuilds it lazily.
        /// </summary>
        private SurfaceLoadDisplayProxy? _displayProxy;
        private SurfaceLoadDisplayProxy DisplayProxy {
            get {
                // Rebuilds when nothing is cached or when the global ScalingFactor has changed
                // since the proxy was built, so a new scale rescales all arrows on the next draw.
                if( _displayProxy == null || _displayProxy.GlobalScalingFactorUsed != LoadDisplayProxy.ScalingFactor ) {
                    CalculateDisplayProxy();
                    // CalculateDisplayProxy returns without assigning when the polygon is missing,
                    // the model is invalid, or the polygon does not mesh to exactly one piece.
                    // With nothing cached, an empty proxy stamped with the current factor is
                    // stored, so drawing gets no shafts and the null-forgiving return below holds.
                    _displayProxy ??= new SurfaceLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);
                }
                return _displayProxy!;
            }
        }

        /// <summary>
        /// Every assignment, including the ones in the constructors, drops the cached proxy so the
        /// arrows are recomputed from the new model.
        /// </summary>
        public override SurfaceLoadModel? Value {
            get => base.Value;
            set {
                _displayProxy = null;
                base.Value = value;
            }
        }

        /// <summary>
        /// Base display length per unit of load, applied before the global scaling factor and the
        /// load multiplier.
        /// </summary>
        const double _baseScale = 50;

        public SurfaceLoadType() {
            Value = null; //Setter to also clear the displayproxy
        }

        public SurfaceLoadType( SurfaceLoadModel? value ) {
            Value = value;
        }

        /// <summary>
        /// Assigns the same model object rather than a copy and does not carry Preview over. The
        /// new instance builds its own proxy.
        /// </summary>
        public SurfaceLoadType( SurfaceLoadType source ) {
            Value = source.Value;
        }

        public override IGH_Goo? Duplicate() {
            return new SurfaceLoadType(this);
        }

        /// <summary>
        /// Declines every cast requested at this level.
        /// </summary>
        protected override bool CastToDerived<Q>( ref Q target ) {
            return false;
        }

        /// <summary>
        /// Without Preview, draws one labelled arrow per shaft and then each offset mesh shaded
        /// with transparency 0.3. With Preview, draws only the preview's wires, one pixel thicker,
        /// and only when mesh-edge preview is switched on in Grasshopper's settings.
        /// </summary>
        protected override void DrawViewportWiresDerived( GH_PreviewWireArgs args, Color color ) {
            if( Preview == null ) {
                var shaftNr = 0;

                foreach( var shaft in DisplayProxy.Shafts ) {
                    // The arrowhead has a screen size of 0 and a relative size of 0.3, so heads
                    // scale with shaft length.
                    args.Pipeline.DrawArrow(shaft.Line, color, 0, 0.3);
                    // The label sits at the tail (Line.From), which is the offset end away from
                    // the surface.
                    args.Pipeline.Draw2dText(shaft.Value.ToString(Values.NumericFormat) + " kN/m2", color, shaft.Line.From, true, 16);
                    shaftNr++;
                }

                if( DisplayProxy.surfaceX != null ) {
                    args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceX, new DisplayMaterial(color,0.3));
                }

                if( DisplayProxy.surfaceY != null ) {
                    args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceY, new DisplayMaterial(color, 0.3));
                }

                if( DisplayProxy.surfaceZ != null ) {
                    args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceZ, new DisplayMaterial(color, 0.3));
                }
            } else {
                if( Grasshopper.CentralSettings.PreviewMeshEdges ) {
                    var previewArgs =
                        new GH_PreviewWireArgs(args.Viewport, args.Pipeline, Preview.Material.Diffuse,
                            args.Thickness + 1);

                    Preview.Wires.DrawViewportWires(previewArgs);
                }
            }
        }

        /// <summary>
        /// The mesh pass draws only Preview geometry. The load's shaded offsets are drawn in the
        /// wire pass instead.
        /// </summary>
        protected override void DrawViewportMeshesDerived( GH_PreviewMeshArgs args, Color color ) {
            if( Preview == null ) {
                return;
            }
            var previewArgs =
                new GH_PreviewMeshArgs(args.Viewport, args.Pipeline, Preview.Material, args.MeshingParameters);
            ((IGH_PreviewData)GH_Convert.ToGeometricGoo(Preview.Mesh)).DrawViewportMeshes(previewArgs);
        }

        /// <summary>
        /// Model units of offset per unit of load: Multiplier × ScalingFactor × 50. With Multiplier
        /// 1.5 and a factor of 0.01 this is 0.75, so a 2 kN/m2 load sits 1.5 units off the surface.
        /// Value is read without a null check; its only callers run after CalculateDisplayProxy has
        /// ruled out a null model.
        /// </summary>
        private double GetDisplayMultiplier() {
            return Value.Multiplier * LoadDisplayProxy.ScalingFactor * _baseScale;
        }

        public void CalculateDisplayProxy() {
            // Bails out on a null model, a missing polygon or an invalid model, leaving
            // _displayProxy untouched.
            if( Value?.Polygon == null || Value.IsValid() == false ) {
                return;
            }

            GH_Surface? surface = null;
            // The polygon is converted to a surface through its goo type. If that cast fails,
            // nothing is built.
            if( new CSPolygonType(Value.Polygon).CastTo(ref surface) ) {

                // Each mesh vertex becomes one arrow anchor, so these meshing settings decide how
                // many arrows appear.
                var unweldedMeshes = Mesh.CreateFromBrep(surface!.Value, new MeshingParameters(0, 100));
                // Only a single resulting mesh is drawn; zero or several meshes end the build
                // here.
                if( unweldedMeshes.Length != 1 ) {
                    return;
                }
                var mesh = unweldedMeshes[0];

                // The proxy is created only now, after meshing has succeeded. It is stamped with
                // the factor used for every offset below.
                _displayProxy = new SurfaceLoadDisplayProxy(Pangolin.DataTypes.LoadDisplayProxy.ScalingFactor);
                
                // Uniform load: each nonzero component gets its own offset copy of the surface and
                // its own arrows along that local axis.
                if( Value is UniformSurfaceLoad ) {
                    var load = (UniformSurfaceLoad)Value;
                    if( load.X != 0 ) {
                        var surfaceMesh = mesh.DuplicateMesh();
                        // The copy is shifted along local X by -load.X times the multiplier, the
                        // factor and 50, opposite to the load sign, so arrows drawn from the copy
                        // to the surface point the way the load acts. This product equals
                        // GetDisplayMultiplier, since the proxy's factor was just taken from
                        // ScalingFactor.
                        surfaceMesh.Transform(Transform.Translation((Value.LocalCoordinateSystem.X * -load.X * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * _baseScale)
                            .Vector3dToVector3d()));
                        var vertices1 = mesh.Vertices.ToPoint3dArray();
                        var vertices2 = surfaceMesh.Vertices.ToPoint3dArray();
                        // DuplicateMesh keeps vertex order, so Zip pairs each vertex with its
                        // shifted twin. Line(p2, p1) starts at the copy and ends on the surface.
                        var lines = vertices1.Zip(vertices2, (p1, p2) => new Line(p2,p1));
                        foreach( var line in lines ) {
                            // The label shows the factored load, not the scaled arrow length.
                            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, load.X * Value.Multiplier));
                        }

                        _displayProxy.valueX = (load.X * Value.Multiplier).ToString(Values.NumericFormat) + " kN/m2";
                        // lines is a lazy Zip, so First() enumerates it again. The label anchors
                        // at the offset end of the first vertex's arrow.
                        _displayProxy.valuePosX = lines.First().From;
                        _displayProxy.surfaceX = surfaceMesh;
                    }
                    // Same construction along local Y.
                    if( load.Y != 0 ) {
                        var surfaceMesh = mesh.DuplicateMesh();
                        surfaceMesh.Transform(Transform.Translation((Value.LocalCoordinateSystem.Y * -load.Y * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * _baseScale)
                            .Vector3dToVector3d()));
                        var vertices1 = mesh.Vertices.ToPoint3dArray();
                        var vertices2 = surfaceMesh.Vertices.ToPoint3dArray();
                        var lines = vertices1.Zip(vertices2, (p1, p2) => new Line(p2, p1));
                        foreach( var line in lines ) {
                            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, load.Y * Value.Multiplier));
                        }
                        _displayProxy.valueY = (load.Y * Value.Multiplier).ToString(Values.NumericFormat) + " kN/m2";
                        _displayProxy.valuePosY = lines.First().From;
                        _displayProxy.surfaceY = surfaceMesh;
                    }
                    if( load.Z != 0 ) {
                        var surfaceMesh = mesh.DuplicateMesh();
                        // Example: Z = -3, Multiplier 1 and factor 0.02 give 0.02 × 50 = 1, so the
                        // copy moves +3 along local Z and the arrows point down onto the surface.
                        surfaceMesh.Transform(Transform.Translation((Value.LocalCoordinateSystem.Z * -load.Z * GetDisplayMultiplier())
                            .Vector3dToVector3d()));
                        var vertices1 = mesh.Vertices.ToPoint3dArray();
                        var vertices2 = surfaceMesh.Vertices.ToPoint3dArray();
                        var lines = vertices1.Zip(vertices2, (p1, p2) => new Line(p2, p1));
                        foreach( var line in lines ) {
                            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, load.Z * Value.Multiplier));
                        }
                        _displayProxy.valueZ = (load.Z * Value.Multiplier).ToString(Values.NumericFormat) + " kN/m2";
                        _displayProxy.valuePosZ = lines.First().From;
                        _displayProxy.surfaceZ = surfaceMesh;
                    }
                } else if( Value is LinearSurfaceLoad ) {
                    // Linear load: the surface is deformed onto a plane through the offset corner
                    // points, and each vertex gets an arrow whose length encodes the interpolated
                    // value.
                    var load = (LinearSurfaceLoad)Value;

                    // Offsets for the plane always run along local Z, whatever LoadDirection says.
                    // LoadDirection only turns the arrows.
                    var normal = load.LocalCoordinateSystem.Z;
                    var surfaceMesh = mesh.DuplicateMesh();
                    // The bearing object's own coordinate system gives the in-plane axes for the
                    // Local_X and Local_Y cases. The cast throws if the object does not implement
                    // ILocalCoordinateSystem.
                    var plane = ((ILocalCoordinateSystem)load.LoadBearingObject).LocalCoordinateSystem.Value!.PlaneToPlane();
                    Plane loadPlane = Plane.Unset;
                    // Each corner point is offset along the normal by -Load × the display
                    // multiplier. A null point yields the default point through GetValueOrDefault.
                    var p1 = (load.Point1 + normal * -load.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    var p2 = (load.Point2 + normal * -load.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    // Stays Unset unless the three-point case runs, and that decides whether the
                    // third corner arrow is added at the end.
                    Point3d p3 = Point3d.Unset;

                    // The axis the corner arrows point along, taken from LoadDirection.
                    Vector3D dir1D = new Vector3D();
                    switch( load.LoadDirection ) {
                        case DalraVan.ModelObjects.Load.eAxis.X:
                            dir1D = load.LocalCoordinateSystem.X; break;
                        case DalraVan.ModelObjects.Load.eAxis.Y:
                            dir1D = load.LocalCoordinateSystem.Y; break;
                        case DalraVan.ModelObjects.Load.eAxis.Z:
                            dir1D = load.LocalCoordinateSystem.Z; break;
                    }

                    // Tails of the three corner arrows, offset along the load axis instead of the
                    // normal.
                    var ap1 = (load.Point1 + dir1D * -load.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    var ap2 = (load.Point2 + dir1D * -load.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    var ap3 = (load.Point3 + dir1D * -load.Load3 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();

                    // Builds loadPlane, the offset surface the mesh is projected onto. Any
                    // Distribution not listed here leaves it Unset.
                    switch( load.Distribution ) {
                        case eLinearityDirection.Local_X:
                            // Local_X: projects p2 onto the plane through p1 that is normal to the
                            // bearing Y axis, then adds a third point along Y. The plane contains
                            // the Y direction, so the offset stays constant along Y and changes
                            // linearly from p1 to p2. If p2 projects onto p1, the length is 0,
                            // newP3 equals p1, and the points span no plane.
                            var d1 = new Plane(p1, plane.YAxis);
                            var newP2 = d1.ClosestPoint(p2);
                            var newP3 = p1 + plane.YAxis * (p1 - newP2).Length;
                            loadPlane = new Plane(p1, newP2, newP3);
                            break;
                        case eLinearityDirection.Local_Y:
                            // Local_Y: the same construction with the bearing X axis, so the
                            // offset stays constant along X and varies across Y.
                            var d2 = new Plane(p1, plane.XAxis);
                            var newP2_2 = d2.ClosestPoint(p2);
                            var newP3_2 = p1 + plane.XAxis * (p1 - newP2_2).Length;
                            loadPlane = new Plane(p1, newP2_2, newP3_2);
                            break;
                        case eLinearityDirection.CustomPlaneBy3Pts:
                            // Recomputes p1 and p2 to the same offsets and adds p3, so the plane
                            // passes through all three offset corners.
                            p1 = (load.Point1 + normal * -load.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                            p2 = (load.Point2 + normal * -load.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                            p3 = (load.Point3 + normal * -load.Load3 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                            loadPlane = new Plane(p1, p2, p3);
                            break;
                    }

                    var lines = new List<SurfaceLoadDisplayProxy.Shaft>();
                    // Casts an infinite line from each vertex along the normal and moves the
                    // vertex to the point found from where the line meets loadPlane.
                    for( int i = 0; i < surfaceMesh.Vertices.Count; i++ ) {
                        var vertex = surfaceMesh.Vertices[i];
                        var line = new Line(vertex, normal.Vector3dToVector3d());
                        // intersection is the line parameter, negative when the plane lies behind
                        // the vertex along the normal. Line(vertex, normal) spans one normal
                        // length, so for a unit normal the parameter equals the signed distance.
                        var intersects = Rhino.Geometry.Intersect.Intersection.LinePlane(line, loadPlane, out var intersection);
                        if( intersects ) {
                            // A negative parameter flips both the move direction and the sign of
                            // the label.
                            bool changeSign = intersection < 0;
                            var pointOnPlane = line.PointAt(intersection);
                            Point3f newPoint= default(Point3f);
                            switch( load.LoadDirection ) {
                                case eAxis.X:
                                    // The vertex-to-plane distance is reapplied along the load
                                    // axis. The label is the distance ÷ the display multiplier,
                                    // negated when the plane is in front. Example: a plane 2 units
                                    // ahead along the normal, Multiplier 1 and factor 0.02 give
                                    // -2, matching a corner Load of -2.
                                    var valueToMove = (pointOnPlane - vertex).Length * load.LocalCoordinateSystem.X * (changeSign ? -1 : 1);
                                    var loadDisplayValue = valueToMove.Length / GetDisplayMultiplier() * (changeSign ? 1 :-1 );
                                    // For X and Y, the shifted point replaces the plane hit, so
                                    // both the arrow tail and the moved mesh vertex use the point
                                    // moved along that axis.
                                    pointOnPlane = new Point3d(vertex.X, vertex.Y, vertex.Z) + ((Vector3D)valueToMove).Vector3dToVector3d();
                                    lines.Add(new SurfaceLoadDisplayProxy.Shaft(new Line(pointOnPlane, vertex),loadDisplayValue));
                                    break;
                                case eAxis.Y:
                                    var valueToMove2 = (pointOnPlane - vertex).Length * load.LocalCoordinateSystem.Y * (changeSign ? -1 : 1);
                                    var loadDisplayValue2 = valueToMove2.Length / GetDisplayMultiplier() * (changeSign ? 1 : -1);
                                    pointOnPlane = new Point3d(vertex.X, vertex.Y, vertex.Z) + ((Vector3D)valueToMove2).Vector3dToVector3d();
                                    lines.Add(new SurfaceLoadDisplayProxy.Shaft(new Line(pointOnPlane, vertex), loadDisplayValue2));
                                    break;
                                // Z keeps the plane hit itself as the tail, since the load axis
                                // matches the line direction.
                                case eAxis.Z:
                                    var valueToMove3 = (pointOnPlane - vertex).Length * load.LocalCoordinateSystem.Z * (changeSign ? -1 : 1);
                                    var loadDisplayValue3 = valueToMove3.Length / GetDisplayMultiplier() * (changeSign ? 1 : -1);
                                    lines.Add(new SurfaceLoadDisplayProxy.Shaft(new Line(pointOnPlane, vertex), loadDisplayValue3));
                                    break;
                            }
                            // Mesh vertices are single precision, so the moved position is
                            // narrowed to float.
                            newPoint = new Point3f((float)pointOnPlane.X, (float)pointOnPlane.Y, (float)pointOnPlane.Z);
                            surfaceMesh.Vertices[i] = newPoint;
                        } else {
                            // If a vertex's line misses the plane, for example when it runs
                            // parallel to it, the whole build is abandoned. The proxy created
                            // above then keeps no shafts and no mesh.
                            return;
                        }      
                    }
                    // Normals are rebuilt because the vertices moved; shading would otherwise use
                    // the normals of the flat mesh.
                    surfaceMesh.RebuildNormals();

                    // The linear case reuses the surfaceZ slot, so it is drawn like a uniform Z
                    // surface.
                    _displayProxy.surfaceZ = surfaceMesh;

                    foreach( var line in lines ) {
                        _displayProxy.AddShaft(line);
                    }
                    // Corner arrows run from the load-axis tails to the model points and are
                    // labelled with the factored load. The third arrow is added only in the
                    // three-point case, where p3 was set.
                    _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Line(ap1, load.Point1.GetValueOrDefault().Point3dToPoint3d()),load.Load1 * Value.Multiplier));
                    _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Line(ap2, load.Point2.GetValueOrDefault().Point3dToPoint3d()), load.Load2 * Value.Multiplier));
                    if( p3!=Point3d.Unset) {
                        _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Line(ap3, load.Point3.GetValueOrDefault().Point3dToPoint3d()), load.Load3 * Value.Multiplier));
                    }
                }
            }
        }

        public override string TypeName => SurfaceLoad.SurfaceLoadNick; 
        public override string TypeDescription => SurfaceLoad.SurfaceLoadName;
        /// <summary>
        /// Reading this triggers the lazy proxy build, so the clipping box covers every arrow even
        /// before the first draw.
        /// </summary>
        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;
        public override BoundingBox ClippingBox => Boundingbox;
        /// <summary>
        /// When set, drawing shows this geometry instead of the load arrows.
        /// </summary>
        public PrewiableGeometry? Preview { get; set; }
}
}
