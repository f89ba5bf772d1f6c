/*
 * Reads typed attribute values described by DynamicAttrDesc during deserialization, extending
 * IDiffReader. Scalars are returned directly, while the list readers push each element through an
 * addElement callback so the caller fills its own collection. The object and enum readers take an
 * IErrorHandler, whose methods cover unresolved references, wrong types and unmatched enum values.
 * DeserializationContext maps Guids to model objects.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;
using System.Collections.Generic;

namespace NorroRex.Serialization.CSDBDeserialization
{
    public interface ICSDBReader : IDiffReader
    {
        bool GetBool(DynamicAttrDesc attr);
        byte[] GetImage(DynamicAttrDesc attr);
        int GetInt32(DynamicAttrDesc attr);
        void GetInt32List(DynamicAttrDesc attr, Action<int> addElement);
        float GetFloat(DynamicAttrDesc attr);
        void GetFloatList(DynamicAttrDesc attr, Action<float> addElement);
        double GetDouble(DynamicAttrDesc attr);
        void GetDoubleList(DynamicAttrDesc attr, Action<double> addElement);
        Guid GetGuid(DynamicAttrDesc attr);
        void GetGuidList(DynamicAttrDesc attr, Action<Guid> addElement);
        Color GetColor(DynamicAttrDesc attr);
        string GetString(DynamicAttrDesc attr);
        void GetStringList(DynamicAttrDesc attr, Action<string> addElement);
        T GetObject<T>(DynamicAttrDesc attr, IErrorHandler errorHandler) where T : class, IModelObject;
        void GetObjectList<T>(DynamicAttrDesc attr, Action<T> addElement, IErrorHandler errorHandler) where T : class, IModelObject;
        /// <summary>
        /// defaultValue is typed as Enum, not T, so any enum value compiles here; the struct, Enum
        /// constraint keeps T a concrete enum type.
        /// </summary>
        T GetEnum<T>(DynamicAttrDesc attr, IErrorHandler errorHandler, Enum defaultValue = null) where T : struct, Enum;
        void GetEnumList<T>(DynamicAttrDesc attr, Action<T> addElement, IErrorHandler errorHandler, Enum defaultValue = null) where T : struct, Enum;
        void ConsumeAttr(DynamicAttrDesc attr);
        Dictionary<Guid, IModelObject> DeserializationContext { get; set; }
        IAttrProxy GetDynamicAttr(DynamicAttrDesc attrValueType);
    }
}
