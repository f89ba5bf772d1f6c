/*
 * Describes one macro parameter on a property: labels, unit and a float default. When order is
 * omitted, Order takes the source line of the attribute, so sorting by Order follows the
 * declaration order within one file.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DalraVan.ModelObjects.Sections
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public class MacroParamAttribute : Attribute
	{
		public int Order { get; }
		public string Nick { get; }
		public string Name { get; }
		public string Desc { get; }
		public string Unit { get; }
		public float DefaultValue { get; }

		/// <summary>
		/// CallerLineNumber makes the compiler supply the line of the attribute usage whenever
		/// order is left out; passing order explicitly overrides it.
		/// </summary>
		public MacroParamAttribute(string nick, string name, string desc, string unit, float defaultValue, [CallerLineNumber] int order = 0)
		{
			Order = order;
			Nick = nick;
			Name = name;
			Desc = desc;
			Unit = unit;
			DefaultValue = defaultValue;
		}

		public string ToTokenString()
		{
			// string.Concat calls ToString on each part, so DefaultValue is formatted with the
			// current culture (2.5 may appear as "2,5").
			var stringParts = new object[] {"Name: ", Name, " Nick: ", Nick, " Desc: ", Desc, " Unit: ", Unit, " DefaultValue: ", DefaultValue};
		    return string.Concat(stringParts);
		}
	}
}
