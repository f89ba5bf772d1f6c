/*
 * Numbers every design subform consecutively, from Unset = 0 to 48, grouped by kind of check: pure
 * resistances, plastic and conservative interactions, shear buckling, global stability, fire and
 * stable lengths. SteelDesignSubformEN1993 casts GeneralElastic from here but repeats the pure
 * forms as literals. Renumbering here therefore moves GeneralElastic and leaves the pure forms
 * behind.
 */
namespace DalraVan.Constants
{
    public enum SteelDesignSubform
    {
        Unset = 0,
        EN1993_GeneralElastic = 1,
        /// <summary>
        /// The pure forms run from 2 to 8 and match the PureForms literals in
        /// SteelDesignSubformEN1993.
        /// </summary>
        EN1993_PureTension = 2,
        EN1993_PureCompression = 3,
        EN1993_PureBendY = 4,
        EN1993_PureBendZ = 5,
        EN1993_PureShearY = 6,
        EN1993_PureShearZ = 7,
        EN1993_PureTorsion = 8,
        //PlastInster
        EN1993_PlastInterVTShearY_IH = 9,
        /// <summary>
        /// Plastic interaction forms span 9 to 27, with Y and Z variants in adjacent pairs up to 24
        /// and combined YZ forms at 25 to 27.
        /// </summary>
        EN1993_PlastInterVTShearZ_IH = 10,
        EN1993_PlastInterVTShearY_U = 11,
        EN1993_PlastInterVTShearZ_U = 12,
        EN1993_PlastInterVTShearY_RHS = 13,
        EN1993_PlastInterVTShearZ_RHS = 14,
        EN1993_PlastInterMVTBendY = 15,
        EN1993_PlastInterMVTBendZ = 16,
        EN1993_PlastInterMNVTBendY_Rect = 17,
        EN1993_PlastInterMNVTBendZ_Rect = 18,
        EN1993_PlastInterMNVTBendY_IH = 19,
        EN1993_PlastInterMNVTBendZ_IH = 20,
        EN1993_PlastInterMNVTBendY_RHS = 21,
        EN1993_PlastInterMNVTBendZ_RHS = 22,
        EN1993_PlastInterMNVTBendY_CHS = 23,
        EN1993_PlastInterMNVTBendZ_CHS = 24,
        EN1993_PlastInterMNVTBendYZ_IH = 25,
        EN1993_PlastInterMNVTBendYZ_RHS = 26,
        EN1993_PlastInterMNVTBendYZ_CHS = 27,
        EN1993_ConservInter13 = 28,
        EN1993_ConservInter4 = 29,
        EN1993_ShearBuckling_Z = 30,
        EN1993_ShearBuckling_Y = 31,
        EN1993_GlobStability = 32,
        EN1993_GlobStability_OSRM = 33,
        /// <summary>
        /// Fire forms occupy 34 to 42.
        /// </summary>
        EN1993_FirePureTension = 34,
        EN1993_FirePureCompression = 35,
        EN1993_FirePureBendY = 36,
        EN1993_FirePureBendZ = 37,
        EN1993_FirePureShearY = 38,
        EN1993_FirePureShearZ = 39,
        EN1993_FireConservInter13 = 40,
        EN1993_FireGeneral = 41,
        EN1993_FireCritTemp = 42,
        EN1993_KSpan = 43,
        /// <summary>
        /// Stable length forms take the last numbers, 44 to 48, so members appended after 48 leave
        /// existing values unchanged.
        /// </summary>
        EN1993_StableLengthLateral1 = 44,
        EN1993_StableLengthLateral2 = 45,
        EN1993_StableLengthTorsional1 = 46,
        EN1993_StableLengthTorsional2 = 47,
        EN1993_StableLengthTorsional3 = 48
    }
}
