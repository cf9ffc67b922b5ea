/*
 * One web filter section, TimeFrame, at 1; 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WebFilterSections
    {
        TimeFrame = 1
    }
}
