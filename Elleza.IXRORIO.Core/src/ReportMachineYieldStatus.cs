/*
 * Yield status filter: None is 0 and ALL is 1, followed by two pass and fail combinations.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ReportMachineYieldStatus
    {
        None = 0,
        ALL = 1,
        Pass_Fails = 2,
        Pass_Fails_Incompletes = 3
    }
}
