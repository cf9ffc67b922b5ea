/*
 * Two web control identifiers; ODI, at 0, is the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WebControlNames
    {
        ODI = 0,
        WebReport = 1
    }
}
