/*
 * Point (0, the default) or Line (1) links.
 */
namespace DalraVan.ModelObjects.Structural
{
    public enum eLinkType
    {
		Point,
		Line,
	}
}
