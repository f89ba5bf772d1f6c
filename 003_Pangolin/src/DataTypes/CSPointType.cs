/*
 * Wraps a model node as Grasshopper point goo. Parameters() reflects the node's layer and X, Y and
 * Z coordinates into Grasshopper parameter descriptors. CastFrom accepts Grasshopper points,
 * support points and any other goo that can become a CSPointType or a GH_Point, trying these in a
 * fixed order before it falls back to the base class. Outgoing casts only yield GH_Point, and
 * drawing shows the node as a single viewport point.
 */
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.ModelObjects.Geometry;
using System.Collections.Generic;

namespace Pangolin.DataTypes
{
    public class CSPointType 
        : BaseCSLayeredType<DalraVan.ModelObjects.Geometry.Node>
    {
        #region Parameter definition

        #region Input / Output parameters
        /// <summary>
        /// Built fresh on each call, in the order layer, X, Y, Z; the layer uses item access, while
        /// the three coordinate parameters use list access.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            List<NorroRexPropertyParameter> retval = new List<NorroRexPropertyParameter>();

            // Layer selector
            retval.Add(new NorroRexPropertyParameter(typeof(Node).GetProperty(nameof(Value.Layer)),
                new CSLayerParam()
                {
                    Name = Resources.Strings.Geometry.Node.LayerParam_Name,
                    NickName = Resources.Strings.Geometry.Node.LayerParam_NickName,
                    Description = Resources.Strings.Geometry.Node.LayerParam_Desc,
                    Access = GH_ParamAccess.item,
                }));

            // Coordinate parameters take lists rather than single numbers.
            retval.Add(new NorroRexPropertyParameter(typeof(Node).GetProperty(nameof(Value.X)),
                new Param_Number()
                {
                    Name = Resources.Strings.Geometry.Node.X_Name,
                    NickName = Resources.Strings.Geometry.Node.X_Nick,
                    Description = Resources.Strings.Geometry.Node.X_Description,
                    Access = GH_ParamAccess.list
                }));

            retval.Add(new NorroRexPropertyParameter(typeof(Node).GetProperty(nameof(Value.Y)),
                new Param_Number()
                {
                    Name = Resources.Strings.Geometry.Node.Y_Name,
                    NickName = Resources.Strings.Geometry.Node.Y_Nick,
                    Description = Resources.Strings.Geometry.Node.Y_Description,
                    Access = GH_ParamAccess.list
                }));

            retval.Add(new NorroRexPropertyParameter(typeof(Node).GetProperty(nameof(Value.Z)),
                new Param_Number()
                {
                    Name = Resources.Strings.Geometry.Node.Z_Name,
                    NickName = Resources.Strings.Geometry.Node.Z_Nick,
                    Description = Resources.Strings.Geometry.Node.Z_Description,
                    Access = GH_ParamAccess.list
                }));

            return retval;
        }	
        #endregion

        #endregion

        #region Constructor

        public CSPointType()
        {
            this.Value = null;
        }

        public CSPointType(DalraVan.ModelObjects.Geometry.Node cSPoint3d)
        {
            this.Value = cSPoint3d;
        }

        public CSPointType(CSPointType source)
        {
            this.Value = source.Value;
        }

        #endregion

        public override IGH_Goo Duplicate() => new CSPointType(this);

        /// <summary>
        /// Only GH_Point is produced here; all other targets report false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Point))
            {
                var x = new GH_Point(new Rhino.Geometry.Point3d(this.Value.Value.X, this.Value.Value.Y, this.Value.Value.Z));
                target = (Q)(object)x;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries the sources from the most specific to the most general; each successful branch
        /// replaces Value with a model node and returns true at once.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is GH_Point gH_Point)
            {
                // A Grasshopper point becomes a new model node at the same coordinates.
                this.Value = new Node(Adapter.Point3dToPoint3d(gH_Point.Value));
                return true;
            }

            if (source is SupportPointType csSupportPoint)
            {
                // Takes the point held by the support point instead of building a new node.
                this.Value = csSupportPoint.Value.CSPoint;
                return true;
            }

            // Other goo is first asked to cast to CSPointType; failing that, it is asked for a
            // GH_Point, and only then does a fresh GH_Point try to cast from the goo. The
            // assignment inside the condition makes ghPoint hold that fresh point in the last
            // case.
            if (source is IGH_Goo ghooObject)
            {
                if (ghooObject.CastTo(out CSPointType? csPointType))
                {
                    this.Value = csPointType!.Value;
                    return true;

                }
                else if (ghooObject.CastTo(out GH_Point? ghPoint) || (ghPoint = new GH_Point()).CastFrom(ghooObject))
                {
                    this.Value = new Node(Adapter.Point3dToPoint3d(ghPoint!.Value));
                    return true;
                }
            }

            // Only reached when none of the cases above converted the source.
            return base.CastFrom(source);
        }

        #region type properties

        public override string TypeName
            => Resources.Strings.Param.PointParam.Point_Nick;

        public override string TypeDescription
            => Resources.Strings.Param.PointParam.Point_Name;

        /// <summary>
        /// A default-constructed box, not one computed from the node's position.
        /// </summary>
        public override BoundingBox Boundingbox => new Rhino.Geometry.BoundingBox();

        public DalraVan.ModelObjects.General.Layer Layer => this.Value.Layer as DalraVan.ModelObjects.General.Layer;
        #endregion

        public override string ToString() => this.Value.ToString();

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawPoint(Adapter.Point3dToPoint3d(this.Value.Value), args.Color);
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
        }
    }
}
