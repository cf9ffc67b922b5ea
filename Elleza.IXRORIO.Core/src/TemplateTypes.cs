/*
 * Template kinds: None is 0, then Report, Excel and Chart are 1 to 3.
 */
namespace Elleza.IXRORIO.Core
{
    public enum TemplateTypes
    {
        None = 0,
        Report = 1,
        Excel = 2,
        Chart = 3
    }
}
