using System;
using System.Reflection;

namespace DalraVan.Util.Other
{
    public static class TypeExtensions
    {
        //az implemented interfacek minden method-jaban benézünk: ezt kell használni, ha egy std interfacenek van egyedi implementáció methodja
        public static bool GetMethodFromInterfaces(this Type type, out MethodInfo method, string methodName, Type[] parameterTypes = null)
        {
            // With null parameterTypes, GetMethod throws AmbiguousMatchException when the name is
            // overloaded.
            method = parameterTypes == null ? type.GetMethod(methodName) : type.GetMethod(methodName, parameterTypes);
            if (method != null)
            {
                return true;
            }
            // Recursion also covers interfaces inherited by interfaces, which GetMethod on the
            // interface type itself does not search.
            foreach (var interf in type.GetInterfaces())
            {
                if (GetMethodFromInterfaces(interf, out method, methodName, parameterTypes))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
