/*
 * Declares two enums: placement, numbered 0 to 2 explicitly, and type, numbered implicitly from 0.
 */
using DalraVan.ModelObjects.Geometry;
using DalraVan.Serialization;

namespace DalraVan.ModelObjects.Structural
{
    public enum HaunchPlacement
    {
        Bottom = 0,
        Symmetric = 1,
        Top = 2
    }
    public enum HaunchType
    {
        HaunchWelded,
        HaunchRolled,
        HaunchCustom
    }
}
