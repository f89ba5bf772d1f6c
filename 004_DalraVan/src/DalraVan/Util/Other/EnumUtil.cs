/*
 * Enum helpers: text listings of an enum's members, and conversion between two enum types by
 * member name. The throwing conversion raises InvalidEnumConversion, which records the source
 * value and the target type.
 */
using System;

namespace DalraVan.Util.Other
{
    public static class EnumUtil
    {
        /// <summary>
        /// Writes one line per member in the form "Name = number,". The (int) unboxing requires an
        /// int-backed enum; any other underlying type throws InvalidCastException.
        /// </summary>
        public static string GetEnumValueListing(Type enumType)
        {
            string enumValueListing = "";
            foreach (var enumCase in Enum.GetValues(enumType))
            {
                enumValueListing += Enum.GetName(enumType, enumCase) + " = " + ((int)enumCase) + "," + Environment.NewLine;
            }
            return enumValueListing;
        }
        public static string GetEnumNameListing<T>() where T : Enum
        {
            var enumType = typeof(T);
            string enumValueListing = "";
            foreach (var enumCase in Enum.GetValues(enumType))
            {
                enumValueListing += Enum.GetName(enumType, enumCase) + "," + Environment.NewLine;
            }
            return enumValueListing;
        }

        /// <summary>
        /// Matches on the source's ToString text, case-sensitively, so a member named Red converts
        /// to Target.Red. A value with no name prints as a number, and Enum.TryParse accepts
        /// numeric text, so that number is carried into Target.
        /// </summary>
        public static bool TryConvertEnumByName<Target, Source>(this Source source, out Target target)
            where Target : struct, Enum
            where Source : Enum
        {
            return Enum.TryParse(source.ToString(), out target);
        }
        /// <summary>
        /// Same name matching as above, but a failed match throws InvalidEnumConversion instead of
        /// returning false.
        /// </summary>
        public static Target ConvertEnumByName<Target>(this Enum source)
            where Target : struct, Enum
        {
            Target target;
            if (Enum.TryParse(source.ToString(), out target))
                return target;
            throw new InvalidEnumConversion(source, typeof(Target));
        }
    }

    public class InvalidEnumConversion : ApplicationException
    {
        public Enum SourceEnumCase { get; private set; }
        public Type SourceEnumType => SourceEnumCase.GetType();
        public Type TargetEnumType { get; private set; }
        public InvalidEnumConversion(Enum sourceEnumCase, Type targetEnumType)
        {
            SourceEnumCase = sourceEnumCase;
            TargetEnumType = targetEnumType;
        }
    }
}
