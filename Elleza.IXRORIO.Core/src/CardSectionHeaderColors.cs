/*
 * Header colour sources 1 to 4, matching CardSectionCurrentDataColors value for value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionHeaderColors
    {
        GeneralStatus = 1,
        SpecificStatus = 2,
        UtilizationIndicator = 3,
        PPHIndicator = 4
    }
}
