/*
 * Five work order process kinds numbered 1 to 5; 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WOProcessTYpe
    {
        Active = 1,
        Inactive = 2,
        Closed = 3,
        Update_Build_Quantity = 4,
        Confirm_Part_Counts = 5
    }
}
