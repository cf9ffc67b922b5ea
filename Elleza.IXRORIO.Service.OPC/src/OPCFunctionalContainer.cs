/*
 * Holds one discover part and one browser part; only code in this assembly can assign them.
 */
namespace Elleza.IXRORIO.Service.OPC
{
    public class OPCFunctionalContainer
    {
        public IOPCDiscover Discover { get; internal set; }
        
        
        public IOPCBrowser Browser { get; internal set; }
    }
}
