/*
 * Attributes that control serialization: a unit or value type override on a member, a marker to
 * exclude a class or property, and a custom serialized name. CustomSerializedNameAttribute also
 * holds the lookup that turns a property or type into its serialized name.
 */
using DalraVan.Serialization.Desc;
using System;
using System.Reflection;

namespace DalraVan.Serialization.SerializationAtrributes
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false, AllowMultiple = false)]
    public sealed class CustomSerializedUnitAttribute : Attribute
    {
        public Unit Unit { get; }

        public CustomSerializedUnitAttribute(Unit unit)
        {
            Unit = unit;
        }
    }

    /// <summary>
    /// No AttributeUsage is declared, so the defaults apply: any target, inherited, and at most one
    /// per member.
    /// </summary>
    public class CustomSerializedValueTypeAttribute : Attribute
    {
        public AttrValueType ValueType { get; }

        public CustomSerializedValueTypeAttribute(AttrValueType valueType)
        {
            ValueType = valueType;
        }
    }


    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class DontSerialize : Attribute
    {
        public DontSerialize() { }
    }



    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class CustomSerializedNameAttribute : Attribute
    {
        private string SerializedName { get; }

        public CustomSerializedNameAttribute(string serializedName)
        {
            // An empty string leaves SerializedName null, so the lookups below fall back to the
            // default name.
            if (serializedName != "") SerializedName = serializedName;
        }

        public static string GetSerializationName(PropertyInfo prop)
        {
            // The default joins the declaring type and property name. For example, property Length
            // declared on Beam gives "Beam_Length".
            return (prop.GetCustomAttribute<CustomSerializedNameAttribute>()?.SerializedName) ?? (prop.DeclaringType.Name + "_" + prop.Name);
        }

        public static string GetSerializationName(Type type)
        {
            // For a type, the fallback is its full name including the namespace.
            return (type.GetCustomAttribute<CustomSerializedNameAttribute>()?.SerializedName) ?? (type.FullName);
        }
    }
}
