/*
 * Replaces the system object's portion and storey roots with two portion folders looked up in the
 * model's object list by fixed instance GUIDs. The swap happens only when the current portion root
 * and storey root carry one specific pair of GUIDs.
 */
using System;
using System.Linq;

namespace DalraVan.Serialization
{
    public static class DeserializeHelper
    {
        public static void UpdateLoadedPortionFolderRoots(this ModelObjects.General.NorroRexModel model)
        {
            try
            {
                var sroot = model.SystemModelObject.PortionRoot;
                var prootToReplace = model.SystemModelObject.StoreyRoot;
                // Single throws when no object or more than one object has this GUID, and the
                // empty catch absorbs that, leaving both roots as they were. The `as` cast yields
                // null if the match is not a PortionFolder.
                var portionRootToReplaceWith = model.AsList.Where(pf => pf.InstanceGuid == Guid.Parse("1ef9102e-7890-3744-ab86-3d0650be8e85")).Select(pf => pf as ModelObjects.General.Portions.PortionFolder).Single();
                var storeyRootToReplaceWith = model.AsList.Where(pf => pf.InstanceGuid == Guid.Parse("374e483e-7c62-8e48-b5be-f2650d014b1f")).Select(pf => pf as ModelObjects.General.Portions.PortionFolder).Single();

                // The portion root is tested against the same GUID that selected its replacement
                // above.
                if (sroot.InstanceGuid == Guid.Parse("1ef9102e-7890-3744-ab86-3d0650be8e85") && prootToReplace.InstanceGuid == Guid.Parse("d9ebcc86-0e08-460e-a3a5-96137356784c"))
                {
                    model.SystemModelObject.PortionRoot = portionRootToReplaceWith;
                    model.SystemModelObject.StoreyRoot = storeyRootToReplaceWith;
                }
            }
            catch(Exception)
            {
            }
        }
    }
}
