/*
 * Wraps a model line as Grasshopper goo and converts it to Rhino lines and curves for casting and
 * viewport preview. Parameters() reflects the line's layer, start node and end node into
 * Grasshopper parameter descriptors. Casting, the bounding box and drawing all read the start and
 * end node coordinates, so a line missing either node cannot be converted or drawn. Through the
 * ICSEdgeType interface it also serves as the concrete wrapper that CSEdgeType delegates to.
 */
using NorroRex.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.ModelObjects.Geometry;
using System.Collections.Generic;
using System.Drawing;

namespace Pangolin.DataTypes
{
    public class CSLineType 
        : BaseCSLayeredType<DalraVan.ModelObjects.Geometry.Line>, ICSEdgeType, 
        IGH_PreviewData
    {
        #region Parameter definition

        #region Input / Output parameters
        /// <summary>
        /// Built fresh on each call, in the order layer, start node, end node; each entry ties a
        /// model Line property, looked up by name, to a Grasshopper parameter of item access.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
           List< NorroRexPropertyParameter> retval = new List<NorroRexPropertyParameter>();

            // Layer selector
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Line).GetProperty(nameof(Value.Layer)),
                new CSLayerParam()
                {
                    Name = Resources.Strings.Geometry.Line.LayerParam_Name,
                    NickName = Resources.Strings.Geometry.Line.LayerParam_NickName,
                    Description = Resources.Strings.Geometry.Line.LayerParam_Desc,
                    Access = GH_ParamAccess.item,
                }));

            // Start node
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Line).GetProperty(nameof(Value.StartNode)), new CSPointParam
            {
                Name = Resources.Strings.Geometry.Line.StartPoint_Name,
                NickName = Resources.Strings.Geometry.Line.StartPoint_NickName,
                Description = Resources.Strings.Geometry.Line.StartPoint_Description,
                Access = GH_ParamAccess.item,
            }));

            // End node
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Line).GetProperty(nameof(Value.EndNode)), new CSPointParam
            {
                Name = Resources.Strings.Geometry.Line.EndPoint_Name,
                NickName = Resources.Strings.Geometry.Line.EndPoint_NickName,
                Description = Resources.Strings.Geometry.Line.EndPoint_Description,
                Access = GH_ParamAccess.item,
            }));

            return retval;
        }
        #endregion

        #endregion

        /// <summary>
        /// Lets CSEdgeType read the line as a general edge through the interface.
        /// </summary>
        DalraVan.ModelObjects.Geometry.IEdge ICSEdgeType.Value => this.Value;

        #region Constructor

        public CSLineType()
        {
            this.Value = null;
        }

        public CSLineType(DalraVan.ModelObjects.Geometry.Line cSLine)
        {
            this.Value = cSLine;
        }

        /// <summary>
        /// Used by Duplicate; the new wrapper gets the source's Value.
        /// </summary>
        public CSLineType(CSLineType source)
        {
            this.Value = source.Value;
        }

        #endregion

        public override IGH_Goo Duplicate() => new CSLineType(this);

        /// <summary>
        /// Supports casts to itself, to the generic edge wrapper, to GH_Line and to GH_Curve; false
        /// tells the caller that no conversion happened.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSLineType))
            {
                target = (Q)(object)(this);
                return true;
            }

            if (typeof(Q) == typeof(CSEdgeType))
            {
                target = (Q)(object)(new CSEdgeType(this.Value));
                return true;
            }

            if (typeof(Q) == typeof(GH_Line))
            {
                // Builds the Rhino line from the six node coordinates, start first, so the
                // direction of the Grasshopper line follows the model line.
                var x = new GH_Line(new Rhino.Geometry.Line(
                    this.Value.StartNode.Value.X,
                    this.Value.StartNode.Value.Y,
                    this.Value.StartNode.Value.Z,
                    this.Value.EndNode.Value.X,
                    this.Value.EndNode.Value.Y,
                    this.Value.EndNode.Value.Z));

                target = (Q)(object)x;
                return true;
            }

            // Reuses the GH_Line cast and lets GH_Curve convert that line, so both casts share one
            // geometry.
            if (typeof(Q) == typeof(GH_Curve))
            {
                GH_Line arcLine = new GH_Line();
                this.CastTo(ref arcLine);
                GH_Curve target2 = new GH_Curve();
                target2.CastFrom(arcLine);
                target = (Q)(object)target2;
                return true;
            }


            return false;
        }

        #region type properties

        public override string TypeName
            => Resources.Strings.Geometry.Line.Line_Nick;

        public override string TypeDescription
            => Resources.Strings.Geometry.Line.Line_Name;

        /// <summary>
        /// Box around the two end nodes, grown by 1 in every direction. For a start at (0,0,0) and
        /// an end at (10,0,0) it spans (-1,-1,-1) to (11,1,1).
        /// </summary>
        public override BoundingBox Boundingbox
        {
            get
            {
                var pt1 = this.Value.StartNode.Value;
                var pt2 = this.Value.EndNode.Value;

                var x = new Rhino.Geometry.BoundingBox(new Rhino.Geometry.Point3d[]
                {
                    Adapter.Point3dToPoint3d(pt1),
                    Adapter.Point3dToPoint3d(pt2)
                });

                x.Inflate(1);

                return x;
            }
        }

        /// <summary>
        /// Null when the model layer is not of this Layer class.
        /// </summary>
        public DalraVan.ModelObjects.General.Layer Layer => this.Value.Layer as DalraVan.ModelObjects.General.Layer;
        #endregion

        public override string ToString() => this.Value.ToString();

        #region Draw
        /// <summary>
        /// Draws the same segment that the GH_Line cast produces.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawLine(new Rhino.Geometry.Line(
                    this.Value.StartNode.Value.X,
                    this.Value.StartNode.Value.Y,
                    this.Value.StartNode.Value.Z,
                    this.Value.EndNode.Value.X,
                    this.Value.EndNode.Value.Y,
                    this.Value.EndNode.Value.Z)
                , args.Color);
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
        }
        #endregion

        /// <summary>
        /// Hands the model line itself, not the wrapper, to the serializer.
        /// </summary>
        public void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this.Value);
        }
    }
}
