/*
 * Extends IMaterial with a read-only Fy value for steel.
 */
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Material
{
	public interface ISteel : IMaterial
	{
		double Fy { get; }
	}
}
