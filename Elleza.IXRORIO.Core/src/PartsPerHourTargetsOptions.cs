
/*
 * Show or hide switch for targets. Hide is 0, which makes it the default value.
 */
namespace Elleza.IXRORIO.Core
{
	public enum PartsPerHourTargetsOptions
	{
		Hide = 0,
        Show = 1,
	}
}
