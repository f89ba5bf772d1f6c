/*
 * Works out where a beam's cross-section sits along its axis, as the basis for a preview mesh.
 * CreateBeamMesh picks sample points on the beam edge and asks TryGetBeamCrossSectionPlaneAtPoint
 * for a plane at each one. That method takes the edge's cross-section plane, rotates it about its
 * X axis by the beam's direction angle, then shifts it by the vector from
 * TryGetBeamEccentricityVector. That vector comes from a CrossSection, taken from the optional
 * section-keyed cache when it is there and built anew otherwise.
 */
using System;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Load.Wind;
using DalraVan.ModelObjects.Sections;
using DalraVan.Util.Poly2Tri;
using System.Collections.Generic;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using Arc = DalraVan.ModelObjects.Geometry.Arc;
using Point = DalraVan.CsMath.Point3D;
using Line = DalraVan.ModelObjects.Geometry.Line;
using Constants = DalraVan.Constants;

namespace DalraVan.Util;

public static class MeshFactory
{
    public static bool CreateBeamMesh(Beam beam, IMeshBuilder meshBuilder, Dictionary<DalraVan.ModelObjects.Sections.Section, CrossSection> sectionCache = null)
    {
        // A null beam, or a beam without a section, yields no mesh.
        if (beam?.Section is null)
            return false;

        if (sectionCache?.ContainsKey(beam.Section) == true)
        {
            var crossSection = sectionCache[beam.Section];
        }
        else
        {
            var crossSection = new CrossSection(beam.Section);
        }

        List<Plane> beamCrossSectionsPlanes = new List<Plane>();
        if (beam.Edge is Line)
        {
            // A straight edge needs only two planes, at its start and end nodes; if either one
            // cannot be found, the whole call fails.
            if (!TryGetBeamCrossSectionPlaneAtPoint(beam, beam.Edge.StartNode.Value, out Plane startPlane,
                    sectionCache) ||
                !TryGetBeamCrossSectionPlaneAtPoint(beam, beam.Edge.EndNode.Value, out Plane endPlane,
                    sectionCache))
                return false;
            beamCrossSectionsPlanes.Add(startPlane);
            beamCrossSectionsPlanes.Add(endPlane);
        }
        else if (beam.Edge is Arc curve)
        {
            // Samples about 100 divisions per full turn, clamped to the range 8 to 1000. A 90° arc
            // gives 25 divisions and 26 planes, because t runs from 0 through 1 inclusive. A 10°
            // arc gives 2, which is raised to 8.
            var edgeDivisions = (int)(100 * curve.AngleDeg / 360.0);
            if (edgeDivisions < 8)
                edgeDivisions = 8;
            if (edgeDivisions > 1000)
                edgeDivisions = 1000;

            for (int edgeIndex = 0; edgeIndex <= edgeDivisions; edgeIndex++)
            {
                double t = (double)edgeIndex / edgeDivisions;
                curve.EvaluateEdgeAtParameter(out var p, t);
                if (!TryGetBeamCrossSectionPlaneAtPoint(beam, p, out var plane, sectionCache))
                    return false;
                beamCrossSectionsPlanes.Add(plane);
            }
        }
        else
            return false;

        return false;
    }

    /// <summary>
    /// Walks each triangle of each section polygon and lifts every 2D vertex to a 3D point at z = 0
    /// before transforming it.
    /// </summary>
    private static void AddBeamEndFaceToMesh(CrossSection crossSection, IMeshBuilder builder, Plane facePlane,
        bool startFace)
    {
        foreach (var item in crossSection.SectionPolygons)
        {
            foreach (var delaunayTriangle in item.Value.Triangles)
            {
                foreach (var point in delaunayTriangle.Points)
                {
                    Point3D point3d = new Point3D(point.X, point.Y, 0) * default(Transform);
                }
            }
        }
    }

