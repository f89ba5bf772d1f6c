/*
 * Cold-formed stiffener locations, with implicit values running from CFSEdgeTop = 0 to CFSWeb = 4.
 */
namespace NorroRex.ModelObjects.Sections
{
    public enum StiffenerType
    {
        CFSEdgeTop,
        CFSEdgeBottom,
        CFSFlangeTop,
        CFSFlangeBottom,
        CFSWeb
    }
}
