/*
 * Three line finite element types, with values starting at 1.
 */
namespace Pangolin.Components
{
    public enum eLineFiniteElementGUI
    {
        Beam_column_warping = 1,
        Beam_column = 2,
        Tension_bar = 3
    }
}
