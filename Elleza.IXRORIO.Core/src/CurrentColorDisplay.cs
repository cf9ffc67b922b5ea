/*
 * Implicit values None 0, Fill 1 and Border 2; the default is None.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CurrentColorDisplay
    {
        None,
        Fill,
        Border
    }
}
