using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Material
{
	/// <summary>
	/// Material contract shared by steel, concrete and rebar.
	/// </summary>
	public interface IMaterial : IModelObject
	{
	}
}
