using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Reinforcement a beam can refer to: concrete beam parameters or a column reinforcement.
    /// </summary>
    public interface IReinforcement : IModelObject
    {
    }
}
