/*
 * Holds the steel design settings for one Section: design codes, buckling curves, LTB calc mode,
 * shape and closedness, shaping method, thickness tolerance and plate segment lists for the
 * flanges and for shear in Y and Z. The object is tied to its Section through an owned-by
 * reference, which lets code such as SectionBank reach it through the Section's back-references.
 * Scalar values cannot change after construction and are filled only by the private constructor,
 * which the nested DeserializationProxy calls once the values it read are complete. IsValid then
 * checks the plate segments, the Section's macro code and the enum fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;


namespace DalraVan.ModelObjects.Sections
{
    public class SectionDesignParam_Steel : ModelObject
    {
        /// <summary>
        /// The Section setter writes through Set rather than replacing this field, so the readonly
        /// reference holder stays the same object.
        /// </summary>
        private readonly ModObjRef<Section> _section; //2-way own with Section
        /// <summary>
        /// All four plate lists are created in the parameterless constructor, filled once in the
        /// private constructor, and exposed only as read-only views.
        /// </summary>
        private readonly ModObjRefList<SecDraft_PlateSegment> _bottomFlangePlates; //1-way own<
        private readonly ModObjRefList<SecDraft_PlateSegment> _topFlangePlates; //1-way own<
        private readonly ModObjRefList<SecDraft_PlateSegment> _shearZ_PlateSegments; //1-way own<
        private readonly ModObjRefList<SecDraft_PlateSegment> _shearY_PlateSegments; //1-way own<
        public Section Section { get => _section; set => _section.Set(value); }

        public IReadOnlyList <SecDraft_PlateSegment> ShearY_PlateSegments => _shearY_PlateSegments;
        public IReadOnlyList<SecDraft_PlateSegment> ShearZ_PlateSegments => _shearZ_PlateSegments;
        public IReadOnlyList<SecDraft_PlateSegment> TopFlangePlates => _topFlangePlates;
        public IReadOnlyList<SecDraft_PlateSegment> BottomFlangePlates => _bottomFlangePlates;
        /// <summary>
        /// These get-only properties can be assigned only in a constructor, so an object made with
        /// the public constructor keeps their default values.
        /// </summary>
        public DesignCode DesignCode_Strength { get; }
        public DesignCode DesignCode_GlobalBuckling { get; }
        public DesignCode DesignCode_LocalBuckling { get; }
        public BucklingCurve BucklingCurveX { get; }
        public BucklingCurve BucklingCurveY { get; }
        public BucklingCurve BucklingCurveZ { get; }
        public BucklingCurve BucklingCurveLTB { get; }
        public BucklingCurve BucklingCurveLTB_Purlin { get; }
        public eLTB_CalcMode LTB_CalcMode { get; }
        public SectionGeometryClosedness SectionType { get; }
        public eSectionShape SectionShape { get; }
        public eShapingMethod ShapingMethod {  get; }
        public float Hd { get; }
        public eThicknessToleranceType ThicknessToleranceType { get; }
        public float ThicknessToleranceValue { get; }
        public float NumberOf90DegreeFoldings { get; }

        /// <summary>
        /// Creates the reference holders with this object as holder; the private constructor chains
        /// here so the lists exist before AddMultiple runs.
        /// </summary>
        public SectionDesignParam_Steel() :base()
        {
            _section = new ModObjRef<Section>(this, eReferenceType.eOwnedBy);
            _bottomFlangePlates = new ModObjRefList<SecDraft_PlateSegment>(this, eReferenceType.eOwnedBy);
            _topFlangePlates = new ModObjRefList<SecDraft_PlateSegment>(this, eReferenceType.eOwnedBy);
            _shearZ_PlateSegments = new ModObjRefList<SecDraft_PlateSegment>(this, eReferenceType.eOwnedBy);
            _shearY_PlateSegments = new ModObjRefList<SecDraft_PlateSegment>(this, eReferenceType.eOwnedBy);
        }
        /// <summary>
        /// Called by the proxy; the lists are appended in parameter order (bottom, top, shear Z,
        /// shear Y), and InstanceGuid and OwnerGuid are taken from the read data.
        /// </summary>
        private SectionDesignParam_Steel(IList<SecDraft_PlateSegment> bottomFlangePlates,
                                            IList<SecDraft_PlateSegment> topFlangePlates,
                                            IList<SecDraft_PlateSegment> shearZ_PlateSegments,
                                            IList<SecDraft_PlateSegment> shearY_PlateSegments,
                                            Section section,
                                            DesignCode designCode_Strength,
                                            DesignCode designCode_GlobalBuckling,
                                            DesignCode designCode_LocalBuckling,
                                            BucklingCurve bucklingCurveX,
                                            BucklingCurve bucklingCurveY,
                                            BucklingCurve bucklingCurveZ,
                                            BucklingCurve bucklingCurveLTB,
                                            BucklingCurve bucklingCurveLTB_Purlin,
                                            eLTB_CalcMode lTB_CalcMode,
                                            SectionGeometryClosedness sectionType,
                                            eSectionShape sectionShape,
                                            eShapingMethod shapingMethod,
                                            float hd,
                                            eThicknessToleranceType thicknessToleranceType,
                                            float thicknessToleranceValue,
                                            float numberOf90DegreeFoldings,
                                            Guid instanceGuid,
                                            Guid ownerGuid) : this()
        {
            _bottomFlangePlates.AddMultiple(bottomFlangePlates);
            _topFlangePlates.AddMultiple(topFlangePlates);
            _shearZ_PlateSegments.AddMultiple(shearZ_PlateSegments);
            _shearY_PlateSegments.AddMultiple(shearY_PlateSegments);
            // Assigning through the property routes the section into the owned-by reference
            // instead of overwriting the field.
            Section = section;
            DesignCode_Strength = designCode_Strength;
            DesignCode_GlobalBuckling = designCode_GlobalBuckling;
            DesignCode_LocalBuckling = designCode_LocalBuckling;
            BucklingCurveX = bucklingCurveX;
            BucklingCurveY = bucklingCurveY;
            BucklingCurveZ = bucklingCurveZ;
            BucklingCurveLTB = bucklingCurveLTB;
            BucklingCurveLTB_Purlin = bucklingCurveLTB_Purlin;
            LTB_CalcMode = lTB_CalcMode;
            SectionType = sectionType;
            SectionShape = sectionShape;
            ShapingMethod = shapingMethod;
            Hd = hd;
            ThicknessToleranceValue = thicknessToleranceValue;
            ThicknessToleranceType = thicknessToleranceType;
            NumberOf90DegreeFoldings = numberOf90DegreeFoldings;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Returns false at the first failure, in this order: any invalid plate segment, a Section
        /// with no owned-by SectionMacro, a macro code outside the accepted list, then any checked
        /// enum still INVALID.
        /// </summary>
        public override bool IsValid()
        {
            foreach (SecDraft_PlateSegment i in ShearY_PlateSegments)
                if (!i.IsValid())
                    return false;
            foreach (SecDraft_PlateSegment i in ShearZ_PlateSegments)
                if (!i.IsValid())
                    return false;
            foreach (SecDraft_PlateSegment i in TopFlangePlates)
                if (!i.IsValid())
                    return false;
            foreach (SecDraft_PlateSegment i in BottomFlangePlates)
                if (!i.IsValid())
                    return false;
            if (this.Section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Count == 0)
                return false;
            // Only the first owned-by macro's code decides; for example a macro with
            // eColdZWithStiffener_122 passes, while any code not listed, including Unset, returns
            // false.
            switch (this.Section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).First().SectionMacroCode)
            {
                case SectionMacroCode.eRolledIorH_1:
                case SectionMacroCode.eRolledAngle_3:
                case SectionMacroCode.eHotRHS_4:
                case SectionMacroCode.eRolledParallelU_7:
                case SectionMacroCode.eHotCHS_8:
                case SectionMacroCode.eFlateShape_10:
                case SectionMacroCode.eHotSHS_11:
                case SectionMacroCode.eT_16:
                case SectionMacroCode.eColdCHS_19:
                case SectionMacroCode.eSHS_20:
                case SectionMacroCode.eRHS_21:
                case SectionMacroCode.eSquareSteel_22:
                case SectionMacroCode.eWeldedIorH_101:
                case SectionMacroCode.eWeldedBox_102:
                case SectionMacroCode.eW_Maltese_110:
                case SectionMacroCode.eW_HalfMaltese_111:
                case SectionMacroCode.eW_Hat_112:
                case SectionMacroCode.eRoundBar_114:
                case SectionMacroCode.eWeldedT_115:
                case SectionMacroCode.eWQSection_116:
                case SectionMacroCode.eWeldedIorH_Slant_118:
                case SectionMacroCode.eWeldedC_119:
                    break;
                // The cold-formed codes form a separate group but are accepted exactly like the
                // rolled and welded codes above.
                case SectionMacroCode.eColdL_113:
                case SectionMacroCode.eColdZWithStiffener_122:
                case SectionMacroCode.eColdCWithStiffener_123:
                case SectionMacroCode.eColdSigmaWithStiffener_124:
                case SectionMacroCode.eColdZetaWithStiffener_125:
                case SectionMacroCode.eColdOmegaWithStiffener_126:
                    break;
                default:
                    return false;
            }
            // BucklingCurveX, BucklingCurveLTB_Purlin, Hd, the thickness tolerance values and
            // NumberOf90DegreeFoldings are not part of this check.
            if (this.DesignCode_Strength == DesignCode.INVALID || this.DesignCode_GlobalBuckling == DesignCode.INVALID ||
                this.DesignCode_LocalBuckling == DesignCode.INVALID || this.BucklingCurveY == BucklingCurve.INVALID ||
                this.BucklingCurveZ == BucklingCurve.INVALID || this.BucklingCurveLTB == BucklingCurve.INVALID ||
                this.LTB_CalcMode == eLTB_CalcMode.INVALID || this.SectionType == SectionGeometryClosedness.INVALID ||
                this.SectionShape == eSectionShape.INVALID || ShapingMethod == eShapingMethod.INVALID)
                return false;
            return true;
        }
        public override void Serialize(ISerializer serializer)
        {
            // Hands the object to the serializer, which decides which members are written.
            serializer.Serialize(this);
        }

        /// <summary>
        /// Collects the values read during deserialization in settable properties, then builds the
        /// read-only SectionDesignParam_Steel through the private constructor.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<SectionDesignParam_Steel>
        {
            public DeserializationProxy() { }
            public Section Section { get; set; }
            /// <summary>
            /// The lists start empty rather than null, so data with no plate segments still gives
            /// empty lists to AddMultiple.
            /// </summary>
            public List<SecDraft_PlateSegment> ShearY_PlateSegmentIDs { get; set; } = new List<SecDraft_PlateSegment>();
            public List<SecDraft_PlateSegment> ShearZ_PlateSegmentIDs { get; set; } = new List<SecDraft_PlateSegment>();
            public List<SecDraft_PlateSegment> TopFlangePlateIDs { get; set; } = new List<SecDraft_PlateSegment>();
            public List<SecDraft_PlateSegment> BottomFlangePlateIDs { get; set; } = new List<SecDraft_PlateSegment>();
            public DesignCode DesignCode_Strength { get; set; }
            public DesignCode DesignCode_GlobalBuckling { get; set; }
            public DesignCode DesignCode_LocalBuckling { get; set; }
            public BucklingCurve BucklingCurveX { get; set; }
            public BucklingCurve BucklingCurveY { get; set; }
            public BucklingCurve BucklingCurveZ { get; set; }
            public BucklingCurve BucklingCurveLTB { get; set; }
            public BucklingCurve BucklingCurveLTB_Purlin { get; set; }
            public eLTB_CalcMode LTB_CalcMode { get; set; }
            public SectionGeometryClosedness SectionType { get; set; }
            public eSectionShape SectionShape { get; set; }
            public eShapingMethod ShapingMethod { get; set; }
            /// <summary>
            /// NaN marks that no value was read, and then stops IsSet.
            /// </summary>
            public float Hd { get; set; } = float.NaN;
            public eThicknessToleranceType ThicknessToleranceType { get; set; }
            /// <summary>
            /// Like Hd, NaN here means not read and makes IsSetDerived false.
            /// </summary>
            public float ThicknessToleranceValue { get; set; } = float.NaN;
            /// <summary>
            /// Defaults to 0 and is not tested by IsSetDerived, so a missing value stays 0.
            /// </summary>
            public float NumberOf90DegreeFoldings { get; set; }

            /// <summary>
            /// Requires a Section, the three design codes, curves Y and Z, the LTB mode, closedness
            /// and shaping method to be other than INVALID, and both Hd and ThicknessToleranceValue
            /// to be non-NaN; BucklingCurveX, the two LTB curves, SectionShape and
            /// ThicknessToleranceType are not tested.
            /// </summary>
            protected override bool IsSetDerived => Section != null && DesignCode_GlobalBuckling != DesignCode.INVALID && DesignCode_LocalBuckling != DesignCode.INVALID && DesignCode_Strength != DesignCode.INVALID && BucklingCurveY != BucklingCurve.INVALID && BucklingCurveZ != BucklingCurve.INVALID && LTB_CalcMode != eLTB_CalcMode.INVALID && SectionType != SectionGeometryClosedness.INVALID && ShapingMethod != eShapingMethod.INVALID && !float.IsNaN(Hd) && !float.IsNaN(ThicknessToleranceValue);

            protected override SectionDesignParam_Steel DeserializeDerived()
            {
                // IsSet comes from the base proxy; when it is false, null is returned instead of a
                // partly filled object.
                if (IsSet)
                    return new SectionDesignParam_Steel(BottomFlangePlateIDs,
                                                        TopFlangePlateIDs,
                                                        ShearZ_PlateSegmentIDs,
                                                        ShearY_PlateSegmentIDs,
                                                        Section, DesignCode_Strength,
                                                        DesignCode_GlobalBuckling,
                                                        DesignCode_LocalBuckling,
                                                        BucklingCurveX,
                                                        BucklingCurveY,
                                                        BucklingCurveZ,
                                                        BucklingCurveLTB,
                                                        BucklingCurveLTB_Purlin,
                                                        LTB_CalcMode,
                                                        SectionType,
                                                        SectionShape,
                                                        ShapingMethod,
                                                        Hd,
                                                        ThicknessToleranceType,
                                                        ThicknessToleranceValue,
                                                        NumberOf90DegreeFoldings,
                                                        InstanceGuid,
                                                        OwnerGuid);
                return null;
            }
        }
    }
}
