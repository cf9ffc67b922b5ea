
/*
 * Declares an empty class that has only a public parameterless constructor.
 */
namespace Elleza.IXRORIO.Service.OPC
{
    public class OPCEnums
    {
        public OPCEnums()
        {
        }
    }
}
