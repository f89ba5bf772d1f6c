/*
 * Intermediate stiffener shapes numbered 1 to 3, with no zero member.
 */
namespace DalraVan.Constants
{
    public enum IntermediateStiffnerType
    {
        Stiffener_Inter_Rounded = 1,
        Stiffener_Inter_Plate = 2,
        Stiffener_Inter_Triangle = 3
    }
}
