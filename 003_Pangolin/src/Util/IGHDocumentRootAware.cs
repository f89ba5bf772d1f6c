/*
 * Exposes a Grasshopper document through a get-only property for implementers.
 */
using Grasshopper;

namespace Pangolin.Util
{
    public interface IGHDocumentRootAware
    {
        Grasshopper.Kernel.GH_Document GH_DocumentRoot { get; }
    }
}
