/*
 * Source kinds 1 to 8; no member is 0, so defaults match none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CustomVariableTypes
    {
        IXRORIOCustom = 1,
        MTConnect = 2,
        Script = 3,
        IXRORIOData = 4,
        OPCUA = 5,
        HaasNGC = 6,
        SRCE = 7,
        ModbusTCP = 8
    }
}
