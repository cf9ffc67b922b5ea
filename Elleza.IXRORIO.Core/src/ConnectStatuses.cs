/*
 * IsNotConnected is 0, so a default value reads as not connected.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ConnectStatuses
    {
        IsNotConnected = 0,
        IsConnected = 1,
        IsConnecting = 2
    }
}
