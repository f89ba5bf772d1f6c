/*
 * Marks a property with a stiffener type and placement, at most once and without passing to
 * overriding members. ToTokenString renders both as one labelled string.
 */
using NorroRex.ModelObjects.Sections;
using System;
using System.Linq;

namespace DalraVan.ModelObjects.Sections
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public class MacroStiffenerAttribute : Attribute
	{
		public StiffenerType StiffenerType { get; private set; }
		public StiffenerPlacement StiffenerPlacement { get; private set; }

		public MacroStiffenerAttribute(StiffenerType stiffenerType, StiffenerPlacement stiffenerPlacement)
		{
			StiffenerType = stiffenerType;
			StiffenerPlacement = stiffenerPlacement;
		}

		public string ToTokenString()
		{
			// Enum values print by member name through ToString, giving "Type: <name> Placement:
			// <name>".
			var stringParts = new object[] { "Type: ", StiffenerType, " Placement: ", StiffenerPlacement };
			return string.Concat(stringParts);
		}
	}
}
