/*
 * Visualization options; the values skip 5, going from MinimizeHeader 4 to Columns 6.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionCurrentDataVisualization
    {
        Color = 1,
        ResetInterval = 2,
        FullScreen = 3,
        MinimizeHeader = 4,
        Columns = 6
    }
}
