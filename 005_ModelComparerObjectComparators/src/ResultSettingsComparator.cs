/*
 * Treats two result settings as equal when each output flag matches.
 */
using DalraVan.ModelObjects.Calculation.Analysis;
using DalraVan.ModelObjects.General;
namespace ModelComparer.ObjectComparators;

/// <summary>
/// Result settings comparator
/// </summary>
public class ResultSettingsComparator : IModelObjectComparator
{
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Pattern matching fails on null, so this overload returns false even when both arguments
        // are null.
        if (a is ResultSettings resultSettingsA && b is ResultSettings resultSettingsB)
        {
            return AreEqual(resultSettingsA, resultSettingsB);
        }

        return false;
    }

    public bool AreEqual(ResultSettings a, ResultSettings b)
    {
        // The typed overload instead returns true for two nulls and false when only one is null.
        if (a is null)
        {
            return b is null;
        }

        return b is not null &&
                    a.Deformation == b.Deformation &&
                    a.BeamForces == b.BeamForces &&
                    a.PlateForces == b.PlateForces &&
                    a.PlateStresses == b.PlateStresses &&
                    a.Reactions == b.Reactions &&
                    a.EQ_Forces == b.EQ_Forces;
    }
}
