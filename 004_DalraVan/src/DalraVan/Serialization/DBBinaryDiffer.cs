/*
 * Compares two binary object streams read with one shared schema. Each object, keyed by its
 * instance Guid, is sorted into one of four groups: byte-identical in both, present in both with
 * differing attributes, only in A, or only in B. The constructor first scans A to its end,
 * recording each object's start offset. It then scans B, and for each Guid also seen in A it
 * re-reads both objects attribute by attribute through Diff. Every object is read as a type id int
 * followed by the attributes listed in that type's descriptor. A repeated Guid within either
 * stream throws.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.DiffOld;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization
{
    public class DBBinaryDiffer
    {
        /// <summary>
        /// The long values are stream offsets where objects start. Identical and OnlyInB hold B's
        /// offsets, while OnlyInA holds A's.
        /// </summary>
        public IReadOnlyDictionary<Guid, long> Identical => identical;
        public IReadOnlyDictionary<Guid, long> OnlyInA => onlyInA;
        public IReadOnlyDictionary<Guid, long> OnlyInB => onlyInB;
        public IReadOnlyDictionary<Guid, ObjDiffOld> Diffs => diffs;

        private Dictionary<Guid, long> identical = new Dictionary<Guid, long>();
        /// <summary>
        /// While B is being scanned, onlyInA serves as the index of A's objects. Each matched Guid
        /// is removed from it, so only unmatched A objects remain once the constructor finishes.
        /// </summary>
        private Dictionary<Guid, long> onlyInA = new Dictionary<Guid, long>();
        private Dictionary<Guid, long> onlyInB = new Dictionary<Guid, long>();
        private Dictionary<Guid, ObjDiffOld> diffs = new Dictionary<Guid, ObjDiffOld>();

        public Dictionary<Guid, List<Guid>> DiffGraph { get; private set; } = new Dictionary<Guid, List<Guid>>();

        public DBBinaryDiffer(CSDBSchema schema, ICSDBReader a, ICSDBReader b)
        {

            // Each GetObjInstanceGuid call reads one whole object, leaving the stream at the start
            // of the next object.
            while (a.Stream.Position != a.Stream.Length)
            {
                long A_pos = a.Stream.Position;
                Guid instanceGuid = GetObjInstanceGuid(a, schema);
                if (OnlyInA.ContainsKey(instanceGuid))
                    throw new Exception("Error: duplicate instanceGuid in A stream: " + instanceGuid);

                onlyInA.Add(instanceGuid, A_pos);

            }

            while (b.Stream.Position < b.Stream.Length)
            {
                long B_pos = b.Stream.Position;
                Guid instanceGuid = GetObjInstanceGuid(b, schema);
                if (OnlyInA.ContainsKey(instanceGuid))
                {
                    // Diff repositions both streams. It leaves B just past this object, so the B
                    // scan carries on from the right place.
                    ObjDiffOld diff = Diff(a, b, schema, B_pos, instanceGuid);
                    if (diff == null)
                        identical.Add(instanceGuid, B_pos);
                    else
                        diffs.Add(instanceGuid, diff);
                    onlyInA.Remove(instanceGuid);
                }
                else
                {
                    // A second B object whose Guid was already matched ends up in this branch,
                    // because the match removed that Guid from onlyInA. The Identical and Diffs
                    // checks catch it here.
                    if (OnlyInB.ContainsKey(instanceGuid) || Identical.ContainsKey(instanceGuid) || Diffs.ContainsKey(instanceGuid))
                        throw new Exception("Error: duplicate instanceGuid in B stream: " + instanceGuid);

                    onlyInB.Add(instanceGuid, B_pos);
                }
            }

        }

        /// <summary>
        /// Descriptor used to read the type id int that starts each object. Its name is the same
        /// INVALID_ATTR marker that the schema parser treats as the type id.
        /// </summary>
        private static AttrDesc genericInt
        {
            get => new AttrDesc(AttributeName.INVALID_ATTR, AttrValueType.eINT, Unit.noUnit);
        }

        /// <summary>
        /// Walks both objects using A's attribute list, since the type ids must match. Each
        /// attribute is consumed in both streams to measure its byte length. Different lengths, for
        /// example 4 bytes against 8, count as a difference without comparing bytes. Equal lengths
        /// are rewound and compared byte for byte. Returns null when no attribute differs.
        /// </summary>
        private ObjDiffOld Diff(ICSDBReader a, ICSDBReader b, CSDBSchema schema, long bPos, Guid instanceGuid)
        {
            long A_pos = OnlyInA[instanceGuid];
            a.Stream.Position = A_pos;
            b.Stream.Position = bPos;

            int objtype_A = a.GetInt32(genericInt);
            var A_objDesc = schema.ObjDescs[objtype_A];

            int objtype_B = b.GetInt32(genericInt);
            if (objtype_A != objtype_B) throw new Exception("Different Object types in obj diff comparison! InstanceGuid: " + instanceGuid);

            ObjDiffOld objDiff = new ObjDiffOld(A_pos, bPos);

            var posOfAttr_A = a.Stream.Position;
            var posOfAttr_B = b.Stream.Position;
            foreach (AttrDesc attrDesc in A_objDesc.AttrDescList)
            {
                a.ConsumeAttr(attrDesc);
                var read_A = a.Stream.Position - posOfAttr_A;

                b.ConsumeAttr(attrDesc);
                var read_B = b.Stream.Position - posOfAttr_B;
                if (read_A != read_B)
                { objDiff.Diffs.Add(new AttrDiffOld(posOfAttr_A, posOfAttr_B, attrDesc)); }
                else
                {
                    a.Stream.Position -= read_A;
                    b.Stream.Position -= read_B;

                    byte[] bufferA = new byte[read_A];
                    byte[] bufferB = new byte[read_B];

                    a.Stream.Read(bufferA, 0, (int)read_A);
                    b.Stream.Read(bufferB, 0, (int)read_B);
                    if (!bufferA.SequenceEqual(bufferB))
                    { objDiff.Diffs.Add(new AttrDiffOld(posOfAttr_A, posOfAttr_B, attrDesc)); }
                }
                // Moves both attribute start offsets forward by the measured lengths. In either
                // branch the streams already sit at these new offsets.
                posOfAttr_A += read_A;
                posOfAttr_B += read_B;

            }

            return (objDiff.Diffs.Count == 0) ? null : objDiff;
        }

        /// <summary>
        /// Reads one whole object and returns its InstanceGuid attribute, consuming every other
        /// attribute. For a type without that attribute the result stays Guid.Empty, which the
        /// duplicate checks treat like any other key.
        /// </summary>
        private Guid GetObjInstanceGuid(ICSDBReader reader, CSDBSchema schema)
        {
            int objType = reader.GetInt32(genericInt);

            var objDesc = schema.ObjDescs[objType];
            Guid instanceGuid = Guid.Empty;
            foreach (var attrDesc in objDesc.AttrDescList)
            {
                if (attrDesc.AttrName == AttributeName.InstanceGuid.ToString())
                {
                    instanceGuid = reader.GetGuid(attrDesc);
                }
                else
                {
                    reader.ConsumeAttr(attrDesc);
                }
            }

            return instanceGuid;
        }
    }
}
