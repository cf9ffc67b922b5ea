/*
 * Row highlighting choices; integer 1 has no member, and GeneralColor is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RowHighlightingTypes
    {
        None = 0,
        GeneralColor = 2,
        SpecificColor = 3
    }
}
