/*
 * Section macro codes whose number is repeated as each name's suffix, for example eHotRHS_4 = 4.
 * Steel codes lie below 200, concrete sits at 406 and reinforced concrete in the 800s. Members are
 * not declared in numeric order, so Enum.GetValues lists them sorted by value rather than as
 * written. A new code must not reuse a number already taken.
 */
namespace NorroRex.ModelObjects.Sections
{
    public enum SectionMacroCode
    {
        Unset = 0,

        //Steel...
        eRolledIorH_1 = 1,
        eRolledAngle_3 = 3,
        eRolledParallelU_7 = 7,
        eHotCHS_8 = 8,
        eHotRHS_4 = 4,
        eHotSHS_11 = 11,
        eFlateShape_10 = 10,
        eSquareSteel_22 = 22,
        eRoundBar_114 = 114,
        eT_16 = 16,
        eWeldedIorH_101 = 101,
        eWeldedIorH_Slant_118 = 118,
        eWeldedBox_102 = 102,
        eWeldedT_115 = 115,
        eWeldedC_119 = 119,
        eW_Maltese_110 = 110,
        eW_HalfMaltese_111 = 111,
        eW_Hat_112 = 112,
        eWQSection_116 = 116,
        eColdL_113 = 113,
        eColdCHS_19 = 19,
        eColdSigmaWithStiffener_124 = 124,
        eColdZetaWithStiffener_125 = 125,
        eColdZWithStiffener_122 = 122,
        eColdCWithStiffener_123 = 123,
        eColdOmegaWithStiffener_126 = 126,
        eRHS_21 = 21,
        eSHS_20 = 20,

        //Concrete...
        eRectangular_406 = 406,

        //RC...
        eReinforcedRectangular_802 = 802,
        eReinforcedColumnRectangle_805 = 805,
        eReinforcedColumnCircle_804 = 804,
    }
}
