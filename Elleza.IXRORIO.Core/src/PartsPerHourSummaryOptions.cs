
/*
 * Show or hide switch for summaries. Hide is 0, which makes it the default value.
 */
namespace Elleza.IXRORIO.Core
{
	public enum PartsPerHourSummaryOptions
	{
		Hide = 0,
		Show = 1,
	}
}
