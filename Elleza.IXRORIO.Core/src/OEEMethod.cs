/*
 * How OEE is obtained: 1 means calculated, and 2 means entered manually.
 */
namespace Elleza.IXRORIO.Core
{
    public enum OEEMethod
    {
        Calculated = 1,
        ManuallyEntered = 2,
    }
}
