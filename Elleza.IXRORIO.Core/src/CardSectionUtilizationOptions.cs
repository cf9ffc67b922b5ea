/*
 * Utilization section options 1 to 6; a default zero matches none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionUtilizationOptions
    {
        InitialDisplay = 1,
        Targets = 2,
        LastNumberOfHours = 3,
        Average = 4,
        BackgroundColor = 5,
        ShiftChartType = 6
    }
}
