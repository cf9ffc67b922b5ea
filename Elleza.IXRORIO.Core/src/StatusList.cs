/*
 * Eleven statuses numbered 1 to 11; the default value 0 matches none of them.
 */
namespace Elleza.IXRORIO.Core
{
    public enum StatusList
    {
        Enabled = 1,
        Disabled = 2,
        Deleted = 3,
        DataEntryOnly = 4,
        Modified = 5,
        Added = 6,
        Active = 7,
        Inactive = 8,
        Closed = 9,
        Confirmed = 10,
        Hold = 11
    }
}
