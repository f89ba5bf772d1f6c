/*
 * Turns values read from model objects into Grasshopper goo for deconstruct outputs, and maps a
 * Grasshopper parameter back to a model-object type. For a single value,
 * GetSingleParamObjectFromAPIObject sends value types and strings to the value-type table and
 * model objects to the model-object table. For a collection, GetListParamObjectFromAPIObject
 * checks the element type taken from the generic argument. It then copies the items into an object
 * list and converts each one through the single-value path. FindTypeByParameter searches
 * TypeMaps.ModelObjectParameters for a matching registered parameter.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using System;
using System.Collections.Generic;
using System.Linq;
using Parameter = Pangolin.Parameters;

namespace Pangolin.Components.Deconstruct
{
    /// <summary>
    /// Converts property values read from model objects into Grasshopper goo through the lookup
    /// tables in TypeMaps, returning an enum's name as text and null for anything else with no
    /// registered converter.
    /// </summary>
    public static class TypeMaps_Helper
    {
        public static IGH_Goo GetSingleParamObjectFromAPIObject(object @object)
        {
            if (@object.GetType().IsValueType || @object.GetType() == typeof(string))
            {
                return GetSingleParamObjectFromValueTypeObject(@object);
            }
            else if (@object is ModelObject singleModelObject)
            {
                return CreateNewGHObjectFromModelObject(singleModelObject);
            }
            return null;
        }
        public static IReadOnlyList<IGH_Goo> GetListParamObjectFromAPIObject(object @object)
        {
            if (IsIEnumerable(@object))
            {
                var storedType = TypeMaps_Helper.StoredType(@object);
                // StoredType returns null for non-generic collections and for types with two or
                // more generic arguments, such as dictionaries, so those are not converted here.
                if (typeof(DalraVan.ModelObjects.General.IModelObject).IsAssignableFrom(storedType) || storedType == typeof(string) || (storedType != null && storedType.IsValueType))
                {
                    var list = new List<IGH_Goo>();
                    var objList = ConvertObjectToObjectList(@object);
                    foreach (var item in objList)
                    {
                        // Each item is converted on its own, and an item with no converter becomes
                        // a null entry, so the result has as many entries as the source.
                        list.Add(GetSingleParamObjectFromAPIObject(item));
                    }
                    return list;
                }
                else if (@object is List<GH_Surface> tadam)
                {
                    return tadam;
                }
            }
            return null;
        }
        public static IGH_Goo? CreateNewGHObjectFromModelObject(ModelObject baseModelObject)
        {
            // The lookup uses the exact runtime type, so a subclass with no entry of its own gets
            // null even if its base class is registered.
            if (TypeMaps.ModelObject2IGHGoos.TryGetValue(baseModelObject.GetType(),out Func<ModelObject,IGH_Goo> createNewCSObjFrom))
            {
                return createNewCSObjFrom(baseModelObject);
            }
            return null;
        }
        public static IGH_Goo GetSingleParamObjectFromValueTypeObject(object @object)
        {
            if (TypeMaps.ValueTypeObject2IGHGoos.TryGetValue(@object.GetType(),out Func<object, IGH_Goo> fromValueType2IGHGoo))
            {
                return fromValueType2IGHGoo(@object);
            }
            // An enum with no table entry becomes its name as text, so
            // AppliedElasticity.ElasticMod_Ecm gives "ElasticMod_Ecm". Any other unregistered
            // value type gives null.
            return @object is Enum ? new GH_String(@object.ToString()) : null;
        }
        public static bool IsIEnumerable(object @object)
        {
            // A string implements IEnumerable of char but is excluded here, so it is treated as a
            // single value.
            return @object.GetType().GetInterfaces().ToList().Contains(typeof(System.Collections.IEnumerable)) && !(@object is string);
        }
        public static Type? StoredType(object iEnumarbleAsObject)
        {
            if (IsIEnumerable(iEnumarbleAsObject))
            {
                var type = iEnumarbleAsObject.GetType();
                // Generic arguments are read from the concrete type and not from its interfaces.
                // List<double> gives double, while an array or a non-generic subclass of List<T>
                // has none, so it gives null.
                var interfaceTypes = type.GetGenericArguments();
                if(interfaceTypes.Count() != 1)
                {
                    return null;
                }
                return interfaceTypes.First();
            }
            return null;
        }
        public static IReadOnlyList<object> ConvertObjectToObjectList(object @object)
        {
            if(IsIEnumerable(@object))
            {
                var list = new List<object>();
                foreach (var item in (System.Collections.IEnumerable)@object)
                {
                    list.Add(item);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// A single model-object type registered with the same parameter Type is returned directly.
        /// When there are zero or several such types, the one whose registered Name equals this
        /// parameter's Name or NickName is chosen, and if none matches the result is null.
        /// </summary>
        public static Type? FindTypeByParameter(IGH_Param param)
        {
            var foundByUniqueProcessing = TypeMaps.ModelObjectParameters.Where(pair => pair.Value.Type == param.Type).Select(pair => pair.Key).ToList();
            if (foundByUniqueProcessing.Count() != 1)
            {
                foreach (var type in foundByUniqueProcessing)
                {
                    if (TypeMaps.ModelObjectParameters.TryGetValue(type, out IGH_Param? originalParam))
                    {
                        // Comparing against both Name and NickName still matches a parameter whose
                        // two names have been swapped.
                        if (originalParam.Name == param.Name || originalParam.Name == param.NickName)
                        {
                            return type;
                        }
                    }
                }
                return null;
            }
            return foundByUniqueProcessing.FirstOrDefault();
        }
    }
}
