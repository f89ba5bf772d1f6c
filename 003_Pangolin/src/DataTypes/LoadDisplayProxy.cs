/*
 * Abstract base holding a per-instance scale captured at construction and one shared static scale.
 */
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.Load;

namespace Pangolin.DataTypes;

public abstract class LoadDisplayProxy(double globalScalingFactorUsed) {
    public double GlobalScalingFactorUsed { get; } = globalScalingFactorUsed;

    private static double _scalingFactor = 1.0;

    public static double ScalingFactor {
        get => _scalingFactor;
        set
        {
            // Zero is ignored, and the previous value stays.
            if (value != 0)
                _scalingFactor = value;
        }
    }
}
