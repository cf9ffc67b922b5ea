/*
 * Quarters of a year, numbered 1 to 4. The value 0 names no quarter.
 */
namespace Elleza.IXRORIO.Core
{
    public enum Quarter
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4
    }
}
