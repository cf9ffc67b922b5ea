/*
 * Header modes Hide 1, Show 2 and Freeze 3; zero matches none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CurrentColumnHeaders
    {
        Hide = 1,
        Show = 2,
        Freeze = 3
    }
}
