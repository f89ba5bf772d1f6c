/*
 * Sixteen surface types run from 0 to 15: Wind_SurfTypeUser is 0 and the default, then the rest
 * follow in order, so EN1991_1_4_DuopitchRoofs is 7 and EN1991_1_4_Signboards is 15; inserting a
 * member shifts every later value.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
    public enum WindSurfaceType
    {
        Wind_SurfTypeUser,
        EN1991_1_4_RectBuildWalls,
        EN1991_1_4_FlatRoofsSharpEaves,
        EN1991_1_4_FlatRoofsParapets,
        EN1991_1_4_FlatRoofsCurvedEaves,
        EN1991_1_4_FlatRoofsMansardEaves,
        EN1991_1_4_MonopitchRoofs,
        EN1991_1_4_DuopitchRoofs,
        EN1991_1_4_HippedRoofs,
        EN1991_1_4_MultispanRoofsMonopitch,
        EN1991_1_4_MultispanRoofsDuopitch,
        EN1991_1_4_VaultedRoofs,
        EN1991_1_4_Domes,
        EN1991_1_4_CanopyRoofs,
        EN1991_1_4_FreeStandingWalls,
        EN1991_1_4_Signboards
    }
}
