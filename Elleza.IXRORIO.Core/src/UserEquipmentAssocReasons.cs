/*
 * Association reasons numbered 0 to 2, with None as the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UserEquipmentAssocReasons
    {
        None = 0,
        LoggedIn = 1,
        EquipmentAssignment = 2
    }
}
