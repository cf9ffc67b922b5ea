/*
 * Recurrence frequency, from Daily at 1 to Quarterly at 4. The value 0 names none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RecurrenceInfoTypes
    {
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        Quarterly = 4
    }
}
