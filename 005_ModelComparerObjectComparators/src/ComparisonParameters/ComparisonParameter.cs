/*
 * Base for comparison settings whose copy constructor duplicates another instance's public
 * properties through reflection.
 */
using System;
using System.Reflection;

namespace ModelComparer.ObjectComparators.ComparisonParameters;

public abstract class ComparisonParameter
{
    public ComparisonParameter(ComparisonParameter other)
    {
        // Copying happens only when both objects share one runtime type; otherwise the new
        // instance keeps its own defaults.
        if (GetType() == other.GetType())
        {
            PropertyInfo[] propertyInfos = GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // A null source value is swapped for a new instance of the property type; if that
                // still gives null, null is written.
                object? otherValue = propertyInfo.GetValue(other) ?? Activator.CreateInstance(propertyInfo.PropertyType);

                if (otherValue is null)
                {
                    propertyInfo.SetValue(this, null);
                    continue;
                }

                propertyInfo.SetValue(this, otherValue);
            }
        }
    }
    public ComparisonParameter() { }
}
