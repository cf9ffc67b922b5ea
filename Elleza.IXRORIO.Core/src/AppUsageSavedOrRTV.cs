/*
 * None is 0, so an unset value defaults to None, not Saved.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AppUsageSavedOrRTV
    {
        None = 0,
        Saved = 1,
        RTV = 2
    }
}
