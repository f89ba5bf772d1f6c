using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Calculation.Analysis;

/// <summary>
/// Every result type is stored by default; IsValid accepts any combination.
/// </summary>
[CustomSerializedName("ANALYSIS_RESULTS")]
public class ResultSettings : ModelObject
{
    /// <summary>
    /// Store nodal deformation results.
    /// </summary>
    [CustomSerializedName("ANALYSIS_RESULTS_Deformation")]
    public bool Deformation { get; set; } = true;

    /// <summary>
    /// Store beam end forces.
    /// </summary>
    [CustomSerializedName("ANALYSIS_RESULTS_Beamforces")]
    public bool BeamForces { get; set; } = true;

    /// <summary>
    /// Store membrane and shell element forces.
    /// </summary>
    [CustomSerializedName("ANALYSIS_RESULTS_PlateForces")]
    public bool PlateForces { get; set; } = true;

    /// <summary>
    /// Store membrane and shell element stresses.
    /// </summary>
    [CustomSerializedName("ANALYSIS_RESULTS_PlateStresses")]
    public bool PlateStresses { get; set; } = true;

    /// <summary>
    /// Store support reactions.
    /// </summary>
    [CustomSerializedName("ANALYSIS_RESULTS_Reactions")]
    public bool Reactions { get; set; } = true;

    /// <summary>
    /// Store ESASDB force results calculated in linear nodes.
    /// </summary>
    [CustomSerializedName("ANALYSIS_RESULTS_EQ_Forces")]
    public bool EQ_Forces { get; set; } = true;

    /// <summary>
    /// Parameterless constructor needed so PlasticHingeSettings can create an owned default
    /// instance.
    /// </summary>
    public ResultSettings() { }

    public override bool IsValid() => true;

    public override void Serialize(ISerializer serializer) => serializer.Serialize((ModelObject)this);
}
