/*
 * Decides whether two materials match by requiring the exact same runtime type and then comparing
 * every listed property of that material kind with plain equality. Both public overloads go
 * through one private dispatcher, and the ModelObject overload first requires both arguments to be
 * materials.
 */
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;

namespace ModelComparer.ObjectComparators;

internal class MaterialComparator : IModelObjectComparator
{
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        if (a is IMaterial materialA && b is IMaterial materialB)
        {
            return MaterialsAreEqual(materialA, materialB);
        }

        // Any argument that is not a material, including null, makes the pair unequal.
        return false;
    }

    public bool AreEqual(IMaterial a, IMaterial b)
    {
        return MaterialsAreEqual(a, b);
    }

    private static bool MaterialsAreEqual(IMaterial a, IMaterial b)
    {
        // An exact type check: a subclass instance and a base-class instance never match, even if
        // their shared fields agree.
        if (a.GetType() != b.GetType())
        {
            return false;
        }
        // Coated steel is tested before steel, so a type matching both patterns takes the
        // coated-steel rule; a type with no arm falls to false.
        return a switch
        {
            Concrete concreteA when b is Concrete concreteB => ConcretesAreEqual(concreteA, concreteB),
            CoatedSteel coatedSteelA when b is CoatedSteel coatedSteelB => CoatedSteelsAreEqual(coatedSteelA, coatedSteelB),
            Steel steelA when b is Steel steelB => SteelsAreEqual(steelA, steelB),
            _ => false,
        };
    }

    private static bool ConcretesAreEqual(Concrete a, Concrete b)
    {
        // Values use == with no tolerance, so 30.0 and 30.0000001 count as different, unlike the
        // tolerance checks used by the other comparators.
        return a.Elasticity == b.Elasticity &&
               a.GammacE == b.GammacE &&
               a.Fck == b.Fck &&
               a.Fctk == b.Fctk &&
               a.FinalCreep == b.FinalCreep &&
               a.Poisson == b.Poisson &&
               a.Thermal == b.Thermal &&
               a.Density == b.Density &&
               a.ModelType == b.ModelType &&
               a.EpsC1 == b.EpsC1 &&
               a.EpsCu1 == b.EpsCu1 &&
               a.EpsC2 == b.EpsC2 &&
               a.EpsCu2 == b.EpsCu2 &&
               a.EpsC3 == b.EpsC3 &&
               a.EpsCu3 == b.EpsCu3 &&
               a.Eta == b.Eta &&
               a.Exponent == b.Exponent;
    }
    private static bool SteelsAreEqual(Steel a, Steel b)
    {
        return a.Elasticity == b.Elasticity &&
               a.Poisson == b.Poisson &&
               a.Thermal == b.Thermal &&
               a.ThermalFire == b.ThermalFire &&
               a.Density == b.Density &&
               a.Fy1 == b.Fy1 &&
               a.Fy2 == b.Fy2 &&
               a.Fu1 == b.Fu1 &&
               a.Fu2 == b.Fu2 &&
               a.ThicknessY == b.ThicknessY &&
               a.ThicknessU == b.ThicknessU &&
               a.Sigma == b.Sigma &&
               a.Tau == b.Tau &&
               a.Ry == b.Ry;
    }

    private static bool CoatedSteelsAreEqual(CoatedSteel a, CoatedSteel b)
    {
        // Coated steel checks a narrower set of properties than steel; fields outside this list
        // never affect the result.
        return a.Elasticity == b.Elasticity &&
               a.Poisson == b.Poisson &&
               a.Thermal == b.Thermal &&
               a.ThermalFire == b.ThermalFire &&
               a.Density == b.Density &&
               a.Fyb == b.Fyb &&
               a.Fu == b.Fu &&
               a.CoatingThickness == b.CoatingThickness;
    }
}
