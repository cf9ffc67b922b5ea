/*
 * Machine status filter for reports. ALL is 1, which is distinct from None at 0.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ReportMachineStatus
    {
        None = 0,
        ALL = 1,
        Passed = 2,
        Failed = 3,
        In_Process = 4
    }
}
