/*
 * Holds any model edge behind one Grasshopper type by keeping a concrete wrapper, CSLineType or
 * CSArcType, chosen from the edge's runtime type. Value reads through that wrapper and setting
 * Value rebuilds it, so casting, text, drawing and bounds all pass on to the concrete type.
 */
using NorroRex.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Rhino.Geometry;
using System;

namespace Pangolin.DataTypes
{
    public class CSEdgeType
        : BaseCSLayeredType<DalraVan.ModelObjects.Geometry.IEdge>
    {
        /// <summary>
        /// The only state; null when no edge is set.
        /// </summary>
        private ICSEdgeType _concreteType;

        public override DalraVan.ModelObjects.Geometry.IEdge Value
        { 
            get => _concreteType?.Value;
            set
            {
                // Setting null clears the wrapper; any other edge goes through CreateCSEdgeType
                // and may throw for edge kinds it does not know.
                _concreteType = value == null ? null : CreateCSEdgeType(value);
            }
        }

        #region Constructors

        public CSEdgeType() { }

        public CSEdgeType(DalraVan.ModelObjects.Geometry.IEdge value)
        {
            this.Value = value;
        }

        public CSEdgeType(CSEdgeType source)
        {
            this.Value = source.Value;
        }

        #endregion

        public override IGH_Goo Duplicate() => new CSEdgeType(this);


        #region type properties

        public override string TypeName
            => Resources.Strings.Struct.Edge.Edge_Nick;

        public override string TypeDescription
            => Resources.Strings.Struct.Edge.Edge_Description;

        /// <summary>
        /// Gives an empty box while no edge is set, instead of reading from a null wrapper.
        /// </summary>
        public override BoundingBox Boundingbox => this._concreteType?.ClippingBox ?? Rhino.Geometry.BoundingBox.Empty;

        #endregion

        /// <summary>
        /// These delegating members assume that a value has been set, since they dereference the
        /// wrapper without a null check.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
            => this._concreteType.CastTo(ref target);

        public override string ToString() => this._concreteType.ToString();

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            this._concreteType.DrawViewportWires(args);
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
        }



        /// <summary>
        /// Maps a model Line to CSLineType and a model Arc to CSArcType; any other edge type throws
        /// NotImplementedException naming that type.
        /// </summary>
        public static ICSEdgeType CreateCSEdgeType(DalraVan.ModelObjects.Geometry.IEdge edge)
        {
            if (edge is DalraVan.ModelObjects.Geometry.Line cSLine)
            {
                return new CSLineType(cSLine);
            }
            else if (edge is DalraVan.ModelObjects.Geometry.Arc cSArc)
            {
                return new CSArcType(cSArc);
            }
            else
            {
                throw new NotImplementedException("Type is not implemented correctly as a ICSEdgeType: " + edge.GetType().ToString());
            }
        }

    }
}
