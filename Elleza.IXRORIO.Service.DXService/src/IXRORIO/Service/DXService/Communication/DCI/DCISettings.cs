/*
 * Holds DCI communication settings: a settable list of integer host ids.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
	public class DCISettings
	{
		public IList<int> DCIHostIds { get; set; }
	}
}
