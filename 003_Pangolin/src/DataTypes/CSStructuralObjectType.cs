/*
 * Wraps a structural model object for Grasshopper by choosing a concrete wrapper (beam or plate)
 * each time Value is set. Value access, casting, text, bounds and viewport drawing are then all
 * forwarded to that wrapper. Before any value is assigned the wrapper is unset, and Boundingbox
 * reports an empty box in that state.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Resources.Strings.Param;
using Rhino.Geometry;
using System;

namespace Pangolin.DataTypes
{
    public class CSStructuralObjectType : BaseCSLayeredType<DalraVan.ModelObjects.Structural.IStructuralObject>
    {
        /// <summary>
        /// Concrete wrapper chosen by CreateCSStructuralObjectType; the getter of Value reads back
        /// through it.
        /// </summary>
        IStructuralObjectType _concreteType;
        public override DalraVan.ModelObjects.Structural.IStructuralObject Value
        {
            get => _concreteType.Value;
            set
            {
                // Assigning builds a new wrapper instead of updating the current one, so a Beam
                // value can be followed by a Plate value.
                _concreteType = CreateCSStructuralObjectType(value);
            }
        }

        public CSStructuralObjectType() : base() { }
        public CSStructuralObjectType(DalraVan.ModelObjects.Structural.IStructuralObject value) : base()
        {
            Value = value;
        }
        /// <summary>
        /// Rebuilds a fresh wrapper through the Value setter from the source's current value.
        /// </summary>
        public CSStructuralObjectType(CSStructuralObjectType source) : base()
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate() => new CSStructuralObjectType(this);

        public override string TypeName => StructuralObjectParam.StructuralObjectNick;
        public override string TypeDescription => StructuralObjectParam.StructuralObjectDesc;
        /// <summary>
        /// Uses the wrapper's clipping box, and falls back to BoundingBox.Empty when no value has
        /// been set.
        /// </summary>
        public override BoundingBox Boundingbox => _concreteType?.ClippingBox ?? BoundingBox.Empty;

        protected override bool CastToDerived<Q>(ref Q target) => _concreteType.CastTo(ref target);

        public override string ToString() => _concreteType.ToString();

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args) => _concreteType.DrawViewportWires(args);

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args) => _concreteType.DrawViewportMeshes(args);

        /// <summary>
        /// Dispatches on the runtime type: a Beam gives a BeamType, a Plate gives a PlateType, and
        /// any other type throws NotImplementedException naming that type. A null argument fails
        /// both tests, so GetType in the message raises NullReferenceException instead.
        /// </summary>
        public static IStructuralObjectType CreateCSStructuralObjectType(DalraVan.ModelObjects.Structural.IStructuralObject structuralObject)
        {
            if (structuralObject is DalraVan.ModelObjects.Structural.Beam)
                return new BeamType(structuralObject as DalraVan.ModelObjects.Structural.Beam);
            if (structuralObject is DalraVan.ModelObjects.Structural.Plate)
                return new PlateType(structuralObject as DalraVan.ModelObjects.Structural.Plate);
            throw new NotImplementedException("Type is not implemented correctly as a ICSStructuralObjectType: " + structuralObject.GetType().ToString());
        }
    }
}
