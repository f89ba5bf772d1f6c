/*
 * First or second order dynamic calculation; Din1stOrder is 0 and the default.
 */
namespace DalraVan.ModelObjects.General
{
    public enum DynamicCalcOrder
    {
        Din1stOrder,Din2ndOrder
    }
}
