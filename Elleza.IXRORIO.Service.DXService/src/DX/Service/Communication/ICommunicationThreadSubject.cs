/*
 * Lets observers attach and detach, and publishes thread state changes to them.
 */
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication
{
	public interface ICommunicationThreadSubject
	{
		void Attach(ICommunicationThreadObserver p_oObserver);

		void Detach(ICommunicationThreadObserver p_oObserver);

		void OnStateChange(CThreadStateChangeArgs p_e);
	}
}
