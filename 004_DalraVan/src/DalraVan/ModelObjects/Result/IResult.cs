/*
 * A result is a model object that points back to its OriginObject.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Result
{
	public interface IResult : IModelObject
	{
		IModelObject OriginObject { get; }
	}
}
