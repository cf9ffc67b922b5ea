/*
 * Checks for service-log upload requests and uploads MTC files.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;

namespace Elleza.IXRORIO.Service.DXService
{
	public interface IRequestLogsService
	{
		void CheckForUploadServiceLogsRequest();

		void UploadMTCFiles();
	}
}
