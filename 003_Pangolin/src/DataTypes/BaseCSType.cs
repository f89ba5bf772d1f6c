/*
 * Base Grasshopper goo for model objects: validity and text come from the wrapped value. CastTo
 * tries these steps in order: an exact match on the wrapped type, then a fixed set of targets
 * (GH_Guid, GH_Plane, CSLayerType, Layer), then the derived hook, and last a CSModelObjectType
 * built around the same value.
 */
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Util;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Pangolin.DataTypes
{
    public abstract class BaseCSType<T> : GH_Goo<T>, ICSModelObjectType where T : IValidable, IModelObject
    {
        /// <summary>
        /// Derived types hide this with their own static Parameters list; the base has none.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters() => null;

        public sealed override bool IsValid => Value.IsValid();
        public IModelObject CSModelObjectValue => Value;
        public override string ToString() => Value?.ToString() ?? "";

        public sealed override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(T))
            {
                target = (Q)(object)Value;
                return true;
            }

            // The switch tests the value already held in target, not the type Q, so these cases
            // match only when the caller passes an existing instance of that type; a null target
            // matches none of them.
            switch (target)
            {
                case GH_Guid:
                    // A null wrapped value yields Guid.Empty rather than failing.
                    target = (Q)(object)new GH_Guid(Value?.InstanceGuid ?? System.Guid.Empty);
                    return true;
                case GH_Plane:
                    {
                        var v = Value as ILocalCoordinateSystem;
                        // A missing coordinate system breaks out to the derived and fallback casts
                        // instead of returning false.
                        if (v == null || v.LocalCoordinateSystem == null)
                            break;
                        target = (Q)(object)new GH_Plane(v.LocalCoordinateSystem.Value.PlaneToPlane());
                        return true;
                    }
                case CSLayerType:
                    {
                        var v = Value as ILayered;
                        if (v == null)
                            break;
                        var layer = v.Layer as Layer;
                        if (layer == null)
                            break;
                        target = (Q)(object)new CSLayerType(layer);
                        return true;
                    }
                case Layer:
                    var v1 = Value as ILayered;
                    if (v1 != null)
                    {
                        // The layer is handed over as is, even when it is null.
                        target = (Q)(object)v1.Layer;
                        return true;
                    }
                    break;
            }

            if (CastToDerived(ref target)) return true;
            // Fallback: CSModelObjectType succeeds only when Q is exactly the runtime type of the
            // wrapped value.
            return new CSModelObjectType(Value).CastToDerived(ref target);
        }
        protected virtual bool CastToDerived<Q>(ref Q target) => false;
        public override object ScriptVariable() => Value;
    }
}
