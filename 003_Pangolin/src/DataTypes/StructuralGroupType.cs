/*
 * Wraps a StructuralGroup as Grasshopper data with localized type names. The copy constructor and
 * Duplicate pass the source's Value to a new wrapper. The only extra cast hands Value out as a raw
 * StructuralGroup.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using DalraVan.ModelObjects.Structural;
using StructuralGroupResource = Pangolin.Resources.Strings.Struct.StructuralGroup;

namespace Pangolin.DataTypes
{
    public class StructuralGroupType : BaseCSType<StructuralGroup>
    {
        public StructuralGroupType()
        {
            Value = null;
        }

        public StructuralGroupType(StructuralGroup StructuralGroup)
        {
            Value = StructuralGroup;
        }

        public StructuralGroupType(StructuralGroupType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new StructuralGroupType(this);
        }

        /// <summary>
        /// When the target is StructuralGroup, Value is returned as is, null included, and the cast
        /// reports success.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(StructuralGroup))
            {
                target = (Q)(object)Value;
                return true;
            }
            return false;
        }

        public override string TypeName => StructuralGroupResource.StructuralGroupNick;

        public override string TypeDescription => StructuralGroupResource.StructuralGroupName;
    }
}
