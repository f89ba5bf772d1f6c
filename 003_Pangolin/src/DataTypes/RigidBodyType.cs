/*
 * Wraps a RigidBody as Grasshopper data and previews it as thick curves, one for each edge that
 * converts to a curve. The curves and their combined bounding box are collected once, on first
 * use, into a private display proxy filled by CreateDisplayProxy. Drawing, Boundingbox and
 * ClippingBox all read from that proxy. Only the Name property is exposed to components, and
 * CastToDerived offers no extra conversions.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Rhino.Geometry;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;
using System.Reflection;
using RigidBodyResource = Pangolin.Resources.Strings.Struct.RigidBody;

namespace Pangolin.DataTypes
{
    public class RigidBodyType : BaseCSType<RigidBody>, IGH_PreviewData
    {
        #region Parameters
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(RigidBody).GetProperty(nameof(RigidBody.Name)),
                    new Param_String()
                    {
                        Name = RigidBodyResource.Name_Name,
                        NickName = RigidBodyResource.Name_NickName,
                        Description = RigidBodyResource.Name_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));

            return parameters;
        }
        #endregion

        private RigidBodyDisplayProxy _displayProxy;
        /// <summary>
        /// Built on first access and then kept, so it reflects Value as it was at that moment.
        /// </summary>
        private RigidBodyDisplayProxy DisplayProxy
        {
            get
            {
                if (_displayProxy == null)
                {
                    CreateDisplayProxy();
                }
                return _displayProxy;
            }
        }

        public RigidBodyType() : base()
        {
            Value = null;
        }

        public RigidBodyType(RigidBody value) : base()
        {
            Value = value;
        }

        public RigidBodyType(RigidBodyType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new RigidBodyType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Rigid body edges are drawn at five times the preview's default line thickness.
            var lineThickness = args.Thickness * 5;
            foreach (var line in DisplayProxy.Curves)
            {
                args.Pipeline.DrawCurve(line, args.Color, lineThickness);
            }
        }

        /// <summary>
        /// Left empty, so rigid bodies show only wires and no shaded geometry.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }

        public override string TypeName => RigidBodyResource.RigidBodyNick;

        public override string TypeDescription => RigidBodyResource.RigidBodyName;

        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;

        public BoundingBox ClippingBox => Boundingbox;

        private void CreateDisplayProxy()
        {
            // The proxy is assigned before the validity check. A null or invalid body therefore
            // still gets an empty proxy, and the getter does not retry on later accesses.
            _displayProxy = new RigidBodyDisplayProxy();

            // Exit for invalid rigid bodies
            if (!Value?.IsValid() ?? true) { return; }

            foreach (var edge in Value.Items)
            {
                GH_Curve curve = null;
                // Edges that do not convert to a curve are skipped without notice.
                if (new CSEdgeType(edge).CastTo(ref curve))
                {
                    _displayProxy.AddCurve(curve.Value);
                }
            }
        }

        private class RigidBodyDisplayProxy
        {
            private List<Curve> _curves { get; } = new List<Curve>();

            public IReadOnlyList<Curve> Curves => _curves;

            /// <summary>
            /// A public field rather than a property, so AddCurve can update it in place.
            /// </summary>
            public BoundingBox BoundingBox = BoundingBox.Empty;

            public void AddCurve(Curve curve)
            {
                _curves.Add(curve);
                // Grows the stored total box so it includes each added curve.
                BoundingBox.Union(curve.GetBoundingBox(false));
            }
        }
    }
}
