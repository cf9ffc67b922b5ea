/*
 * Defines TaskStatus, four states pinned to the values 0 through 3.
 */
namespace Elleza.IXRORIO.Service.DXDB
{
    public enum TaskStatus
    {
        PendingRequest = 0,
        PendingResponse = 1,
        Error = 2,
        Completed = 3
    }
}
