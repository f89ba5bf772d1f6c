/*
 * Contract for building a concrete section from a material. Callers need pass only the material
 * and name; the elasticity defaults to ElasticMod_Ecd, its parameter to 2 and the origin to "API".
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Material;

namespace NorroRex.ModelObjects.Sections
{
    public interface IRCSelfBuild
    {
        Section BuildSection(Concrete material, string name, AppliedElasticity appliedElasticity = AppliedElasticity.ElasticMod_Ecd, float elasticityEffParam = 2F, Section toBeModified = null, string desc = "", string comment = "", string exportName = "", string origin = "API");
    }
}
