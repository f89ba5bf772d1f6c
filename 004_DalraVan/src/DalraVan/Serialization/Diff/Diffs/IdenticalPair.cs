/*
 * Pairs two object proxies from the a and b sides.
 */
using DalraVan.Serialization.Diff.DiffProxy;

namespace DalraVan.Serialization.Diff.Diffs
{
    public class IdenticalPair
    {
        public ObjProxy A { get; private set; }
        public ObjProxy B { get; private set; }

        public IdenticalPair(ObjProxy a, ObjProxy b)
        {
            A = a;
            B = b;
        }

        public override string ToString()
        {
            // Describes the pair by A's type and instance guid only. B is not consulted.
            return A.Desc.ObjType + " " + A.InstanceGuid.ToString();
        }
    }
}
