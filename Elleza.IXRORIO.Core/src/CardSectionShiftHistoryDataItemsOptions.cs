/*
 * Data items 1 to 7; no member takes 0, so defaults match none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionShiftHistoryDataItemsOptions
    {
        UnknownDowntime = 1,
        UnplannedDowntime = 2,
        PlannedDowntime = 3,
        InCycle = 4,
        GoodParts = 5,
        ScrapParts =6,
        PPHPct = 7
    }
}
