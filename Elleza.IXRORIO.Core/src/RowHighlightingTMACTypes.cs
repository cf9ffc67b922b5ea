/*
 * Row highlighting modes for TMAC grids, numbered 1 to 3, so 0 names none of them.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RowHighlightingTMACTypes
    {
        Alarm_And_Monitor_State_Only = 1,
        Entire_Row_with_Alarm_State_Color = 2,
        Entire_Row_with_Monitor_State_Color = 3
    }
}
