/*
 * Hide is 0 and Show 1; an unassigned value reads as Hide.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UtilizationBackgroundColorOptions
    {
        Hide = 0,
        Show = 1
    }
}
