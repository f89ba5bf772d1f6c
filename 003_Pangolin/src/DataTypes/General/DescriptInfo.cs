/*
 * Holds a file reference and named variable values; IsValid returns true whatever the properties
 * hold, including null.
 */
using System.Collections.Generic;

namespace Pangolin.DataTypes.General
{
    public class DescriptInfo
    {
        public System.IO.FileInfo FilePath { get; set; }

        public Dictionary<string, string> PredefinedVariables { get; set; }

        public bool IsValid()
        {
            return true;
        }
    }
}
