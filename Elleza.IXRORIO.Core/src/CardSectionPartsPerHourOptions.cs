/*
 * Parts-per-hour section options numbered 1 to 4; no member is zero.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionPartsPerHourOptions
    {
        Display = 1,
        Summary = 2,
        Targets = 3,
        Average = 4
    }
}
