/*
 * Describes an elrofen format version as an agent, major, minor and patch numbers, and a change
 * note. It keeps the list of all versions and treats the last entry as the current one.
 * Compatibility is judged on the major number alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization
{
    public readonly struct ElroFenVersion
    {
        public string Agent { get; }
        public int Major { get; }
        public int Minor { get; }
        public int Patch { get; }
        public string Changes { get; }

        public ElroFenVersion(string agent,
                                int major,
                                int minor,
                                int patch,
                                string changes)
        {
            Agent = agent;
            Major = major;
            Minor = minor;
            Patch = patch;
            Changes = changes;
        }
        

        /// <summary>
        /// Rebuilds the change log and takes its last element, so a new version must be appended at
        /// the end of the list. With the entries shown, this is 7.0.0.
        /// </summary>
        public static ElroFenVersion Current => ChangeLog.Last();

        /// <summary>
        /// Minor and patch are ignored. Against current 7.0.0, a file marked 7.9.3 passes, 8.0.0
        /// fails, and any lower major such as 1.1.0 passes.
        /// </summary>
        public bool CompatibleWithCurrent()
        {
            if(Major > Current.Major)
                return false;

            return true;
        }

        /// <summary>
        /// Each access builds a new list. The entries are in ascending order, which Current depends
        /// on.
        /// </summary>
        public static IReadOnlyList<ElroFenVersion> ChangeLog => new List<ElroFenVersion>()
        {
            new ElroFenVersion("NorroRexAPI", 1, 1, 0, "added separeate preview.png file into elrofen archive."),
            new ElroFenVersion("NorroRexAPI", 1, 2, 0, "added HaunchedMember into elrofen archive."),
            new ElroFenVersion("NorroRexAPI", 1, 3, 0, "added Global model settings object into elrofen archive, fixed big endian Guid serialization."),
            new ElroFenVersion("NorroRexAPI", 2, 3, 0, "major version jump due to section generation modifications in NorroRex."),
            new ElroFenVersion("NorroRexAPI", 3, 0, 0, "major version jump due to link element modifications in NorroRex."),
            new ElroFenVersion("NorroRexAPI", 4, 0, 0, "major version jump due to Structural member (beam) finite element type modifications in NorroRex."),
            new ElroFenVersion("NorroRexAPI", 5, 0, 0, "portion folder support, meterological loads"),
            new ElroFenVersion("NorroRexAPI", 5, 1, 0, "design settings calculation order update with DB version 1613"),
            new ElroFenVersion("NorroRexAPI", 6, 0, 0, "section id attribute names changed in reference holders like macro object"),
            new ElroFenVersion("NorroRexAPI", 7, 0, 0, "multiple object attrs modified from raw int to enum types"),
        };
    }
}
