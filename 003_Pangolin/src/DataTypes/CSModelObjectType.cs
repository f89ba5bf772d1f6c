/*
 * Generic goo for any model object, and the last fallback in BaseCSType's cast chain. On input it
 * accepts a raw ModelObject or any ICSModelObjectType wrapper. On output it yields the object only
 * when the requested type equals the object's exact runtime type.
 */
using NorroRex;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Properties;
using Pangolin.Resources.Strings.Deconstruct;
using DalraVan.ModelObjects.General;

namespace Pangolin.DataTypes
{
    public class CSModelObjectType : BaseCSType<IModelObject>
    {
        public CSModelObjectType()
        {
            Value = null;
        }
        public CSModelObjectType(IModelObject obj)
        {
            Value = obj;
        }
        public CSModelObjectType(CSModelObjectType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new CSModelObjectType(this);
        }

        /// <summary>
        /// Another wrapper is unwrapped to its model object, so both wrappers share that object.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is ModelObject obj)
            {
                Value = obj;
                return true;
            }
            if (source is ICSModelObjectType csObj)
            {
                Value = csObj.CSModelObjectValue;
                return true;
            }
            return base.CastFrom(source);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // The match is exact: asking for a base class of the object's runtime type returns
            // false.
            if (Value != null && typeof(Q) == Value.GetType())
            {
                target = (Q)(object)Value;
                return true;
            }
            return false;
        }

        public override string TypeName => ModelObjectRes.ModelObject_Nick;

        public override string TypeDescription => ModelObjectRes.ModelObject_Name;
    }
}
