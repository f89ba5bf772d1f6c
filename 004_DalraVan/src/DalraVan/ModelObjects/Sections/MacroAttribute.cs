/*
 * Marks a class, at most once and without passing to subclasses, with a section macro code, a
 * nick, name and description, and a Hidden flag. ToTokenString joins name, nick and description
 * into one labelled line.
 */
using NorroRex.ModelObjects.Sections;
using System;
using System.Linq;

namespace DalraVan.ModelObjects.Sections
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class MacroAttribute : Attribute
	{
		public string Nick { get; }
		public string Name { get; }
		public string Desc { get; }

		public bool Hidden { get; }
		public SectionMacroCode SectionMacroCode { get; }

		public MacroAttribute(SectionMacroCode sectionMacroCode, string nick, string name, string desc, bool hidden = false)
		{
			SectionMacroCode = sectionMacroCode;
			Nick = nick;
			Name = name;
			Desc = desc;
			Hidden = hidden;
		}

		public string ToTokenString()
		{
			// Example: Name "Box", Nick "B", Desc "Hollow" gives "Name: Box Nick: B Desc: Hollow".
			var stringParts = new object[] {"Name: ", Name, " Nick: ", Nick, " Desc: ", Desc};
		    return string.Concat(stringParts);
		}
	}
}
