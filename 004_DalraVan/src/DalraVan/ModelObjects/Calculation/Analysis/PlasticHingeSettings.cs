using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.Serialization;
using DalraVan.Serialization.SerializationAtrributes;
using System;

namespace DalraVan.ModelObjects.Calculation.Analysis;

[CustomSerializedName("ANALYSIS_PLASTICHINGE")]
public class PlasticHingeSettings : ModelObject
{
    /// <summary>
    /// Fixed GUID shared by all instances, so plastic hinge settings act as one model-wide object.
    /// </summary>
    public static Guid GlobalInstanceGuid => Guid.Parse("{e366179f-ea87-4a0e-9d05-9c82e3e227a2}");

    public override Guid InstanceGuid
    {
        get => GlobalInstanceGuid;
        // Any assigned value is discarded in favour of the fixed GUID, keeping identity stable
        // across load and save.
        set => base.InstanceGuid = GlobalInstanceGuid;
    }
    readonly ModObjRef<ModelPortion> _portion;
    /// <summary>
    /// Portion in which plastic hinge calculation should be performed. (Loaded from the database)
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_PortionID")]
    public ModelPortion? Portion
    {
        get => _portion;
        set => _portion.Set(value);
    }

    /// <summary>
    /// Unlike the portion, this reference is created with eOwn, so these settings own their result
    /// settings object.
    /// </summary>
    readonly ModObjRef<ResultSettings> _resultSettings;
    /// <summary>
    /// Result settings. That must be TRUE to be able to perform plastic hinge analysis. These setting are permanently checked and
    /// the user cannot reset it.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_AnalysisResultsID")]
    public ResultSettings ResultSettings
    {
        get => _resultSettings;
        set => _resultSettings.Set(value);
    }

    /// <summary>
    /// Boolean expression to set the hardening settings of the cross-sections. TRUE means symmetric hardening, FALSE means asymmetric.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_SectionSymmetric")]
    public bool SectionSymmetric { get; set; } = true;

    /// <summary>
    /// Boolean expression to set the required cross-section class. TRUE means class 1, FALSE means class 3.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_SectionClass")]
    public bool SectionClass { get; set; } = true;

    /// <summary>
    /// This tolerance is used to determine, whether the section should be considered yielded or not.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_Tolerance")]
    public double Tolerance { get; set; } = 0.01;

    /// <summary>
    /// Bending about the local y-axis.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_HingeMajorAxis")]
    public bool HingeMajorAxis { get; set; } = true;

    /// <summary>
    /// Bending about the local z-axis.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_HingeMinorAxis")]
    public bool HingeMinorAxis { get; set; } = true;

    /// <summary>
    /// Bi-moment considered during the determination of the yield state.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_HingeWarping")]
    public bool HingeWarping { get; set; } = true;

    /// <summary>
    /// Rotation in local y-axis.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsRotation")]
    public bool WarningsRotation { get; set; } = true;

    /// <summary>
    /// Threshold value for rotation in local y-axis.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsRotationValue")]
    public double WarningsRotationValue { get; set; } = 6.0;

    /// <summary>
    /// Axial loads.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsNormal")]
    public bool WarningsNormal { get; set; } = true;

    /// <summary>
    /// Axial load threshold value
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsNormalFac")]
    public double WarningsNormalFac { get; set; } = 0.25;

    /// <summary>
    /// Bending moments.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsBending")]
    public bool WarningsBending { get; set; } = true;

    /// <summary>
    /// Bending moment threshold value.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsBendingFac")]
    public double WarningsBendingFac { get; set; } = 0.1;

    /// <summary>
    /// Shear forces.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsShear")]
    public bool WarningsShear { get; set; } = true;

    /// <summary>
    /// Shear force threshold value.
    /// </summary>
    [CustomSerializedName("ANALYSIS_PH_WarningsShearFac")]
    public double WarningsShearFac { get; set; } = 0.5;

    public PlasticHingeSettings() 
    {
        _portion = new ModObjRef<ModelPortion>(this, eReferenceType.eNotSet);
        // The reference must exist before the ResultSettings setter runs, since that setter calls
        // Set on it.
        _resultSettings = new ModObjRef<ResultSettings>(this, eReferenceType.eOwn);
        // A fresh owned ResultSettings is assigned, so the property is filled even when no values
        // are passed in.
        ResultSettings = new ResultSettings();
    }

    /// <summary>
    /// Chains to the parameterless constructor first so both references exist; the passed
    /// resultSettings then replaces the default one.
    /// </summary>
    public PlasticHingeSettings(ModelPortion portion, ResultSettings resultSettings, bool sectionSymmetric, bool sectionClass, double tolerance, bool hingeMajorAxis, bool hingeMinorAxis, bool hingeWarping, bool warningsRotation, double warningsRotationValue, bool warningsNormal, double warningsNormalFac, bool warningsBending, double warningsBendingFac, bool warningsShear, double warningsShearFac) : this()
    {
        Portion = portion;
        ResultSettings = resultSettings;
        SectionSymmetric = sectionSymmetric;
        SectionClass = sectionClass;
        Tolerance = tolerance;
        HingeMajorAxis = hingeMajorAxis;
        HingeMinorAxis = hingeMinorAxis;
        HingeWarping = hingeWarping;
        WarningsRotation = warningsRotation;
        WarningsRotationValue = warningsRotationValue;
        WarningsNormal = warningsNormal;
        WarningsNormalFac = warningsNormalFac;
        WarningsBending = warningsBending;
        WarningsBendingFac = warningsBendingFac;
        WarningsShear = warningsShear;
        WarningsShearFac = warningsShearFac;
    }

    /// <summary>
    /// No range checks are made on tolerances or threshold factors.
    /// </summary>
    public override bool IsValid() => true;

    public override void Serialize(ISerializer serializer) => serializer.Serialize((ModelObject)this);
}
