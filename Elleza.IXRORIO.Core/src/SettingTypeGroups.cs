/*
 * Groups settings as none, charts or reports, numbered 0 to 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum SettingTypeGroups
    {
        None = 0,
        Charts = 1,
        Reports = 2
    }
}
