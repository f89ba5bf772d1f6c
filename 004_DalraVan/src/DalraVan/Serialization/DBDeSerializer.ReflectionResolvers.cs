/*
 * Builds the per-attribute delegates that database deserialization runs for each model object. A
 * setter writes one property, optionally passing the value through a named static conversion
 * method first. Resolvers read an attribute of its declared value type from an ICSDBReader and
 * pass the result either to that setter or, for list attributes, to a collection adder once per
 * element. Generic reader methods are taken from a sample call in a lambda, reduced to their
 * generic definition and closed again over a runtime type, so one code path serves any model or
 * enum type.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using NorroRex.CSColor;
using NorroRex.Serialization;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util.Other;

namespace DalraVan.Serialization;

public partial class DBDeSerializer
{
    /// <summary>
    /// Builds the setter from the runtime type of targetObj, so it writes the concrete property
    /// even when the declared type is ModelObject; with no converter the plain setter is returned
    /// unchanged.
    /// </summary>
    private Action<object, object> ConstructAttrSetter(ModelObject targetObj, DynamicAttrDesc attrDesc, ObjKeeper objKeeper,
        Action<Guid, Action<object>> prevReferCompletion)
    {
        var originalSetter = GenerateSetter(targetObj.GetType(), attrDesc.PropertyName);
        if (attrDesc.Converter == null)
        {
            return originalSetter;
        }

        // The converter is looked up by name once, when the setter is built. It is invoked with a
        // null target, so it must be a public static method of DynamicConvert that takes exactly
        // one argument.
        var converter = typeof(DynamicConvert).GetMethod(attrDesc.Converter);
        return (o, a) => originalSetter(o, converter.Invoke(null, [a]));
    }
    
    /// <summary>
    /// The switch runs once, when the resolver is built, and fixes which reader call is used. The
    /// returned delegate then reads with the attrDesc passed at call time, which shadows the
    /// construction-time descriptor.
    /// </summary>
    private Action<object, ICSDBReader, DynamicAttrDesc, IErrorHandler> ConstructAttrResolver(DynamicAttrDesc attrDesc,
        Action<object, object> setter, Type deserializationTargetType)
    {
        switch (attrDesc.ValueType)
        {
            case AttrValueType.Int32:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetInt32(attrDesc));
            case AttrValueType.Float:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetFloat(attrDesc));
            case AttrValueType.Double:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetDouble(attrDesc));
            case AttrValueType.Color:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetColor(attrDesc));
            case AttrValueType.Boolean:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetBool(attrDesc));
            case AttrValueType.Guid:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetGuid(attrDesc));
            case AttrValueType.String:
                return (targetObj, reader, attrDesc, errorHandler) => setter(targetObj, reader.GetString(attrDesc));
            case AttrValueType.ModelRelation:
                return (targetObj, reader, attrDesc, errorHandler) =>
                {
                    // The lambda is never executed; it only identifies GetObject, whose generic
                    // definition is closed over deserializationTargetType. For example, a relation
                    // to a model type Foo ends up calling GetObject<Foo>(attrDesc, errorHandler).
                    // The lookup is repeated on every read.
                    var getObjectMethod = DynamicMethodUtil.GetMethodInfo((ICSDBReader r) => r.GetObject<IModelObject>(default, default))
                        .GetGenericMethodDefinition().MakeGenericMethod(deserializationTargetType);
                    setter(targetObj, getObjectMethod.Invoke(reader, [attrDesc, errorHandler]));
                };
            case AttrValueType.ModelRelationForDomain:
                return (targetObj, reader, attrDesc, errorHandler) =>
                {
                    var getObjectMethodForDomain = DynamicMethodUtil.GetMethodInfo((ICSDBReader r) => r.GetObject<IModelObject>(default, default))
                        .GetGenericMethodDefinition().MakeGenericMethod(deserializationTargetType);
                    setter(targetObj, getObjectMethodForDomain.Invoke(reader, [attrDesc, errorHandler]));
                };
            case AttrValueType.Enum:
                return (targetObj, reader, attrDesc, errorHandler) =>
                {
                    // ObjectType serves only to select the GetEnum overload before it is re-closed
                    // over the target type. The third argument is passed as null.
                    var getEnumMethod = DynamicMethodUtil.GetMethodInfo((ICSDBReader r) =>
                            r.GetEnum<ObjectType>(default, default, default))
                        .GetGenericMethodDefinition().MakeGenericMethod(deserializationTargetType);
                    setter(targetObj, getEnumMethod.Invoke(reader, [attrDesc, errorHandler, null]));
                };

            default:
                // An unlisted value type fails here, when the resolver is built, rather than later
                // when data is read.
                throw new Exception($"Unknown value type @{attrDesc.ValueType} when imply its resolver for object @{attrDesc.ClassName}.");
        }
    }

    /// <summary>
    /// Each element the reader produces is handed to collectionAdder together with the target
    /// object, so the adder decides how elements are stored. Color and Boolean have no cases here,
    /// so they throw at construction.
    /// </summary>
    private Action<object, ICSDBReader, DynamicAttrDesc, IErrorHandler> ConstructCollectionAttrResolve(DynamicAttrDesc attrDesc, Type collectionElementType, Action<object, object> collectionAdder)
    {
        switch (attrDesc.ValueType)
        {
            case AttrValueType.Int32:
                return (targetObj, reader, attrDesc, errorHandler) => reader.GetInt32List(attrDesc, element => collectionAdder(targetObj, element));
            case AttrValueType.Float:
                return (targetObj, reader, attrDesc, errorHandler) => reader.GetFloatList(attrDesc, element => collectionAdder(targetObj, element));
            case AttrValueType.Double:
                return (targetObj, reader, attrDesc, errorHandler) => reader.GetDoubleList(attrDesc, element => collectionAdder(targetObj, element));
            case AttrValueType.Guid:
                return (targetObj, reader, attrDesc, errorHandler) => reader.GetGuidList(attrDesc, element => collectionAdder(targetObj, element));
            case AttrValueType.String:
                return (targetObj, reader, attrDesc, errorHandler) => reader.GetStringList(attrDesc, element => collectionAdder(targetObj, element));
            case AttrValueType.ModelRelation:
                return (targetObj, reader, attrDesc, errorHandler) =>
                {
                    var readIntoCollectionMethod = DynamicMethodUtil.GetMethodInfo((ICSDBReader r) => r.GetObjectList<IModelObject>(default, default, default))
                        .GetGenericMethodDefinition().MakeGenericMethod(collectionElementType);
                    // Adapts the two-argument adder into a one-argument per-element callback bound
                    // to targetObj, which is the shape GetObjectList receives.
                    Action<IModelObject> addElementWrapper = element => { collectionAdder(targetObj, element); };
                    readIntoCollectionMethod.Invoke(reader, [attrDesc, addElementWrapper, errorHandler]);
                };
            case AttrValueType.Enum:
                return (targetObj, reader, attrDesc, errorHandler) =>
                {
                    var getEnumListMethod = DynamicMethodUtil.GetMethodInfo((ICSDBReader r) =>
                            r.GetEnumList<AttrValueType>(default, default, default, default))
                        .GetGenericMethodDefinition().MakeGenericMethod(collectionElementType);
                    // Gets the per-element callback by reflection: a static non-public generic
                    // method named CreateAdder is closed over the element type and invoked with
                    // the adder and targetObj.
                    var collectionAddDelegate =
                        typeof(DBDeSerializer).GetMethod("CreateAdder", BindingFlags.Static | BindingFlags.NonPublic)
                            .GetGenericMethodDefinition().MakeGenericMethod(collectionElementType)
                            .Invoke(null, [collectionAdder, targetObj]);
                    getEnumListMethod.Invoke(reader, [attrDesc, collectionAddDelegate, errorHandler, null]);
                };
            default:
                throw new Exception($"Unknown value type @{attrDesc.ValueType} when imply its resolver for object @{attrDesc.ClassName}.");
        }
    }

    /// <summary>
    /// Wraps an adder so that every element passes through DynamicConvert.ConvertTo&lt;T&gt; before
    /// it is added. The ConvertTo method is resolved once per wrapper, not once per element.
    /// </summary>
    private static Action<object, object> PrepareReadEnumToAdder<T>(Action<object, object> originalAdder, ModelObject targetObj) where T : struct
    {
        var converter = typeof(DynamicConvert).GetMethod(nameof(DynamicConvert.ConvertTo))
            .GetGenericMethodDefinition().MakeGenericMethod(typeof(T));
        return (collection, element) => originalAdder(collection, converter.Invoke(null, [element]));
    }
}
