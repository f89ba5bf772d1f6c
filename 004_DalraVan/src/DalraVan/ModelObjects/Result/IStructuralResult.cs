/*
 * Extends IResult with the structural object it belongs to, its result points and a read-only list
 * of load combination results.
 */
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Result
{
	public interface IStructuralResult : IResult
	{
		IStructuralObject StructuralObject { get; }
		IReadOnlyList<Point3D> GetResultPoints { get; }
		IReadOnlyList<LoadCombinationResult> LoadCombinationResults { get; }
	}
}
