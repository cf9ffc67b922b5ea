/*
 * Eleven filter kinds numbered 1 to 11 without gaps, so 0 has no member and an unassigned field
 * matches none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UserFilters
    {
        ShareFilter = 1,
        HistoricalShareWebFilter = 2,
        EquipmetCardShareFilter = 3,
        WebReportFilter = 4,
        EquipmentCardFilter = 5,
        HistoricalFilter = 6,
        HistoricalWebFilter = 7,
        RealTimeFilter = 8,
        SummationListViewFilter = 9,
        LayoutHierarchySelections = 10,
        LayoutHierarchyVisibility = 11
    }
}
