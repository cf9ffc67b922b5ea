
/*
 * Which counts to total per part number. Good is 0, which makes it the default value.
 */
namespace Elleza.IXRORIO.Core
{
	public enum PartNumberCountTypes
	{
		[ResourceKey("Good")]
		Good = 0,
		[ResourceKey("GoodAndScrap")]
		Good_And_Scrap = 1
	}
}
