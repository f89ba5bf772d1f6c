/*
 * Builds a "name=value; " text of a section macro's parameters from the descriptor registered for
 * its macro code, with the caller choosing each parameter's displayed name.
 */
using NorroRex.ModelObjects.Sections;
using System;

namespace DalraVan.ModelObjects.Sections
{
    public static class SectionMacroParameterHelper
    {
        public static string GetParametersString(this SectionMacro macro,
            Func<MacroParamDesc, string> getParamName)
        {
            System.Text.StringBuilder paramString = new System.Text.StringBuilder();

            var macroCode = macro.SectionMacroCode;

            var macroParams = SectionMacroDescriptor.Instance.Macros[macroCode].Params;

            foreach (MacroParamDesc param in macroParams)
            {
                // Every entry ends with "; ", so two parameters give "A=1; B=2; " with a trailing
                // separator, and a macro without parameters gives an empty string.
                paramString.AppendFormat("{0}={1}; ", getParamName(param), param.Getter(macro));
            }

            return paramString.ToString();
        }
    }
}
