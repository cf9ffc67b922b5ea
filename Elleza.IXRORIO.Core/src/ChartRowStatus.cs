/*
 * Automatic is 1 and Manual 2; a default zero is neither mode.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ChartRowStatus
    {
        Automatic = 1,
        Manual = 2
    }
}
