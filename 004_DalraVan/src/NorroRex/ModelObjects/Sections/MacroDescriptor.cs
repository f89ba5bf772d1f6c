/*
 * Builds reflection-based descriptions of section macro types. MacroDesc creates a macro through
 * its parameterless constructor to learn the length of its Data array. It then scans the type's
 * public members for parameter and stiffener attributes and wraps each one in a MacroParamDesc or
 * MacroStiffenerDesc. Each wrapper carries getter and setter delegates built by DynamicMethodUtil,
 * which take the instance as object. GetSerializationToken joins the type, the macro attribute and
 * the parameter attributes into one semicolon-separated string.
 */
using NorroRex.ModelObjects.Sections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DalraVan.ModelObjects.Sections;
using DalraVan.Util.Other;

namespace NorroRex.ModelObjects.Sections
{
    public readonly struct MacroDesc
    {
        public ConstructorInfo Constructor
        {
            get;
        }
        public Type SectionMacroType
        {
            get;
        }
        public MacroAttribute MacroAttribute
        {
            get;
        }
        public IReadOnlyList<MacroParamDesc> Params
        {
            get;
        }
        public IReadOnlyList<MacroStiffenerDesc> Stiffeners
        {
            get;
        }
        public int ParamCount
        {
            get;
        }
        /// <summary>
        /// The type must be a SectionMacro subclass with a public parameterless constructor,
        /// because the work below depends on creating an instance.
        /// </summary>
        public MacroDesc(Type type, MacroAttribute macroAttribute)
        {
            List<MacroParamDesc> p = new List<MacroParamDesc>();
            List<MacroStiffenerDesc> s = new List<MacroStiffenerDesc>();
            SectionMacroType = type;
            MacroAttribute = macroAttribute;
            // Only a public instance constructor with no declared parameters matches. A
            // constructor whose parameters are all optional does not, so without an explicit
            // parameterless overload Constructor is null and the Invoke below throws.
            Constructor = SectionMacroType.GetConstructor(
                BindingFlags.Public | BindingFlags.Instance,
                null,
                System.Type.EmptyTypes,
                null);
            // This instance exists only to read the length of its Data array; the cast throws if
            // the type does not derive from SectionMacro.
            SectionMacro obj = (SectionMacro)Constructor.Invoke(null);
            ParamCount = obj.Data.Length;

            // GetMembers without binding flags returns only public members, so attributes on
            // non-public members are never picked up.
            MemberInfo[] members = type.GetMembers();
            foreach (MemberInfo member in members)
            {
                // The parameter check runs first and then continues, so a member carrying both
                // attributes ends up only in Params.
                var macroParamAttribute = Attribute.GetCustomAttribute(member, typeof(MacroParamAttribute)) as MacroParamAttribute;
                if (macroParamAttribute != null)
                {
                    var setter = DynamicMethodUtil.BuildSetter(type, member.Name);
                    var getter = DynamicMethodUtil.BuildGetter(type, member.Name);
                    // Index is the list count before adding, i.e. the position in Params in the
                    // order reflection yields members; it is not taken from the Data slot the
                    // member reads.
                    p.Add(new MacroParamDesc(macroParamAttribute, setter, getter, p.Count));
                    continue;
                }
                var macroStiffenerAttribute = Attribute.GetCustomAttribute(member, typeof(MacroStiffenerAttribute)) as MacroStiffenerAttribute;
                if (macroStiffenerAttribute != null)
                {
                    var setter = DynamicMethodUtil.BuildSetter(type, member.Name);
                    var getter = DynamicMethodUtil.BuildGetter(type, member.Name);
                    // The member name is also kept so the descriptor can derive its Nick from it.
                    s.Add(new MacroStiffenerDesc(macroStiffenerAttribute, setter, getter, member.Name, s.Count));
                    continue;
                }
            }

            Params = p.AsReadOnly();
            Stiffeners = s.AsReadOnly();
        }
        /// <summary>
        /// Example: a type whose two params give tokens a and b yields "Full.Type.Name;M;a;b;"
        /// where M is the macro token; with no params the result is "Full.Type.Name;M;", so a
        /// trailing semicolon is always present.
        /// </summary>
        public string GetSerializationToken()
        {
            string params_string = "";
            foreach (MacroParamDesc desc in Params)
            {
                params_string += $"{desc.MacroParamAttribute.ToTokenString()};";
            }
            return $"{SectionMacroType.ToString()};{MacroAttribute.ToTokenString()};{params_string}";
        }
    }
    public readonly struct MacroParamDesc
    {
        public MacroParamAttribute MacroParamAttribute
        {
            get;
        }
        public Action<object, object> Setter
        {
            get;
        }
        public Func<object, object> Getter
        {
            get;
        }
        /// <summary>
        /// Position in MacroDesc.Params.
        /// </summary>
        public int Index
        {
            get;
        }
        public MacroParamDesc(MacroParamAttribute attr, Action<object, object> setter, Func<object, object> getter, int index)
        {
            this.MacroParamAttribute = attr;
            this.Setter = setter;
            this.Getter = getter;
            this.Index = index;
        }
    }
    public readonly struct MacroStiffenerDesc
    {
        public MacroStiffenerAttribute MacroStiffenerAttribute
        {
            get;
        }
        public Action<SectionMacro, object> Setter
        {
            get;
        }
        public Func<object, object> Getter
        {
            get;
        }
        public string MemberName
        {
            get;
        }
        public string Nick
        {
            get;
        }
        /// <summary>
        /// Position in MacroDesc.Stiffeners.
        /// </summary>
        public int Index
        {
            get;
        }
        public MacroStiffenerDesc(MacroStiffenerAttribute attr, Action<SectionMacro, object> setter, Func<object, object> getter, string memberName, int index)
        {
            MacroStiffenerAttribute = attr;
            Setter = setter;
            Getter = getter;
            MemberName = memberName;
            Index = index;

            // Keeps every character that is not a lowercase letter, then drops "CFS"; e.g.
            // "CFSLipStiffener" gives "CFSLS", then "LS". Digits and underscores survive the
            // filter.
            string nick = new StringBuilder().Append(memberName.ToCharArray().Where(c => !char.IsLower(c)).ToArray()).ToString();
            Nick = nick.Replace("CFS", "");
        }
    }
}
