using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Sections
{
    /// <summary>
    /// A part of a thin-walled section a design stiffener can span: a plate segment or a stiffener.
    /// </summary>
    public interface IDesignPlateSegment : IModelObject
    {
    }
}
