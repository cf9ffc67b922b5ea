/*
 * ShowValues is 1 and HideValues 2; a default zero is neither.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ChartShowValues
    {
        ShowValues = 1,
        HideValues = 2
    }
}
