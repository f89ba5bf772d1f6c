/*
 * Describes a tapered version of a beam: start and end heights, a placement format, an
 * eccentricity adjustment mode and two serialized DStart/DEnd values, tied to its Beam through an
 * owned-by reference. Static helpers decide whether a section macro code may be tapered and
 * whether two sections form a tapered pair, meaning the same code with at most one differing
 * dimension, which must be the height. CalcEccAdjustment combines the beam's section height with
 * the smaller or larger tapered height to get a vertical offset. Every constructor chains to the
 * parameterless one, so the beam reference exists before Beam is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRex.ModelObjects;
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using DalraVan.Serialization.Desc;
using ModelObject = DalraVan.ModelObjects.General.ModelObject;
using SerializationAtt = DalraVan.Serialization.SerializationAtrributes;
using SerializationDesc = DalraVan.Serialization.Desc;

namespace DalraVan.ModelObjects.Structural
{
    [SerializationAtt.CustomSerializedName("TAPERED_MEMBER")]
    public class TaperedMember : ModelObjectWithName, IPortionable
    {
        [SerializationAtt.CustomSerializedUnit(Unit.mm)]
        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_Hstart")]
        public float StartHeight { get; set; }
        [SerializationAtt.CustomSerializedUnit(Unit.mm)]
        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_Hend")]
        public float EndHeight { get; set; }
        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_Format")]
        public Constants.Placement Format { get; set; }
        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_ModEccentricity")]
        public Constants.TaperedEccAdjustment EccentricityAdjustment { get; set; }
        [SerializationAtt.CustomSerializedUnit(Unit.mm)]
        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_DStart")]
        public float DStart { get; private set; }
        [SerializationAtt.CustomSerializedUnit(Unit.mm)]
        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_DEnd")]
        public float DEnd { get; private set; }

        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_OnMemberID")]
        public Beam Beam 
        {
            // Reads the reference through its Beam conversion; writes go through Set on the
            // ModObjRef instead of replacing the field.
            get => (Beam)_beam;
            internal set => _beam.Set(value);
        }
        /// <summary>
        /// Created once in the parameterless constructor as an eOwnedBy reference from this object.
        /// </summary>
        private ModelObject.ModObjRef<Beam> _beam;

        [SerializationAtt.CustomSerializedName("TAPERED_MEMBER_Name")]
        public override string Name { get; set; } = "";

        public TaperedMember() : base()
        {
            // All other constructors chain here, so the Beam setter never runs before this
            // reference exists.
            _beam = new( this, eReferenceType.eOwnedBy );
        }
        // copy
        public TaperedMember(TaperedMember other)
            : this(
                null, other.StartHeight, other.EndHeight, other.Format, other.EccentricityAdjustment,
                other.Name, other.DStart, other.DEnd, Guid.NewGuid(), other.OwnerGuid)
        {
        }
        /// <summary>
        /// DStart and DEnd stay 0 here; only the private copy path sets them.
        /// </summary>
        public TaperedMember(Beam beam, float startHeight, float endHeight, Constants.Placement format, Constants.TaperedEccAdjustment eccentricityAdjustment, string name = "") : this()
        {
            Beam = beam;
            StartHeight = startHeight;
            EndHeight = endHeight;
            Format = format;
            EccentricityAdjustment = eccentricityAdjustment;
            Name = name;
        }
        ///private constructor for inner copy constructor usage only
        private TaperedMember(Beam beam, float startHeight, float endHeight, Constants.Placement format, Constants.TaperedEccAdjustment eccentricityAdjustment, string name, float dstart, float dend, Guid instanceGuid, Guid ownerGuid) : this(beam, startHeight, endHeight, format, eccentricityAdjustment, name)
        { 
            // DStart and DEnd have private setters, so this is the only place that writes them;
            // the copy gets a fresh InstanceGuid but keeps the source's OwnerGuid and has no beam.
            DStart = dstart;
            DEnd = dend; 
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        public override bool IsValid()
        {
            // Only the beam is checked: a null beam gives false, and the heights, format and name
            // are not validated.
            return Beam?.IsValid() ?? false;
        }
        public static bool CanBeTaperedPair(Section section, Section otherSection)
        {
            // Single throws unless each section has exactly one owning SectionMacro.
            return CanBeTaperedPair(section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Single(), otherSection.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Single());
        }
        public static bool CanBeTaperedPair(SectionMacro sectionMacro, SectionMacro otherSectionMacro)
        {
            // Rejects the pair if either code is outside the CanBeTapered list or the two codes
            // differ.
            if (!TaperedMember.CanBeTapered(sectionMacro.SectionMacroCode))
                return false;
            if (!TaperedMember.CanBeTapered(otherSectionMacro.SectionMacroCode))
                return false;
            if (sectionMacro.SectionMacroCode != otherSectionMacro.SectionMacroCode)
                return false;
            int diffCount = 0;
            // Compares the Data arrays element by element with a 0.0001 tolerance, iterating over
            // the first macro's length.
            for (int i = 0; i < sectionMacro.Data.Length; i++)
            {
                if (!MathUtil.EqualsWithTolerance(sectionMacro.Data[i], otherSectionMacro.Data[i], 0.0001))
                {
                    diffCount++;
                }
            }
            // Zero differences means identical sections, which is accepted as a pair.
            if (diffCount > 1)
                return false;
            // With exactly one difference, equal heights mean some other dimension differs, so the
            // pair is rejected. For example, two hollow sections differing only in height 300 vs
            // 500 pass, while ones differing only in wall thickness fail. If either height cannot
            // be read, the single difference is accepted.
            if (diffCount == 1)
            {
                //difference of 1 in section dims is allowed only when the difference is the height that will differ
                if (
                    TaperedMember.GetSectionHeight(sectionMacro, out float height) &&
                    TaperedMember.GetSectionHeight(otherSectionMacro, out float otherHeight) &&
                    MathUtil.EqualsWithTolerance(height, otherHeight, 0.0001))
                    return false;
            }
            return true;
        }
        public static bool GetSectionHeight(Section section, out float height)
        {
            return GetSectionHeight(section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Single(), out height);
        }
        /// <summary>
        /// Returns Height for rolled or cold RHS and welded I/H, Diameter for either CHS; any other
        /// type, or null, gives -1 and false.
        /// </summary>
        public static bool GetSectionHeight(SectionMacro section, out float height)
        {
            switch (section)
            {
                case RolledRHS rolledRHS:
                    height = rolledRHS.Height;
                    break;
                case ColdRHS coldRHS:
                    height = coldRHS.Height;
                    break;
                case WeldedIorH weldedIorH:
                    height = weldedIorH.Height;
                    break;
                case ColdCHS coldCHS:
                    height = coldCHS.Diameter;
                    break;
                case RolledCHS rolledCHS:
                    height = rolledCHS.Diameter;
                    break;
                default:
                    height = -1;
                    return false;
            }
            return true;
        }
        public double CalcEccAdjustment()
        {
            // Uses FirstOrDefault, and a null beam, section or macro falls through the
            // null-conditional chain to the default case, so the method returns 0.
            if (GetSectionHeight(Beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy)?.FirstOrDefault(), out float secHeight))
            {
                double eccAdjustment = 0;
                double hStart, hEnd, sign;
                // hStart always ends up as the smaller height and hEnd as the larger; sign is 1.0
                // in both branches, so which end is taller does not change the result.
                if (StartHeight < EndHeight)
                {
                    hStart = StartHeight;
                    hEnd = EndHeight;
                    sign = 1.0;
                }
                else
                {
                    hStart = EndHeight;
                    hEnd = StartHeight;
                    sign = 1.0;
                }
                // Top flips the sign, Centric zeroes it, and any other format keeps +1.
                if (this.Format == Constants.Placement.Top)
                    sign *= -1;
                else if (this.Format == Constants.Placement.Centric)
                    sign = 0;


                switch (EccentricityAdjustment)
                {
                    case Constants.TaperedEccAdjustment.SecSmaller:
                        // Example: section height 400 and heights 300/500 give (400-300)/-2 = -50,
                        // or +50 with Top placement.
                        eccAdjustment = ((secHeight - hStart) / (-2.0)) * sign; //eccentricity adjustment
                        break;
                    case Constants.TaperedEccAdjustment.SecBigger:
                        // With the same numbers, (400-500)/-2 = +50, or -50 with Top placement.
                        eccAdjustment = ((secHeight - hEnd) / (-2.0)) * sign; //eccentricity adjustment
                        break; 
                    case Constants.TaperedEccAdjustment.SecOriginal:
                        eccAdjustment = 0;
                        break; 
                    default:
                        // Only reached when a section height was found; an unknown mode throws
                        // rather than returning 0.
                        throw new NotImplementedException("Section Y eccentricity adjustment for tapering ecc type: "+EccentricityAdjustment.ToString()+" is not implemented!");
                }
                return eccAdjustment;
            }
            else
            {
                return 0;//no sections
            }
        }
        public static bool CanBeTapered(Beam beam)
        {
            // A null beam or section gives null holders and false; more than one owning macro is
            // also rejected.
            List<SectionMacro> holders = (beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy));
            if (holders != null && holders.Count == 1)
            {
                if (CanBeTapered(holders.First().SectionMacroCode))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts exactly six macro codes; every other code returns false.
        /// </summary>
        public static bool CanBeTapered(SectionMacroCode macro)
        {
            switch (macro)
            {
                case SectionMacroCode.eHotRHS_4:
                case SectionMacroCode.eHotCHS_8:
                case SectionMacroCode.eColdCHS_19:
                case SectionMacroCode.eRHS_21:
                case SectionMacroCode.eWeldedIorH_101:
                case SectionMacroCode.eWeldedBox_102:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public override void Serialize(ISerializer serializer)
        {
            // Serialization is left entirely to the serializer.
            serializer.Serialize(this);
        }

    }
}
