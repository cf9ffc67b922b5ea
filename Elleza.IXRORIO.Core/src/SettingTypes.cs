/*
 * Odd values 1 to 9 are User kinds, each followed by its Company kind; UserSetting, 11, has none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum SettingTypes
    {
        UserRTV = 1,
        CompanyRTV = 2,
        UserChart = 3,
        CompanyChart = 4,
        UserReport = 5,
        CompanyReport = 6,
        UserSchedule = 7,
        CompanySchedule = 8,
        UserDXWeb = 9,
        CompanyDXWeb = 10,
        UserSetting = 11
    }
}
