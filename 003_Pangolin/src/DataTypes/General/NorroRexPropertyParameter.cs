/*
 * Pairs a reflected property with the Grasshopper parameter that stands for it; both are set once
 * in the constructor and are read-only afterwards.
 */
using Grasshopper.Kernel;
using DalraVan.ModelObjects.General;
using System.Reflection;

namespace Pangolin.DataTypes.General
{
    public class NorroRexPropertyParameter
    {
        public IGH_Param Parameter { get; }
        public PropertyInfo Property { get; }

        public NorroRexPropertyParameter(PropertyInfo property, IGH_Param parameter)
        {
            Parameter = parameter;
            Property = property;
        }
    }
}
