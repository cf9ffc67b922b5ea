/*
 * Shift history options 1 to 6; a default zero matches none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionShiftHistoryOptions
    {
        ShiftList = 1,
        DataItems = 2,
        ShiftCount = 3,
        ShowDates = 4,
        Color = 5,
        FontSize = 6
    }
}
