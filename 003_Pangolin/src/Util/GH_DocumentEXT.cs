/*
 * Climbs from a document through each owner's document until none is left, and returns the
 * outermost one. A null input returns null.
 */
using Grasshopper;
using Grasshopper.Kernel;

namespace Pangolin.Util
{
    public static class GH_DocumentEXT
    {
        public static GH_Document GetRootDocument(this GH_Document document)
        {
            GH_Document? temp = document;
            GH_Document? output = null;
            while (temp != null)
            {
                output = temp;
                temp = temp.Owner?.OwnerDocument();
            }

            return output;
        }
    }
}
