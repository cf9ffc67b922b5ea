/*
 * Five visibility choices for data entry and ODI, numbered 1 to 5, so the default value 0 names
 * none of them.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ODIVisibilityStatuses
    {
        Show_Data_Entry_Only = 1,
        Show_ODI_Only = 2,
        Show_both_Data_Entry_and_ODI = 3,
        Hide_ODI_Visibility_Status_Setting = 4,
        Hide_Data_Entry_ODI_and_Visibility_Status_Setting = 5
    }
}
