/*
 * Holds the design data of one stiffener of a section draft and rebuilds it from serialized
 * values. Its links to other model objects sit in reference fields that the constructor creates,
 * with the section draft marked eOwnedBy and the rest eNotSet, and the public properties read
 * through them. Deserialization goes through the nested proxy: its plain properties are filled
 * first, then DeserializeDerived copies them into a new stiffener and sets each reference, or
 * returns null when the section draft or a valid type is missing.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Sections
{
    /// <summary>
    /// Design data of a stiffener of a section draft: the plate segments and stiffeners it is made
    /// of (PlateSegments1/2), the plate it supports, the web, and the critical stresses and factors
    /// of its reduced-thickness method. It is owned by its section draft.
    /// </summary>
    [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER")]
    public class SecDraft_DesignStiffener : ModelObject
    {
        /// <summary>
        /// Links to other model objects are held in reference fields, and each public getter
        /// converts its field to the referenced object.
        /// </summary>
        private readonly ModObjRef<SecDraft_Section> _secDraft;
        /// <summary>
        /// Either list may mix plate segments and stiffeners, since both implement
        /// IDesignPlateSegment.
        /// </summary>
        private readonly ModObjRefList<IDesignPlateSegment> _plateSegments1;
        private readonly ModObjRefList<IDesignPlateSegment> _plateSegments2;
        private readonly ModObjRef<SecDraft_PlateSegment> _supportedPlate;
        private readonly ModObjRef<SecDraft_PlateSegment> _webPlate;

        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_SecDraftID")]
        public SecDraft_Section SecDraft => _secDraft;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_Type")]
        public DesignStiffenerType Type { get; private set; } = DesignStiffenerType.INVALID;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_PlateSegmentIDs1")]
        public IReadOnlyList<IDesignPlateSegment> PlateSegments1 => _plateSegments1;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_PlateSegmentIDs2")]
        public IReadOnlyList<IDesignPlateSegment> PlateSegments2 => _plateSegments2;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_SupportedPlateID")]
        public SecDraft_PlateSegment SupportedPlate => _supportedPlate;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_WebPlateSegmentID")]
        public SecDraft_PlateSegment WebPlate => _webPlate;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_Hw")]
        public float Hw { get; private set; }
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_AutoCalculate")]
        public TredMethod TredMethod { get; private set; } = TredMethod.INVALID;
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_SigmaCr_N")]
        public double SigmaCr_N { get; private set; }
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_SigmaCr_M")]
        public double SigmaCr_M { get; private set; }
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_K_N")]
        public double K_N { get; private set; }
        [CustomSerializedName("SECDRAFT_DESIGN_STIFFENER_K_M")]
        public double K_M { get; private set; }

        /// <summary>
        /// The references are created here rather than in field initializers because each takes
        /// this object, which an initializer cannot use.
        /// </summary>
        public SecDraft_DesignStiffener() : base()
        {
            _secDraft = new(this, eReferenceType.eOwnedBy);
            _plateSegments1 = new(this, eReferenceType.eNotSet);
            _plateSegments2 = new(this, eReferenceType.eNotSet);
            _supportedPlate = new(this, eReferenceType.eNotSet);
            _webPlate = new(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// A missing section draft fails too, since null?.IsValid() gives null, which is not true;
        /// so does an INVALID type or an invalid section draft.
        /// </summary>
        public override bool IsValid() => Type != DesignStiffenerType.INVALID && SecDraft?.IsValid() == true;

        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);

        #region Deserialization
        /// <summary>
        /// Being nested, the proxy can set the stiffener's private setters and readonly reference
        /// fields' contents directly.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<SecDraft_DesignStiffener>
        {
            public SecDraft_Section SecDraft { get; set; }
            public DesignStiffenerType Type { get; set; } = DesignStiffenerType.INVALID;
            public List<IDesignPlateSegment> PlateSegments1 { get; set; } = [];
            public List<IDesignPlateSegment> PlateSegments2 { get; set; } = [];
            public SecDraft_PlateSegment SupportedPlate { get; set; }
            public SecDraft_PlateSegment WebPlate { get; set; }
            public float Hw { get; set; }
            public TredMethod TredMethod { get; set; } = TredMethod.INVALID;
            public double SigmaCr_N { get; set; }
            public double SigmaCr_M { get; set; }
            public double K_N { get; set; }
            public double K_M { get; set; }

            /// <summary>
            /// Only the section draft and the type are required; the plates, segment lists and
            /// numbers may stay at their defaults.
            /// </summary>
            protected override bool IsSetDerived => SecDraft != null && Type != DesignStiffenerType.INVALID;
            protected override SecDraft_DesignStiffener DeserializeDerived()
            {
                // An incomplete proxy yields null instead of a partly built stiffener.
                if (!IsSetDerived)
                    return null;
                var stiffener = new SecDraft_DesignStiffener
                {
                    Type = Type, Hw = Hw, TredMethod = TredMethod, SigmaCr_N = SigmaCr_N, SigmaCr_M = SigmaCr_M,
                    K_N = K_N, K_M = K_M, InstanceGuid = InstanceGuid, OwnerGuid = OwnerGuid
                };
                // The reference fields are readonly and created by the constructor, so they are
                // filled with Set after construction instead of in the initializer.
                stiffener._secDraft.Set(SecDraft);
                stiffener._supportedPlate.Set(SupportedPlate);
                stiffener._webPlate.Set(WebPlate);
                // Each item is added in list order to the stiffener's own reference list; an empty
                // list adds nothing.
                PlateSegments1.ForEach(stiffener._plateSegments1.Add);
                PlateSegments2.ForEach(stiffener._plateSegments2.Add);
                return stiffener;
            }
        }
        #endregion Deserialization
    }
}
