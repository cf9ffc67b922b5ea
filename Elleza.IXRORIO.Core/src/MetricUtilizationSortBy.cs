
/*
 * Sort orders for utilization metrics, each tagged with a ResourceKey string. The key for
 * Utilization_Percent is "UtilizationPercent", without the underscore.
 */
namespace Elleza.IXRORIO.Core
{
	public enum MetricUtilizationSortBy
	{
		[ResourceKey("None")]
		None = 0,
		[ResourceKey("Name")]
		Name = 1,
		[ResourceKey("UtilizationPercent")]
		Utilization_Percent = 2,
		[ResourceKey("SelectedOrder")]
		SelectedOrder = 3
	}
}
