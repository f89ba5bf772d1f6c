/*
 * Reads a goo's wrapped value by reflection on a public property named Value, for callers that
 * hold only IGH_Goo; it yields null when no such property exists.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Reflection;

namespace Pangolin.DataTypes.General
{
    public static class IGH_Goo_Extensions
    {
        public static object GetValue(this IGH_Goo @object)
        {
            return @object.GetType().GetProperty("Value")?.GetValue(@object); 
        }
    }

}
