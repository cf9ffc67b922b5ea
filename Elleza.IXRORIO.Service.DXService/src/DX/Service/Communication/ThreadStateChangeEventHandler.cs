/*
 * Event handler delegate with a typed sender and typed arguments.
 */
namespace Elleza.DX.Service.Communication
{
	public delegate void ThreadStateChangeEventHandler<T,U> (T p_oSender, 
		                                                         U p_oEventArgs);
}
