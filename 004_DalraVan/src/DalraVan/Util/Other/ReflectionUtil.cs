using System;

namespace DalraVan.Util.Other
{
    public static class ReflectionUtil
    {

        // Returns true if givenType implements/extends genericType at ANY level of inheritance
        // Determine if a given C# type implements a specific generic interface type: https://stackoverflow.com/questions/1749966/c-sharp-how-to-determine-whether-a-type-is-a-subtype-of-a-generic-type
        // a szemantika ez: `givenType : genericType`
        public static bool IsAssignableToGenericType(Type givenType, Type genericType)
        {
            // Checks the interfaces first; GetInterfaces already includes inherited ones, so the
            // recursion below is needed only for generic base classes.
            foreach (Type it in givenType.GetInterfaces())
            {
                if (it.IsGenericType && it.GetGenericTypeDefinition() == genericType)
                {
                    return true;
                }
            }

            if (givenType.IsGenericType && givenType.GetGenericTypeDefinition() == genericType)
                return true;

            Type baseType = givenType.BaseType;
            // Reaching object, or an interface type, which has no base, ends the search.
            if (baseType == null) return false;

            return IsAssignableToGenericType(baseType, genericType);
        }
    }
}
