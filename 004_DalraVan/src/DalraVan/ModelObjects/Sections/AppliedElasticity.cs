namespace DalraVan.ModelObjects.Sections
{
    /// <summary>
    /// ElasticMod_Ecm is 0 and is the default value.
    /// </summary>
    public enum AppliedElasticity
    {
        ElasticMod_Ecm,
        ElasticMod_Ecd,
        ElasticMod_Ecdeff
    }
}
