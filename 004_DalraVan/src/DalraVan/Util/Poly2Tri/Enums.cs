namespace DalraVan.Util.Poly2Tri;

/// <summary>
/// 2D orientation.
/// </summary>
public enum Orientation
{
    /// <summary>
    /// Orientation of a point triple in the plane; Collinear covers the case with no turn.
    /// </summary>
    CW,
    CCW,
    Collinear
}

/// <summary>
/// Triangulation mode
/// </summary>
public enum TriangulationMode
{
    /// <summary>
    /// Default mode. No constraints or holes.
    /// </summary>
    Unconstrained,
    /// <summary>
    /// Constrained triangulation of a planar straight line graph.
    /// </summary>
    Constrained,
    /// <summary>
    /// Polygon containing holes
    /// </summary>
    Polygon
}

/// <summary>
/// Triangulation algorithm
/// </summary>
public enum TriangulationAlgorithm
{
    DTSweep
}
