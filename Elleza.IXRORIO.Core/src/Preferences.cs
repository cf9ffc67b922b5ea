/*
 * Preference keys. None is -1, so default(Preferences), being 0, is CompanyName.
 */
namespace Elleza.IXRORIO.Core
{
    public enum Preferences
    {
        None = -1,
        CompanyName = 0
    }
}
