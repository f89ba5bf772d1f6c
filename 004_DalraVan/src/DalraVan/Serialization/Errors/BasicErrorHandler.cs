/*
 * Collects deserialization errors and warnings in two lists and groups attribute errors under the
 * object they belong to. The reference and enum methods record problems on single attributes as
 * they occur. Each object then ends with TryDeserializing or TryDeserializingDynamic, which checks
 * whether any errors were added since the previous object finished. _lastErrorIndex marks that
 * boundary. So these calls must come once per object, after that object's attribute errors and
 * before the next object's.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization.Errors
{
    public class BasicErrorHandler : IErrorLog
    {
        public IReadOnlyList<IError> Errors => _errors;

        public IReadOnlyList<IError> Warnings => _warnings;

        private List<IError> _errors = new List<IError>();
        private List<IError> _warnings = new List<IError>();
        /// <summary>
        /// The error count at the end of the last finished object. Errors from this index onward
        /// belong to the object being read now.
        /// </summary>
        private int _lastErrorIndex = 0;

        public void ObjectsInWrongOrder(IOwnedInstance obj)
        {
            _errors.Add(new SerializationError(obj, $"An object with this guid was referenced before deserializing this object. Guid: {obj.InstanceGuid}"));
        }

        public void RefObjNotFound<T>(IOwnedInstance obj, DynamicObjDesc objDesc, DynamicAttrDesc attrDesc, Guid referencedGuid)
        {
            _errors.Add(new AttrError(obj, $"The referenced object could not be found. Reference guid: {referencedGuid.ToString()} Expected object type: {typeof(T).Name}", objDesc, attrDesc));
        }

        public void RefObjIncorrectType<T>(IOwnedInstance obj, DynamicObjDesc objDesc, DynamicAttrDesc attrDesc, Type actual, Guid referencedGuid)
        {
            _errors.Add(new AttrError(obj, $"The referenced object has incorrect type. Reference guid: {referencedGuid.ToString()} Expected type: {typeof(T).Name} Actual type: {actual.Name}", objDesc, attrDesc));
        }


        /// <summary>
        /// An unmatched enum name goes to the warnings list, not the errors list, so unlike the
        /// other attribute problems it does not block the object.
        /// </summary>
        public void NoCorrespoindingEnumFound<T>(IOwnedInstance obj, DynamicObjDesc objDesc, DynamicAttrDesc attrDesc, string enumValueStr)
        {
            _warnings.Add(new AttrError(obj, $"No corresponding enumeration found for the following named value in the schema: {enumValueStr}" +
                                              $" The expected enum type: {typeof(T).Name}", objDesc, attrDesc));
        }

        public void NoEnumValueDefinitionInSchema<T>(IOwnedInstance obj, DynamicObjDesc objDesc, DynamicAttrDesc attrDesc, int enumValue)
        {
            _errors.Add(new AttrError(obj, $"No corresponding named value found in the schema enum table for the following value: {enumValue.ToString()}" +
                                 $" Expected enum type: {typeof(T).Name}", objDesc, attrDesc));
        }

        public T TryDeserializing<T>(IDeserializationProxy proxy, DynamicObjDesc objDesc, Func<T> deserializerFunc) where T : class, IModelObject
        {

            // No errors have been added since the boundary, so the attributes read cleanly and the
            // deserializer may run.
            if (Errors.Count == _lastErrorIndex)
            {
                try
                {
                    // A proxy that fails its own check adds only a warning, and deserialization
                    // still goes ahead.
                    if (!proxy.IsSet)
                        _warnings.Add(new ObjError(proxy, objDesc, new ApplicationException("Deserialization proxy self validation failed.")));

                    var res = deserializerFunc.Invoke();
                    return res;
                }
                catch (Exception e)
                {
                    _errors.Add(new ObjError(proxy, objDesc, e));
                    return null;
                }
                finally
                {
                    // Runs on success and on exception alike, moving the boundary past any error
                    // just added so the next object starts clean.
                    _lastErrorIndex = _errors.Count;
                }
            }
            else
            {
                // The ObjError constructor copies the errors after the boundary before this new
                // error is appended. Example: with _lastErrorIndex at 2 and three errors, the
                // third is copied in, the ObjError becomes the fourth, and the boundary moves to
                // 4. The deserializer is never called.
                _errors.Add(new ObjError(proxy, objDesc, new ApplicationException("Could not deserialize object, there were errors while deserializing it's attributes."), Errors.Skip(_lastErrorIndex)));
                _lastErrorIndex = _errors.Count;
                return null;
            }
        }

        /// <summary>
        /// Uses the same boundary logic for an object that is already built. The object itself is
        /// returned when no errors arrived since the boundary, and a failed IsValid only adds a
        /// warning.
        /// </summary>
        public ModelObject TryDeserializingDynamic(ModelObject obj, DynamicObjDesc objDesc)
        {
            if (Errors.Count == _lastErrorIndex)
            {
                try
                {
                    if (!obj.IsValid())
                        _warnings.Add(new ObjError(obj, objDesc, new ApplicationException("Deserialization proxy self validation failed.")));

                    return obj;
                }
                catch (Exception e)
                {
                    _errors.Add(new ObjError(obj, objDesc, e));
                    return null;
                }
                finally
                {
                    _lastErrorIndex = _errors.Count;
                }
            }
            else
            {
                _errors.Add(new ObjError(obj, objDesc, new ApplicationException("Could not deserialize object, there were errors while deserializing it's attributes."), Errors.Skip(_lastErrorIndex)));
                _lastErrorIndex = _errors.Count;
                return null;
            }
        }

    }
}
