/*
 * Delegate shapes for chaining timed begin/end asynchronous steps and for dequeue notifications.
 */
using System;

namespace Elleza.IXRORIO.DuplexHttp
{
 internal delegate void ChainedEndHandler(IAsyncResult result);

 internal delegate IAsyncResult ChainedBeginHandler(TimeSpan timeout, AsyncCallback asyncCallback, object state);

 internal delegate void ItemDequeuedCallback();
}
