/*
 * Maps enum values to external string names and back, falling back to the plain enum name only
 * when formatting. The static constructor builds two tables once. FromAPIToNative maps an enum
 * value to a string and is made by inverting each entry of TwoDirectionMappings. FromNativeToAPI
 * maps a string to an enum value and holds the same entries plus parse-only special cases.
 * ToStringWithRemap reads the first table and TryParseWithRemap the second. Any error while
 * building the tables surfaces as a TypeInitializationException the first time the class is used.
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Load.Wind;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Structural.Concrete;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Util
{
    public static class EnumRemap
    {
        static EnumRemap()
        {
            var nativeMapping = new Dictionary<Type, IReadOnlyDictionary<Enum, string>>();

            // These entries only parse and never enter FromAPIToNative. So
            // LoadCombinationType.ULS_Other formats as "ULS_Other", yet "ULS" still parses to it.
            var specialCases = new Dictionary<Type, IReadOnlyDictionary<string, Enum>>
                {
                    {
                        typeof(LoadCombinationType), new Dictionary<string, Enum>()
                        {
                            { "ULS", LoadCombinationType.ULS_Other }, { "SLS", LoadCombinationType.SLS_Other },
                            { "SeismicULS", LoadCombinationType.ULS_Seismic }, { "SeismicSLS", LoadCombinationType.SLS_Seismic }
                        }
                    },
                    { typeof(TaperedEccAdjustment), new Dictionary<string, Enum>()
                        {
                            { "TaperedSecSmaller", TaperedEccAdjustment.SecSmaller }, { "TaperedSecBigger", TaperedEccAdjustment.SecBigger },
                            { "TaperedSecOriginal", TaperedEccAdjustment.SecOriginal }
                        }
                    }
                };

            foreach (var typeMapping in TwoDirectionMappings)
            {
                // ToDictionary throws on a duplicate key, so within one type no two strings may
                // map to the same enum value.
                nativeMapping.Add(typeMapping.Key, typeMapping.Value.ToDictionary(mapping => mapping.Value, mapping => mapping.Key));
                // Add throws if a type appears both here and in specialCases, so each enum type
                // must belong to exactly one of the two dictionaries.
                specialCases.Add(typeMapping.Key, typeMapping.Value);
            }

            FromAPIToNative = nativeMapping;
            FromNativeToAPI = specialCases;
        }

        public static IReadOnlyDictionary<Type, IReadOnlyDictionary<string, Enum>> FromNativeToAPI { get; }

        /// <summary>
        /// Builds a new dictionary on every read; the static constructor is its only reader, so it
        /// is built once. Each entry maps one external string to one enum value and is used in both
        /// directions.
        /// </summary>
        private static IReadOnlyDictionary<Type, IReadOnlyDictionary<string, Enum>> TwoDirectionMappings { get => new Dictionary<Type, IReadOnlyDictionary<string, Enum>>()
                    {
                        {
                            typeof(eLinearityDirection), new Dictionary<string, Enum>()
                            {
                                { "X", eLinearityDirection.Local_X }, { "Y", eLinearityDirection.Local_Y }, { "L", eLinearityDirection.CustomPlaneBy3Pts }
                            }
                        },
                        {
                            typeof(eDirectionType), new Dictionary<string, Enum>()
                            {
                                { "CoordSys_Global", eDirectionType.Global }, { "CoordSys_Local", eDirectionType.Local },
                                { "CoordSys_UserCoordSys",  eDirectionType.UserCoordSys }, { "CoordSys_Projected",  eDirectionType.Projected },
                                { "CoordSys_Bracing",  eDirectionType.Bracing }
                            }
                        },
                        {
                            typeof(eLinkType), new Dictionary<string, Enum>()
                            {
                                { "LinkType_Node", eLinkType.Point }, { "LinkType_Line", eLinkType.Line }
                            }
                        },
                        {
                            typeof(eBeamDefType), new Dictionary<string, Enum>()
                            {
                                { "BeamDef_BySelection", eBeamDefType.BySelection }, { "BeamDef_ByPlane", eBeamDefType.ByPlane }
                            }
                        },
                        {
                            typeof(PlacementDirection), new Dictionary<string, Enum>()
                            {
                                { "LineWindForce_Direction_Y", PlacementDirection.Y }, { "LineWindForce_Direction_Z", PlacementDirection.Z }
                            }
                        },
                        {
                            typeof(FrictionType), new Dictionary<string, Enum>()
                            {
                                { "WindpressFriction_Type_Smooth", FrictionType.Smooth }, { "WindpressFriction_Type_Rough", FrictionType.Rough },
                                { "WindpressFriction_Type_VeryRough", FrictionType.VeryRough }, { "WindpressFriction_Type_User", FrictionType.User }
                            }
                        },
                        {
                            typeof(WindSurfaceZoneGenerationRule), new Dictionary<string, Enum>()
                            {
                                { "ZoneAuto", WindSurfaceZoneGenerationRule.Auto }, { "ZoneManual", WindSurfaceZoneGenerationRule.Manual }
                                , { "ZoneManualOnly", WindSurfaceZoneGenerationRule.ManualOnly }
                            }
                        },
                        {
                            typeof(PortionType), new Dictionary<string, Enum>()
                            {
                                { "Portion", PortionType.Portion }, { "Storey", PortionType.Storey }
                                , { "2DPortion", PortionType.Portion2D }
                            }
                        },
                        {
                            typeof(LengthDefinition), new Dictionary<string, Enum>()
                            {
                                { "Automatic", LengthDefinition.Auto }, { "Manual", LengthDefinition.Manual }
                            }
                        },
                        {
                            typeof(RebarPosition), new Dictionary<string, Enum>()
                            {
                                { "Rebar_Bottom", RebarPosition.Bottom }, { "Rebar_Top", RebarPosition.Top }
                            } 
                        },
                };
        }

        public static IReadOnlyDictionary<Type, IReadOnlyDictionary<Enum, string>> FromAPIToNative { get; }

        /// <summary>
        /// Returns the remapped string when both the value's exact enum type and the value itself
        /// are in FromAPIToNative; for example, eLinkType.Point gives "LinkType_Node". Otherwise it
        /// returns Enum.GetName, which is null for a value that has no named member.
        /// </summary>
        public static string ToStringWithRemap(Enum value)
        {
            var enumType = value.GetType();
            if (FromAPIToNative.TryGetValue(enumType, out var reverseMapping))
            {
                if (reverseMapping.TryGetValue(value, out var result))
                {
                    return result;
                }
            }
            return Enum.GetName(enumType, value);
        }

        /// <summary>
        /// Succeeds only for strings listed for T, with no fallback to the plain enum names. So
        /// "ULS" parses to LoadCombinationType.ULS_Other, while "ULS_Other" returns false and sets
        /// remappedResult to default.
        /// </summary>
        public static bool TryParseWithRemap<T>(string enumName, out T remappedResult) where T : struct, Enum
        {
            if (FromNativeToAPI.ContainsKey(typeof(T)) && FromNativeToAPI[typeof(T)].ContainsKey(enumName))
            {
                // Unboxing through object needs the stored Enum to be of type T itself; an entry
                // of another enum type would throw InvalidCastException here.
                remappedResult = (T)(object)FromNativeToAPI[typeof(T)][enumName];
                if (Enum.IsDefined(typeof(T), remappedResult))
                {
                    return true;
                }
            }
            remappedResult = default;
            return false;
        }
    }
}
