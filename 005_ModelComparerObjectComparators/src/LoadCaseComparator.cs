/*
 * Compares two load cases by load group, setting values and result settings, running the checks in
 * that order until one fails; each check is switched by a flag in Parameters.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace ModelComparer.ObjectComparators;

public class LoadCaseComparator : IModelObjectComparator
{
    public LoadCaseComparisonParameters Parameters { get; init; } = new LoadCaseComparisonParameters();

    public LoadCaseComparator() { }

    public LoadCaseComparator(LoadCaseComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Returns false unless both objects are load cases; typed callers can use the nullable
        // overload directly.
        if (a is LoadCase loadCase1 && b is LoadCase loadCase2)
            return AreEqual(loadCase1, loadCase2);
        return false;
    }

    public bool AreEqual(LoadCase? a, LoadCase? b)
    {
        // Two null load cases do not compare equal: a null on either side returns false before any
        // flag is read.
        if (a != null && b != null)
        {
            if (!Parameters.CompareLoadGroup || LoadGroupsAreEqual(a, b))
            {
                if (!Parameters.CompareValue || ValuesAreEqual(a, b))
                {
                    if (!Parameters.CompareResultSettings || ResultSettingsAreEqual(a, b))
                        return true;
                }
            }
        }

        return false;
    }

    private static bool LoadGroupsAreEqual(LoadCase a, LoadCase b)
    {
        return a.LoadGroup == b.LoadGroup;
    }

    private static bool ResultSettingsAreEqual(LoadCase a, LoadCase b)
    {
        // Result settings go to a new ResultSettingsComparator built with its parameterless
        // constructor.
        return new ResultSettingsComparator().AreEqual(a.ResultSettings, b.ResultSettings);
    }

    private static bool ValuesAreEqual(LoadCase a, LoadCase b)
    {
        // All six settings must match exactly, and none of them uses a tolerance.
        return a.ConvertToMass == b.ConvertToMass &&
               a.CanBeFavourable == b.CanBeFavourable &&
               a.NotMainInTransientComb == b.NotMainInTransientComb &&
               a.NotMainInAccidentalComb == b.NotMainInAccidentalComb &&
               a.Direction == b.Direction &&
               a.Calculate == b.Calculate;
    }
}
