/*
 * Describes a haunch placed along a beam: its start offset and length, its heights at each end,
 * and either a referenced rolled section or custom plate sizes. It holds the beam through an
 * owned-by reference and the section through a plain reference. Web thickness, flange thickness
 * and flange width come from the section's rolled I/H macro when one exists, otherwise from stored
 * values. The start and end points are found by moving along the beam's edge from its start node.
 * IsValid combines the haunch type, section, sizes and beam section code.
 */
using System;
using System.Linq;
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Sections;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
  [CustomSerializedName("HAUNCHED_MEMBER")]
  public class HaunchedMember : ModelObjectWithName, IPortionable
  {
    private ModObjRef<Beam> _beam;

    private ModObjRef<Section> _section;

    [CustomSerializedName("HAUNCHED_MEMBER_Name")]
    public override string Name { get; set; }

    [CustomSerializedName("HAUNCHED_MEMBER_OnMemberID")]
    public Beam Beam
    {
      get => _beam;
      // Set goes through the reference wrapper built in the parameterless constructor, so the
      // wrapper must exist before any assignment.
      set => _beam.Set(value);
    }

    [CustomSerializedName("HAUNCHED_MEMBER_SectionID")]
    public Section Section
    {
      get => _section;
      set => _section.Set(value);
    }

    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_Hstart")]
    public float HeightStart { get; set; }

    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_Hend")]
    public float HeightEnd { get; set; }

    [CustomSerializedName("HAUNCHED_MEMBER_SecType")]
    public HaunchType Type { get; set; } = HaunchType.HaunchRolled;

    [CustomSerializedName("HAUNCHED_MEMBER_Type")]
    public Placement Placement { get; set; }

    [CustomSerializedName("HAUNCHED_MEMBER_Reverse")]
    public bool Reverse { get; set; }

    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_L")]
    public float L { get; set; }

    private float _tw;
    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_Tw")]
    public float Tw { 
      // For example, with no section, or a section that has no owning RolledIorH, assigning 8
      // makes Tw return 8. With such a section, Tw returns that section's web thickness whatever
      // was assigned.
      get => TryGetTwFromSection() ?? _tw; //ha referencia a szelvenyre ott azt adja vissza, ha nincs akkor a sajat uresseg erteket
      set => _tw = value;
    }

    private float _tf;
    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_Tf")]
    public float Tf {
      get => TryGetTfFromSection() ?? _tf;
      set => _tf = value;
    }

    private float _b;
    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_B")]
    public float B {
      get => TryGetBFromSection() ?? _b;
      set => _b = value;
    }

    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_StartX")]
    public float Start { get; set; }

    [CustomSerializedUnit(Unit.mm)]
    [CustomSerializedName("HAUNCHED_MEMBER_StartXd")]
    public float StartDelta { get; }

    /// <summary>
    /// This offset, along the edge from the beam's start node, is where the haunch begins.
    /// </summary>
    public float StartSum => Start + StartDelta;

    [CustomSerializedName("HAUNCHED_MEMBER_OnBeamEnd")]
    public bool OnBeamEnd => CsMath.MathUtil.EqualsWithTolerance(Start, Beam?.Edge?.Length ?? Double.NaN , 1d);

    private float? TryGetTfFromSection()
    {
      // This takes the first RolledIorH that holds the section as owned-by. The result stays null
      // if there is no section or no such holder, and the caller then falls back to the stored
      // field.
      var h = (Section?.GetBackRefHoldersWhere<RolledIorH>(eReferenceType.eOwnedBy))?.FirstOrDefault();
      return h?.FlangeThickness;
    }

    private float? TryGetBFromSection()
    {
      var h = (Section?.GetBackRefHoldersWhere<RolledIorH>(eReferenceType.eOwnedBy))?.FirstOrDefault();
      return h?.FlangeWidth;
    }

    private float? TryGetTwFromSection()
    {
      var h = (Section?.GetBackRefHoldersWhere<RolledIorH>(eReferenceType.eOwnedBy))?.FirstOrDefault();
      return h?.WebThickness;
    }

    public bool TryGetStartPoint(out Point3D point)
    {
      var be = Beam?.Edge;
      if (be != null
          && be.TryGetPointTranslatedAlongEdge(out point, be.StartNode.Value, StartSum, true))
        return true;

      // On failure the out point is set to the global origin and false is returned.
      point = Point3D.GlobalOrigo;
      return false;
    }

    public bool TryGetEndPoint(out Point3D point)
    {
      var be = Beam?.Edge;
      // Reverse runs the haunch back toward the start node. For example, Start 200, StartDelta 0
      // and L 500 give 700, or -300 when Reverse is set.
      if (be != null
          && be.TryGetPointTranslatedAlongEdge(out point, be.StartNode.Value, StartSum + (Reverse ? -1 * L : L), true))
        return true;

      point = Point3D.GlobalOrigo;
      return false;
    }

    public HaunchedMember()
    {
      _beam = new ModObjRef<Beam>(this, eReferenceType.eOwnedBy);
      _section = new ModObjRef<Section>(this, eReferenceType.eNotSet);
    }

    public HaunchedMember(string name, Beam beam, Section section, float heightStart, float heightEnd, HaunchType type, Placement placement, bool reverse, float l, float tw, float tf, float b, float start) : this()
    {
      Name = name;
      Beam = beam;
      Section = section;
      HeightStart = heightStart;
      HeightEnd = heightEnd;
      Type = type;
      Placement = placement;
      Reverse = reverse;
      L = l;
      Tw = tw;
      Tf = tf;
      B = b;
      Start = start;
    }

    private HaunchedMember(string name, Beam beam, Section section, float heightStart, float heightEnd, HaunchType type, Placement placement, bool reverse, float l, float tw, float tf, float b, float start, float startDelta,
      Guid instanceGuid, Guid ownerGuid) : this(name, beam, section, heightStart, heightEnd, type, placement, reverse, l,tw, tf, b, start)
    {
      // StartDelta is get-only, so this constructor is the only place it can be given a value.
      StartDelta = startDelta;
      InstanceGuid = instanceGuid;
      OwnerGuid = ownerGuid;
    }

    public HaunchedMember GetCopy()
    {
      // The copy is detached from any beam and gets a fresh InstanceGuid but keeps the owner and
      // section. Tw, Tf and B are read through their getters, so section-derived values are stored
      // as the copy's own fields.
      return new HaunchedMember(Name, null, Section, HeightStart, HeightEnd, Type, Placement, Reverse, L, Tw, Tf, B, Start, StartDelta, Guid.NewGuid(), OwnerGuid);
    }

    public override bool IsValid()
    {
      // A rolled haunch needs a valid section whose single owning macro is a RolledIorH with
      // flange thickness no greater than HeightEnd. A custom haunch needs no section and positive
      // Tf, Tw and B. Both kinds also need L of at least 100, HeightStart greater than HeightEnd,
      // and a beam section whose first macro code passes CanBeHaunched. A missing code falls back
      // to the enum default.
      if (Beam != null && 
          ((Type == HaunchType.HaunchRolled && Section != null && Section.IsValid() && (Section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).SingleOrDefault() as RolledIorH)?.FlangeThickness <= HeightEnd)
          || (Type == HaunchType.HaunchCustom && Section == null && Tf > 0 && Tw > 0 && B > 0))
          && L >= 100 && HeightStart > HeightEnd && CanBeHaunched(Beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).FirstOrDefault()?.SectionMacroCode ?? default(SectionMacroCode)))
        return true;

      return false;
    }

    public static bool CanBeHaunched(SectionMacroCode macro)
    {
      // Only these two section macro codes are accepted; every other code returns false.
      if (macro == SectionMacroCode.eRolledIorH_1 || macro == SectionMacroCode.eWeldedIorH_101)
        return true;
      return false;
    }

    public override void Serialize(ISerializer serializer)
    {
      serializer.Serialize(this);
    }
  }
}
