using Elleza.DX.Common.Logging;
using Elleza.DX.Common.Logging.REST.DataContracts;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.ADGroup;
using Elleza.IXRORIO.Service.DXDB.API_Authorization;
using Elleza.IXRORIO.Service.DXDB.Administration;
using Elleza.IXRORIO.Service.DXDB.Equipment;
using Elleza.IXRORIO.Service.DXDB.Lookup;

namespace Elleza.IXRORIO.Service.DXService
{
	/// <summary>
	/// Handles checks for service-log upload requests and uploads of MTC files.
	/// </summary>
	public interface IRequestLogsService
	{
		void CheckForUploadServiceLogsRequest();

		void UploadMTCFiles();
	}
}
