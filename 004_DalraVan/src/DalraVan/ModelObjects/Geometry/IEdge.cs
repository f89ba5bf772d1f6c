/*
 * Defines a curve between a StartNode and an EndNode for geometric queries: locating points by
 * distance or parameter, cutting sub-edges, testing points and planes, giving cross-section
 * planes, intersecting other curves and producing moved or reversed edges.
 */
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Geometry
{
    public interface IEdge : IModelObject, ILayered, ILocalCoordinateSystem, IBoundingBox, IPortionable
    {
        Node StartNode { get; }
        Node EndNode { get; }

        double Length { get; }

        /// <summary>
        /// The found point comes back through newPoint and the bool reports success;
        /// towardsEndpoint defaults to true, so by default the translation runs toward EndNode.
        /// </summary>
        bool TryGetPointTranslatedAlongEdge(out Point3D newPoint, Point3D referencePoint, double translation, bool towardsEndpoint = true);
        bool EvaluateEdgeAtParameter(out Point3D newPoint, double parameter);
        /// <summary>
        /// The sub-edge between the two parameters is returned through newEdge, with success
        /// reported by the bool.
        /// </summary>
        bool EvaluateEdgeBetweenParameters(out IEdge newEdge, double startParameter, double endParameter);

        /// <summary>
        /// The default tolerance of 0.0001 is the same one used by IsOnPlane and both Intersect
        /// overloads.
        /// </summary>
        bool IsPointOnEdge(Point3D point, double tolerance = 0.0001);

        /// <summary>
        /// StartCrossSectionPlane and EndCrossSectionPlane give the planes at the two ends, while
        /// this method finds one at any given point.
        /// </summary>
        bool GetCrossSectionPlaneAtPoint(out Plane plane, Point3D point);
        Plane StartCrossSectionPlane { get; }
        Plane EndCrossSectionPlane { get; }

        bool IsOnPlane(Point3D origo, Vector3D normal, double tolerance = 0.0001);

        /// <summary>
        /// One overload takes another IEdge, the other any IIntersection, and both return a list of
        /// IntersectionData.
        /// </summary>
        IList<IntersectionData> Intersect(IEdge other, double tolerance = 0.0001);
        IList<IntersectionData> Intersect(IIntersection other, double tolerance = 0.0001);

        /// <summary>
        /// Transform and Reverse hand back an IEdge, whereas Translate returns void.
        /// </summary>
        IEdge Transform(Transform transformation);
        IEdge Reverse();
        void Translate(double x, double y, double z);
    }
}
