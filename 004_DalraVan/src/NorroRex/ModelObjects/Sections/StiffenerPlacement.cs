/*
 * Placement options for cold-formed stiffeners, with implicit values starting at CFSAny = 0.
 */
namespace NorroRex.ModelObjects.Sections
{
    public enum StiffenerPlacement
    {
        CFSAny,
        CFSMiddleOnly,
        CFSHiddenEdge
    }
}
