/*
 * Keys for RTL current visualization settings, numbered 1 to 11 explicitly, so reordering members
 * keeps each key's number.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RTLCurrentVisualizationValues
    {
        Color = 1,
        ColorDisplay = 2,
        CustomVariableColor = 3,
        ColumnHeaders = 4,
        FontSize = 5,
        ColumnLayout = 6,
        PrimarySortBy = 7,
        SecondarySortBy = 8,
        SortOrdinals = 9,
        ResetInternal = 10,
        DurationDisplayFormat = 11
    }
}
