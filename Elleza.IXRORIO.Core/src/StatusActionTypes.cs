/*
 * End is 0, so an unassigned value reads as End.
 */
namespace Elleza.IXRORIO.Core
{
    public enum StatusActionTypes
    {
        End = 0,
        Start = 1
    }
}
