/*
 * Start, stop and run operations for a task thread.
 */
namespace Elleza.DX.Service.Communication
{
	public interface IPacedTaskThread
	{
		void Start();

		void Stop();

		void Run();
	}
}
