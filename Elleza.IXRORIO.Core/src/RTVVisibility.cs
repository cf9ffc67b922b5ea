/*
 * Visibility flag: Visible is 1 and Hidden is 2, so 0 names neither.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RTVVisibility
    {
        Visible = 1,
        Hidden = 2
    }
}
