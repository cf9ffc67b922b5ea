/*
 * Display unit for PPH. Hour is 0, which makes it the default value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum PPHDisplayAs
    {
        Hour = 0,
        Minute = 1
    }
}
