/*
 * Result codes from 1: success, or a duplicated TCP listener port or name.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ValidationCodeCommSettings
    {
        Success = 1,
        ListenerTCP_Duplicated_Port = 2,
        ListenerTCP_Duplicated_Name = 3
    }
}
