/*
 * Declares the callback signature for a posted alert: the event type, the alert text and a guid.
 */
namespace Elleza.DX.Common {
    
    
    public delegate void AlertPostedEventHandler(VPLCSubscriptionEvent type, string alert, string guid);
}
