/*
 * Inherit is the only member, and it is also the default zero.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionShiftHistoryFontSizeOptions
    {
        Inherit = 0
    }
}
