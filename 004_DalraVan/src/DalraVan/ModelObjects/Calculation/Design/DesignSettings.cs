/*
 * Holds the design-check settings: the load combinations to check, the model portions for the
 * steel cross-section and buckling checks, the design standard and the options for those checks.
 * InstanceGuid is pinned to one constant, so every instance carries the same identity. Portion and
 * combination references live in ModObjRef wrappers created in the constructor, and IsValid ties
 * the two portions together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Calculation.Design;

[CustomSerializedName("Sys_DesignSettings")]
public class DesignSettings : ModelObject
{
    public static Guid GlobalInstanceGuid => Guid.Parse("{07eec24f-e5b9-4f1b-a3d3-4f714743d3fb}");

    /// <summary>
    /// The getter always returns GlobalInstanceGuid; the setter ignores its value and stores
    /// GlobalInstanceGuid in the base instead.
    /// </summary>
    public override Guid InstanceGuid
    {
        get => GlobalInstanceGuid;
        set => base.InstanceGuid = GlobalInstanceGuid;
    }
    readonly ModObjRefList<LoadCombination> _combinations;
    /// <summary>
    /// Combinations for design. (Loaded from the database)
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_CombinationIDs")]
    public IList<LoadCombination> Combinations => _combinations;

    readonly ModObjRef<ModelPortion> _crossSecCheckPortion;
    [CustomSerializedName("SYS_DESIGNSETTINGS_CrossSecPortionID")]
    public ModelPortion? SteelCrossSectionCheckPortion
    {
        get => _crossSecCheckPortion;
        set => _crossSecCheckPortion.Set(value);
    }

    readonly ModObjRef<ModelPortion> _bucklingPortion;
    [CustomSerializedName("SYS_DESIGNSETTINGS_BucklingPortionID")]
    public ModelPortion BucklingCheckPortion
    {
        get => _bucklingPortion;
        set => _bucklingPortion.Set(value);
    }

    /// <summary>
    /// Selected analysis type for the design.
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_AnalResultType")]
    public DesignOrder Order { get; set; }

    /// <summary>
    /// Order, Standard and the two reduction options have no initializer, so they start at their
    /// enum's zero value.
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_Standard")]
    public DesignStandard Standard { get; set; }

    [CustomSerializedName("SYS_DESIGNSETTINGS_CrossSecEN_Gm1")]
    public bool SteelCrossSectionGm1 { get; set; }

    /// <summary>
    /// Unlike the other enum options, this one starts at BucklingFactor.Auto.
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_StabilityType")]
    public BucklingFactor BucklingFactor { get; set; } = BucklingFactor.Auto;

    /// <summary>
    /// 1= ρc =1.0 /2= ρc according to EN 1993-1-1 6.2.5 (2)
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_ReductionFactor")]
    public KhiReductionFactor SteelSectionBucklingReductionFactor { get; set; }

    /// <summary>
    /// 1= NRk/γM0 /2= kyAef·NRd
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_UltimateFactor")]
    public AlphaUltKFactor SteelSectionBucklingUltimateFactor { get; set; }

    /// <summary>
    /// The three check switches start as true, while SteelCrossSectionGm1 starts as false.
    /// </summary>
    [CustomSerializedName("SYS_DESIGNSETTINGS_CrossSecCheck")]
    public bool SteelCrossSectionCheck { get; set; } = true;

    [CustomSerializedName("SYS_DESIGNSETTINGS_BucklingCheck")]
    public bool SteelCrossSectionBucklingCheck { get; set; } = true;

    [CustomSerializedName("SYS_DESIGNSETTINGS_CrossSecCheck_EN1993_1_3")]
    public bool EN1993_1_3_Check { get; set; } = true;

    public DesignSettings()
    {
        // The reference wrappers must exist before any property setter runs, because the setters
        // call Set on them.
        _combinations = new ModObjRefList<LoadCombination>(this, eReferenceType.eNotSet);
        _crossSecCheckPortion = new ModObjRef<ModelPortion>(this, eReferenceType.eNotSet);
        _bucklingPortion = new ModObjRef<ModelPortion>(this, eReferenceType.eNotSet);
    }

    /// <summary>
    /// Valid when no cross-section portion is set, or when both properties return the same
    /// instance. For example, cross-section P with buckling Q fails, P with P passes, and null with
    /// any buckling portion passes.
    /// </summary>
    public override bool IsValid() => SteelCrossSectionCheckPortion == null || ReferenceEquals(BucklingCheckPortion, SteelCrossSectionCheckPortion);

    /// <summary>
    /// The cast passes this object to the serializer as a ModelObject, so the ModelObject-typed
    /// Serialize overload is the one called.
    /// </summary>
    public override void Serialize(ISerializer serializer) => serializer.Serialize((ModelObject)this);
}
