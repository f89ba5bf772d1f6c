/*
 * Records where two streams, A and B, differ. ObjDiffOld holds one object's position in each
 * stream and a list of AttrDiffOld entries. Each entry gives the positions of one differing
 * attribute in both streams along with its descriptor. Both types only carry data and do no
 * comparing.
 */
using System.Collections.Generic;
using DalraVan.Serialization.Desc;

namespace DalraVan.Serialization.DiffOld
{
    // handles changes in streamed data model objects
    public class ObjDiffOld
    {
        public long AStreamPos { get; }
        public long BStreamPos { get; }

        /// <summary>
        /// The list starts empty; entries are appended after construction.
        /// </summary>
        public List<AttrDiffOld> Diffs { get; } = new();

        public ObjDiffOld(long aStreamPos, long bStreamPos)
        {
            AStreamPos = aStreamPos;
            BStreamPos = bStreamPos;
        }
    }

    public class AttrDiffOld
    {
        public AttrDesc AttrDesc { get; }
        public long AStreamPos { get; }
        public long BStreamPos { get; }

        public AttrDiffOld(long aStreamPos, long bStreamPos, AttrDesc attrDesc)
        {
            AStreamPos = aStreamPos;
            BStreamPos = bStreamPos;
            AttrDesc = attrDesc;
        }
    }
}
