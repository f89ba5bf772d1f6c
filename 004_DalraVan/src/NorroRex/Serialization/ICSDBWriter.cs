/*
 * Writes one named attribute per call, tagged with an AttrValueType, with an overload for each
 * value type; the numeric overloads also take a Unit that defaults to noUnit. The overload is
 * chosen at compile time from the argument's static type, so an int goes to the int overload. An
 * argument typed as object matches no overload, and a bare null is ambiguous among the
 * reference-type overloads.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization.Desc;
using System;
using System.Collections.Generic;

namespace NorroRex.Serialization
{
    public interface ICSDBWriter
    {
        void SerializeAttr(string attrName, AttrValueType attrValueType, Guid value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, Color value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<Guid> value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IModelObject value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<IModelObject> value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, bool value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, byte[] value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, int value, Unit unit = Unit.noUnit);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<int> value, Unit unit = Unit.noUnit);
        void SerializeAttr(string attrName, AttrValueType attrValueType, float value, Unit unit = Unit.noUnit);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<float> value, Unit unit = Unit.noUnit);
        void SerializeAttr(string attrName, AttrValueType attrValueType, double value, Unit unit = Unit.noUnit);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<double> value, Unit unit = Unit.noUnit);
        void SerializeAttr(string attrName, AttrValueType attrValueType, string value);
        void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<string> value);
        /// <summary>
        /// Any single enum value binds here, boxed as Enum.
        /// </summary>
        void SerializeAttr(string attrName, AttrValueType attrValueType, Enum value);
        /// <summary>
        /// A collection of enum values binds to this generic overload; IEnumerable&lt;int&gt;
        /// cannot take it, because variance does not apply to value types.
        /// </summary>
        void SerializeAttr<T>(string attrName, AttrValueType attrValueType, IEnumerable<T> value) where T : Enum;
    }
}
