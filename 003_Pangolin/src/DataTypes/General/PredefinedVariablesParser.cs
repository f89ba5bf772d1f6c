/*
 * Parses multi-line text of `name = value` entries into a dictionary and records problems in the
 * caller's list instead of throwing. Each line must contain exactly one '='. The left side is
 * normalised by GetVariableName and the right side by GetVariableValue, and a later line
 * overwrites an earlier one with the same name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pangolin.DataTypes.General
{
    public static class PredefinedVariablesParser
    {
        public static Dictionary<string, string> ParsePredefinedVariables(string inputString, List<string> errorMessages)
        {
            // The pattern tries "\r\n" before the single characters, so a Windows line break
            // splits once and does not leave an extra empty line.
            var splittedStrings = Regex.Split(inputString, @"\r\n|\r|\n");
            Dictionary<string, string> valuePairs = new Dictionary<string, string>();
            foreach (var splittedString in splittedStrings)
            {
                // Empty lines are skipped silently, while lines with zero or several '=' signs add
                // a message and are skipped.
                if (!CheckPredefindVariablesSyntax(splittedString, errorMessages))
                {
                    continue;
                }
                // With exactly one '=', First and Last are the name side and the value side.
                var splittedValues = splittedString.Split('=');
                string name = GetVariableName(splittedValues.First());
                string value = GetVariableValue(splittedValues.Last());
                if (value == null)
                {
                    errorMessages.Add($"'{splittedValues.Last()}' has incorrect syntax!");
                    continue;
                }
                // A repeated name keeps the later value and adds a warning. For example,
                // "a=1\na=2" gives {a: "2"} and the message "a key has multiple value pairs!".
                if (valuePairs.ContainsKey(name))
                {
                    valuePairs[name] = value;
                    errorMessages.Add($"{name} key has multiple value pairs!");
                    continue;
                }
                valuePairs.Add(name, value);
            }
            return valuePairs;
        }

        public static bool CheckPredefindVariablesSyntax(string predefinedVariable, List<string> errorMessages)
        {
            if (string.IsNullOrEmpty(predefinedVariable))
            {
                return false;
            }
            if (predefinedVariable.Count(c => c == '=') != 1)
            {
                errorMessages.Add($"'{predefinedVariable}' has incorrect syntax. There always should be given a key and value pair delimited by an equals sign!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Strips all whitespace, drops everything up to and including the first '$', then removes
        /// any remaining '$'. For example, " $ width$ " becomes "$width$", then "width$", then
        /// "width"; "x$y" becomes "y".
        /// </summary>
        public static string GetVariableName(string varName)
        {
            varName = Regex.Replace(varName, @"\s+", string.Empty);
            if (!varName.Contains('$'))
            {
                return varName;
            }
            int intIndex = varName.IndexOf('$') + 1;
            varName = varName.Substring(intIndex);
            if (!varName.Contains('$'))
            {
                return varName;
            }
            return varName.Replace("$", string.Empty);
        }

        /// <summary>
        /// A value containing '$' but no double quote is rejected with null. Otherwise all double
        /// quotes are removed and the ends are trimmed: ` "a$b" ` gives `a$b`, ` 12 ` gives `12`,
        /// and ` $b` gives null.
        /// </summary>
        public static string GetVariableValue(string varValue)
        {
            if (!varValue.Contains('"') & varValue.Contains('$'))
            {
                return null;
            }
            return varValue.Replace("\"", string.Empty).Trim();
        }
    }
}
