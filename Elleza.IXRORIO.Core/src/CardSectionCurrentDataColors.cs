/*
 * Colour sources 1 to 4, with the same names and values as CardSectionHeaderColors.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionCurrentDataColors
    {
        GeneralStatus = 1,
        SpecificStatus = 2,
        UtilizationIndicator = 3,
        PPHIndicator = 4
    }
}
