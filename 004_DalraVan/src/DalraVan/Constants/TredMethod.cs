/*
 * Tred methods for a design stiffener, numbered 1 to 4 with INVALID as -1; each trailing comment
 * repeats its member in dotted form.
 */
namespace DalraVan.Constants
{
    public enum TredMethod
    {
        INVALID = -1,
        DesignStiffener_Tred_Auto_SigmaCr = 1, //Tred.Auto.SigmaCr
        DesignStiffener_Tred_Manual_SigmaCr = 2, //Tred.Manual.SigmaCr
        DesignStiffener_Tred_SigmaCr_K = 3, //Tred.SigmaCr-k
        DesignStiffener_Tred_Manual = 4 //Tred.Manual
    }
}
