/*
 * Two calculation modes at 1 and 2, with INVALID at -1; 0 names no member.
 */
namespace DalraVan.Constants
{
    public enum eLTB_CalcMode
    {
		INVALID = -1,
		LTB_GeneralCase = 1,
		LTB_RolledWelded = 2
	}
}
