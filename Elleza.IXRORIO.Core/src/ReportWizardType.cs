/*
 * Report wizard kinds: None is 0, followed by MachineData, SerialData and MachineYield at 1 to 3.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ReportWizardType
    {
        None = 0,
        MachineData = 1,
        SerialData = 2,
        MachineYield = 3
    }
}
