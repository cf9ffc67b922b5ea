/*
 * Three work order identifier codes numbered 1 to 3; 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WorkOrderIdentifiers
    {
        WOC = 1,
        WOB = 2,
        WOF = 3
    }
}
