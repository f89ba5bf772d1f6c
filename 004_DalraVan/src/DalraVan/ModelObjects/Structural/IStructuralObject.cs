/*
 * A layered, portionable model object with a local coordinate system that tests its reference
 * edges, finds one at a point and gives the local plane there.
 */
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;

namespace DalraVan.ModelObjects.Structural
{
    public interface IStructuralObject : IModelObject, ILayered, ILocalCoordinateSystem, IPortionable
    {
        bool IsReferenceEdge(IEdge edge);
        /// <summary>
        /// The tolerance defaults to 0.0, unlike the 0.0001 default of the edge queries.
        /// </summary>
        IEdge GetReferenceEdgeAtPoint(Point3D point, double tolerance = 0.0);

        bool GetLocalCoordinateSystemAtPoint(out Plane lcs, Point3D point);
    }
}
