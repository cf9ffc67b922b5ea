/*
 * Sort direction choices, with None at 0 as the default value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum SortOrderSelect
    {
        None = 0,
        Ascending = 1,
        Descending = 2
    }
}
