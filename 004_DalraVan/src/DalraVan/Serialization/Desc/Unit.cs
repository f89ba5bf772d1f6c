/*
 * Lists the metric and imperial units an attribute description can carry, each member pinned to an
 * explicit integer so its numeric value does not depend on member order.
 */
namespace DalraVan.Serialization.Desc;

public enum Unit
{
    /// <summary>
    /// Zero is the enum's default, so an unset Unit field or default(Unit) reads as INVALID_UNIT
    /// rather than a real unit.
    /// </summary>
    INVALID_UNIT = 0,
    noUnit = 1,
    mm = 2,
    cm = 3,
    m = 4,
    km = 5,
    mm2 = 6,
    N_Over_mm2 = 7,
    one_Over_Celsius = 8,
    one_over_rad = 9,
    one_over_thousand = 10,
    kg_Over_m3 = 11,
    deg = 12,
    rad = 13,
    kN = 14,
    kNm = 15,
    kNm2 = 16,
    kN_over_m = 17,
    kN_over_m2 = 18,
    Celsius = 19,
    inch = 20,
    foot = 21,
    squareFoot = 22,
    cubicFoot = 23,
    footOn4th = 24,
    footOn6th = 25,
    m2 = 26,
    m3 = 27,
    m4 = 28,
    m6 = 29,
    mm3 = 30,
    mm4 = 31,
    mm6 = 32,
    megaPascal = 33,
    MegaNewton_Over_Meter = 34,
    MegaNewtonMeter_Over_Radian = 35,
    one_over_Kelvin = 36,
    one_over_Fahrenheit = 37,
    pound_over_cubicFoot = 38,
    kiloPound_over_squareInch = 39,
    KiloNewtonMeter_Over_Radian = 40,
    KiloNewton_Over_Millimeter = 41,
    KiloPound_Over_Feet = 42,
    KiloPoundFeet_Over_Degree = 43,
    KiloPound = 44,
    KiloPoundFeet = 45,
    KiloPound_Over_SquareFeet = 46
}
