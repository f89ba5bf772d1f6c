/*
 * Standards are numbered 0 to 2 with UndefinedStd at -1; the default 0 is EN_1993_1_1.
 */
namespace DalraVan.ModelObjects.Calculation.Design
{
    public enum DesignStandard
    {
        UndefinedStd=-1,
        EN_1993_1_1=0,
        AISC_2010=1,
        MSZ_27003_1_5=2
    }
}
