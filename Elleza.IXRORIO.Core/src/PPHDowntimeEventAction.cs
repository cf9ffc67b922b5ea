/*
 * Actions on a PPH downtime event, from None at 0 to StatusChanged at 4.
 */
namespace Elleza.IXRORIO.Core
{
    public enum PPHDowntimeEventAction
    {
        None = 0,
        Insert = 1,
        Delete = 2,
        GeneralStatusChanged = 3,
        StatusChanged = 4
    }
}
