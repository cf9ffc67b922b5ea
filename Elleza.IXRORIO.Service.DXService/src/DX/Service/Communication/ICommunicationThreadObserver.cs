/*
 * Callback receiving a communication thread subject's state-change arguments.
 */
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication
{
	public interface ICommunicationThreadObserver
    {
        void StateChanged(ICommunicationThreadSubject sender,
                          CThreadStateChangeArgs e);
    }
}
