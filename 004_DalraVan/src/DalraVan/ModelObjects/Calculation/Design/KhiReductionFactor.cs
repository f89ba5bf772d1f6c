/*
 * SmallerBetween_Khi_KhiLT is 0 and the default; InterpolateBetween_Khi_KhiLT is 1.
 */
namespace DalraVan.ModelObjects.Calculation.Design
{
    public enum KhiReductionFactor
    {
        SmallerBetween_Khi_KhiLT, InterpolateBetween_Khi_KhiLT
    }
}
