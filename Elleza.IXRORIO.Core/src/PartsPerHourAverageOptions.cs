
/*
 * Show or hide switch for averages. Hide is 0, which makes it the default value.
 */
namespace Elleza.IXRORIO.Core
{
	public enum PartsPerHourAverageOptions
	{
		Hide = 0,
		Show = 1,
	}
}
