
/*
 * Part count kinds numbered from 1. Reject carries the ResourceKey "Rejected".
 */
namespace Elleza.IXRORIO.Core
{
	public enum PartCountTypes
	{
		Good = 1,
		Scrap = 2,
		[ResourceKey("Rejected")]
		Reject = 3
	}
}