    /// <summary>
    /// Tries to evaluate the Eccentricity of a beam
    /// </summary>
    /// <param name="beam">The input beam</param>
    /// <param name="ecc">The Beam Eccentricity Vector</param>
    /// <returns><see langword="true"/> if could evaluate the Eccentricity, <see langword="false"/> otherwise.</returns>
    /// <exception cref="System.NotImplementedException"></exception>
    private static bool TryGetBeamEccentricityVector(Beam beam, out Vector3D ecc, Dictionary<DalraVan.ModelObjects.Sections.Section, CrossSection> sectionCache = null)
    {
        // ecc is assigned before any return, so the out parameter is set even on the early false
        // return.
        ecc = Vector3D.globalO;
        if (beam?.Section is null)
            return false;

        CrossSection crossSection;
        if (sectionCache?.ContainsKey(beam.Section) == true)
        {
            crossSection = sectionCache[beam.Section];
        }
        else
        {
            crossSection = new CrossSection(beam.Section);
        }
        var boundingBox = crossSection.BoundingBox;
        // Chooses an anchor point of the section. C uses CenterOfMass in the section's original
        // coordinates. The nine two-letter cases use the bounding box, whose coordinates are
        // relative to that centroid: the first letter picks Y (B = Min, M = Center, T = Max) and
        // the second picks X (L = Min, M = Center, R = Max).
        switch (beam.EccType)
        {
            case Constants.eEccType.EccType_C:
                ecc = new Vector3D(crossSection.CenterOfMass.X, crossSection.CenterOfMass.Y, 0.0);
                break;
            case Constants.eEccType.EccType_BL:
                ecc = new Vector3D(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
                break;
            case Constants.eEccType.EccType_BM:
                ecc = new Vector3D(boundingBox.Center.X, boundingBox.Min.Y, 0.0);
                break;
            case Constants.eEccType.EccType_BR:
                ecc = new Vector3D(boundingBox.Max.X, boundingBox.Min.Y, 0.0);
                break;
            case Constants.eEccType.EccType_ML:
                ecc = new Vector3D(boundingBox.Min.X, boundingBox.Center.Y, 0.0);
                break;
            case Constants.eEccType.EccType_MM:
                ecc = new Vector3D(boundingBox.Center.X, boundingBox.Center.Y, 0.0);
                break;
            case Constants.eEccType.EccType_MR:
                ecc = new Vector3D(boundingBox.Max.X, boundingBox.Center.Y, 0.0);
                break;
            case Constants.eEccType.EccType_TL:
                ecc = new Vector3D(boundingBox.Min.X, boundingBox.Max.Y, 0.0);
                break;
            case Constants.eEccType.EccType_TM:
                ecc = new Vector3D(boundingBox.Center.X, boundingBox.Max.Y, 0.0);
                break;
            case Constants.eEccType.EccType_TR:
                ecc = new Vector3D(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
                break;
            default:
                // Any other type throws instead of returning false, so callers get an exception
                // rather than a failed try.
                throw new NotImplementedException(
                    $"This eccentricity type is not implemented for preview generation: {beam.EccType}");
        }

        // The beam's own Y and Z offsets are added on top of the anchor chosen above.
        ecc += new Vector3D(0, beam.Eccentricity_Y, beam.Eccentricity_Z);

        return true;
    }

    private static bool TryGetBeamCrossSectionPlaneAtPoint(Beam beam, Point3D point, out Plane plane, Dictionary<DalraVan.ModelObjects.Sections.Section, CrossSection> sectionCache = null)
    {
        plane = Plane.GlobalXY;
        // With a null edge, the conditional call yields null, which does not equal false, so work
        // goes on with the GlobalXY plane. Only an edge that reports failure stops it here.
        if (beam?.Edge?.GetCrossSectionPlaneAtPoint(out plane, point) == false)
            return false;

        if (!TryGetBeamEccentricityVector(beam, out var ecc, sectionCache))
            return false;

        // The rotation comes before the eccentricity shift, so the plane turns about its own X
        // axis at the edge point and is then moved by ecc.
        plane = plane * Transform.CreateRotationTransform(plane.X, beam.Direction_Rad);
        plane += ecc;
        return true;
    }
}
