/*
 * Carries the Obsolete attribute, so every use of it is flagged; its three members are 1 to 3.
 */
using System;

namespace DalraVan.Constants
{
    [Obsolete]
    public enum eLineFiniteElement
    {
        Beam_column_warping = 1,
        Beam_column = 2,
        Tension_bar = 3
    }
}
