using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;
using System.Collections.Generic;

namespace NorroRex.Serialization.CSDBDeserialization
{
    /// <summary>
    /// Untyped forms of the reader calls, for the reflection reader, which knows the target type
    /// only as a Type at run time.
    /// </summary>
    public static class ICSDBReaderExtensions
    {
        public static IModelObject GetObject(this ICSDBReader reader, DynamicAttrDesc attr, IErrorHandler errorHandler)
            => reader.GetObject<IModelObject>(attr, errorHandler);

        public static IEnumerable<IModelObject> GetObjectEnumerable(this ICSDBReader reader, DynamicAttrDesc attr, IErrorHandler errorHandler)
        {
            var objects = new List<IModelObject>();
            reader.GetObjectList<IModelObject>(attr, objects.Add, errorHandler);
            return objects;
        }

        public static object GetEnum(this ICSDBReader reader, DynamicAttrDesc attr, IErrorHandler errorHandler, Type enumType)
            => typeof(ICSDBReader).GetMethod(nameof(ICSDBReader.GetEnum)).MakeGenericMethod(enumType).Invoke(reader, new object[] { attr, errorHandler, null });

        /// <summary>
        /// Reads the Int32 item count of an array attribute, then calls readItem once per item with
        /// the single-item form of the attribute, so readItem reads exactly one value.
        /// </summary>
        public static void ForgeachItem(this ICSDBReader reader, DynamicAttrDesc attr, Action<DynamicAttrDesc> readItem)
        {
            int length = reader.GetInt32(new AttrDesc(AttributeName.INVALID_ATTR, AttrValueType.eINT, Unit.noUnit));
            for (int i = 0; i < length; i++)
                readItem(attr.GetSingleItemVersion());
        }
    }
}
