/*
 * Base for class-based enumerations, where each subclass exposes its members as public static
 * fields holding instances with an integer Value and a display Name. Equality and hashing look
 * only at the runtime type and Value, so two instances of the same type with the same Value but
 * different Names are equal. GetAll finds the members by reflection. FromValue and FromDisplayName
 * search that sequence through parse and throw when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DalraVan.Constants
{
    public abstract class EnumClass
    {
        public string Name { get; private set; }
        public int Value { get; private set; }

        protected EnumClass(int value, string name)
        {
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            var otherValue = obj as EnumClass;

            if (otherValue == null)
                return false;

            // Comparing runtime types keeps members of sibling subclasses apart even when both
            // hold, say, Value 2.
            var typeMatches = obj.GetType().Equals(GetType());
            var valueMatches = otherValue.Value.Equals(Value);

            return typeMatches && valueMatches;
        }

        public override int GetHashCode()
        {
            // Hashing Value alone agrees with Equals, since equal instances always share a Value.
            return Value.GetHashCode();
        }

        public static IEnumerable<T> GetAll<T>() where T : EnumClass, new()
        {
            // DeclaredOnly limits the search to fields declared on T itself, so fields inherited
            // from a base class or declared in nested classes are not returned.
            var fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);

            foreach (var info in fields)
            {
                var instance = new T();
                var locatedValue = info.GetValue(instance) as T;

                // A static field of another type, or one holding null, gives null here and is
                // skipped.
                if (locatedValue != null)
                    yield return locatedValue;
            }
        }

        public static T FromValue<T>(int value) where T : EnumClass, new()
        {
            var matchingItem = parse<T, int>(value, "value", item => item.Value == value);
            return matchingItem;
        }

        public static T FromDisplayName<T>(string name) where T : EnumClass, new()
        {
            // Names are compared with ==, an ordinal, case-sensitive match.
            var matchingItem = parse<T, string>(name, "display name", item => item.Name == name);
            return matchingItem;
        }

        private static T parse<T, K>(K value, string description, Func<T, bool> predicate) where T : EnumClass, new()
        {
            // Members are enumerated lazily and the first match wins, so with duplicate Values or
            // Names the result depends on the order GetFields returns.
            var matchingItem = GetAll<T>().FirstOrDefault(predicate);

            // With no match this throws; for example, FromValue<T>(99) reports "'99' is not a
            // valid value in" followed by the type name.
            if (matchingItem == null)
                throw new ApplicationException(string.Format("'{0}' is not a valid {1} in {2}", value, description, typeof(T)));

            return matchingItem;
        }
    }
}
