namespace DalraVan.CsMath
{
    /// <summary>
    /// Mutable planar point; callers accumulate into X and Y in place.
    /// </summary>
    public class Point2D
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
