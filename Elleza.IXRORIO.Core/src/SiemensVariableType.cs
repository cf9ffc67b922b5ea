/*
 * Six variable kinds, with NONE as 0 and therefore the default value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum SiemensVariableType
    {
        NONE = 0,
        GUD = 1,
        MGUD = 2,
        SGUD = 3,
        LUD = 4,
        R = 5
    }
}
