/*
 * Wraps a diaphragm model object for Grasshopper and exposes its name and load transfer surface as
 * property parameters. Its preview is a surface proxy plus a diamond sign with arrows. Setting
 * Value asks the cast for a GH_Surface; CastToDerived answers by wrapping the load transfer
 * surface, and the result is kept as the proxy used for meshes, wires and bounds. The sign
 * geometry is static, shared by every instance, and rebuilt whenever ScaleFactor is set. Each wire
 * draw maps the sign onto the local plane of the load transfer surface polygon.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;
using System.Linq;
using static Pangolin.Resources.Strings.Struct.Diaphragm;

namespace Pangolin.DataTypes
{
    public class DiaphragmType : BaseCSType<Diaphragm>, IGH_PreviewData
    {
        /// <summary>
        /// Static backing for ScaleFactor, so one scale applies to every diaphragm preview.
        /// </summary>
        static double _scaleFactor = 1.0;
        /// <summary>
        /// The sign is authored in the unit square, and this plane sits at its centre. Scaling and
        /// the plane-to-plane mapping both pivot here, so the sign's centre lands on the target
        /// plane's origin.
        /// </summary>
        static Plane SignBasePlane { get; } = new(new Point3d(0.5, 0.5, 0), Vector3d.ZAxis);

        /// <summary>
        /// Display Proxy
        /// </summary>
        GH_Surface surfaceDisplayProxy;

        /// <summary>
        /// Pairs Diaphragm properties, found by reflection, with Grasshopper parameters: Name
        /// becomes a string item and LoadTransferSurface becomes a load transfer surface item. Each
        /// call returns a new list.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>
            {
                new (typeof(Diaphragm).GetProperty(nameof(Diaphragm.Name)),
                    new Param_String
                    {
                        Name = Name_Name,
                        NickName = Name_NickName,
                        Description = Name_Description,
                        Access = GH_ParamAccess.item
                    }),
                new (typeof(Diaphragm).GetProperty(nameof(Diaphragm.LoadTransferSurface)),
                    new CSLoadTransferSurfaceParam
                    {
                        Name = LoadTransSurf_Name,
                        NickName = LoadTransSurf_NickName,
                        Description = LoadTransSurf_Description,
                        Access = GH_ParamAccess.item
                    })
            };
            return parameters;
        }

        public override Diaphragm Value
        {
            get => base.Value; set
            {
                base.Value = value;
                // The proxy field is assigned only when the cast succeeds. On failure the proxy
                // from an earlier value remains.
                GH_Surface surfaceDisplayProxyOld = null;
                if (CastTo<GH_Surface>(out surfaceDisplayProxyOld))
                    this.surfaceDisplayProxy = surfaceDisplayProxyOld;
            }
        }

        BoundingBox _boundingBox = BoundingBox.Unset;
        public DiaphragmType() : base() { Value = null; }
        public DiaphragmType(Diaphragm value) : base() { Value = value; }
        public DiaphragmType(DiaphragmType source) : base() { Value = source.Value; }

        public override IGH_Goo Duplicate() => new DiaphragmType(this);

        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (Value == null) return false;
            // Any target that LoadTransferSurfaceType can cast to is therefore accepted here as
            // well.
            return new LoadTransferSurfaceType(Value.LoadTransferSurface).CastTo(out target);
        }
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Show the sign
            _boundingBox = BoundingBox.Unset;
            foreach (var line in Lines)
            {
                // Converts the polygon's local coordinate system to a Rhino plane and maps the
                // sign from SignBasePlane onto it.
                Transform transform = Transform.PlaneToPlane(SignBasePlane, Adapter.PlaneToPlane(Value.LoadTransferSurface.Polygon.LocalCoordinateSystem.Value));
                Line signLine = line;
                signLine.Transform(transform);
                // Starting from Unset, the two unions grow the box to cover every transformed sign
                // endpoint.
                _boundingBox.Union(signLine.From);
                _boundingBox.Union(signLine.To);

                args.Pipeline.DrawLine(signLine, System.Drawing.Color.Black);
            }

            // Plot the display proxy
            surfaceDisplayProxy?.DrawViewportWires(args);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            surfaceDisplayProxy?.DrawViewportMeshes(args);
        }
        public override string TypeName => DiaphragmNick;

        public override string TypeDescription => DiaphragmName;

        /// <summary>
        /// Only the proxy surface contributes; the sign lines are not included, and the result is
        /// empty without a proxy.
        /// </summary>
        public BoundingBox Boundingbox => surfaceDisplayProxy?.Boundingbox ?? BoundingBox.Empty;

        public BoundingBox ClippingBox => Boundingbox;

        public static double ScaleFactor
        {
            get => _scaleFactor;
            set
            {
                // Regenerating Lines here means the new scale appears on the next draw of every
                // instance.
                _scaleFactor = value;
                Lines = GetScaledSignLines(_scaleFactor);
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so _scaleFactor is already 1.0 when this first
        /// build runs.
        /// </summary>
        public static IEnumerable<Line> Lines { get; set; } = GetScaledSignLines(ScaleFactor);

        private static IEnumerable<Line> GetScaledSignLines(double scale)
        {
            // Scales uniformly about the sign centre by ScaleFactor × 500. With the default of 1.0
            // the unit-square sign becomes 500 units wide, and the corner (0.5, 0) moves to (0.5,
            // -249.5).
            Transform transform = Transform.Scale(SignBasePlane.Origin, ScaleFactor * 500);

            // The diamond touches the midpoints of the unit square's sides. Each arrow is a long
            // diagonal plus a short head segment.
            var lines = new List<Line>()
                {
                // Outer diamond
                    new Line(new Point3d(0.5, 0, 0), new Point3d(1, 0.5, 0)),
                    new Line(new Point3d(1, 0.5, 0), new Point3d(0.5, 1, 0)),
                    new Line(new Point3d(0.5, 1, 0), new Point3d(0, 0.5, 0)),
                    new Line(new Point3d(0 , 0.5, 0), new Point3d(0.5, 0, 0)),
                // Inner Arrows
                    // From left to right downwards
                    new Line(new Point3d(0.242, 0.409, 0), new Point3d(0.592, 0.759, 0)),
                    new Line(new Point3d(0.592, 0.759, 0), new Point3d(0.542, 0.759, 0)),
                    // From right to left downwards.
                    new Line(new Point3d(0.409, 0.242, 0), new Point3d(0.759, 0.592, 0)),
                    new Line(new Point3d(0.409, 0.242, 0), new Point3d(0.459, 0.242, 0)),
                    // From left to right upwards
                    new Line(new Point3d(0.592, 0.242, 0), new Point3d(0.242, 0.592, 0)),
                    new Line(new Point3d(0.242, 0.592, 0), new Point3d(0.242, 0.542, 0)),
                    // From right to left upwards
                    new Line(new Point3d(0.759, 0.409, 0), new Point3d(0.409, 0.759, 0)),
                    new Line(new Point3d(0.759, 0.409, 0), new Point3d(0.759, 0.459, 0))
                };
            // Line is a struct, so Transform changes only the local copy, and the result must be
            // written back into the list.
            for (int i = 0; i < lines.Count; i++)
            {
                Line tmp = lines[i];
                tmp.Transform(transform);
                lines[i] = tmp;
            }
            return lines;
        }
    }
}
