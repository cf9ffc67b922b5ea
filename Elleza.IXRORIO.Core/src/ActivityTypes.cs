/*
 * Download is 1 and Upload 2; a default zero matches neither member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ActivityTypes
    {
        Download = 1,
        Upload = 2
    }
}
