// Stands in for the native section engine's managed wrappers: the wrapped enums. SectionBuilder converts them
// by member name to their DalraVan.Constants twins, so the names here repeat those.
namespace NorroRex.WrappedConstants
{
    public enum SectionType { INVALID = -1, Steel_Standard = 1, Steel_StandardMacro, Steel_Builtup, Steel_Plated, Steel_Model, Steel_Riveted, Concrete, Composite, Composite_Beam, Timber, Special_BRB }
    public enum eShapingMethod { INVALID = -1, ShapingMethod_ColdFormed = 1, ShapingMethod_PressBroken, ShapingMethod_OtherColdFormed, ShapingMethod_HotRolled, ShapingMethod_Welded }
    public enum eThicknessToleranceType { INVALID = -1, ThicknessTolerance_Manual = 1, ThicknessTolerance_Normal, ThicknessTolerance_Special }
    public enum EdgeStiffnerType { Stiffener_Edge_OneFolding = 1, Stiffener_Edge_TwoFoldings }
    public enum IntermediateStiffnerType { Stiffener_Inter_Rounded = 1, Stiffener_Inter_Plate, Stiffener_Inter_Triangle }
    public enum eEnd { EndA, EndB, Relative }
    public enum PlateSide { INVALID = -1, Left = 1, Right, Center }
    public enum PlateBucklingType { INVALID = -1, SectionDrafter_PlateCalcEff = 1, SectionDrafter_PlateCalcEff_Rolled, SectionDrafter_PlateCalcEff_Welded, SectionDrafter_PlateFullyEffective, SectionDrafter_PlateNonEffective, SectionDrafter_Dummy }
    public enum PlateEccentricity { INVALID = -1, Left = 1, Right, Center }
    public enum SecDraft_SectionType { INVALID = -1, SecDraft_GeneralShape = 1, SecDraft_GeneralPlate, SecDraft_OnePlate }
    public enum DesignCode { INVALID = -1, Standard_EN1993_1_1 = 1, Standard_EN1993_1_3, Standard_EN1993_1_5 }
    public enum BucklingCurve { INVALID = -1, UNSET, BucklingCurve_A0, BucklingCurve_A, BucklingCurve_B, BucklingCurve_C, BucklingCurve_D }
    public enum eLTB_CalcMode { INVALID = -1, LTB_GeneralCase = 1, LTB_RolledWelded }
    public enum SectionGeometryClosedness { INVALID = -1, SectionType_Unknown = 1, SectionType_Open, SectionType_Closed }
    public enum eSectionShape { INVALID = -1, SectionShape_FreeForm = 1, SectionShape_ParallelFlanged_I, SectionShape_SlopeFlanged_I, SectionShape_HotRolled_L, SectionShape_RHS, SectionShape_HotRolled_C, SectionShape_HotRolled_U, SectionShape_Welded_I, SectionShape_CHS, SectionShape_Plate, SectionShape_Welded_Box, SectionShape_Cable, SectionShape_C, SectionShape_Z, SectionShape_U, SectionShape_L }
    public enum TredMethod { INVALID = -1, DesignStiffener_Tred_Auto_SigmaCr = 1, DesignStiffener_Tred_Manual_SigmaCr, DesignStiffener_Tred_SigmaCr_K, DesignStiffener_Tred_Manual }
    public enum DesignStiffenerType { INVALID = -1, DesignStiffener_IntermediateSingle = 1, DesignStiffener_IntermediateDouble, DesignStiffener_EdgeSingleFolded, DesignStiffener_EdgeDoubleFolded }
}
