/*
 * Declares the callback signature that reports a new communication state for a guid.
 */
namespace Elleza.DX.Common {
    
    
    public delegate void CommandStateChangeEventHandler(string guid, VPLCCommunicationState state);
}
