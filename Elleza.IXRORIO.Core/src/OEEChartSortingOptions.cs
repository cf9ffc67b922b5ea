/*
 * OEE chart sort orders. Equipment_Name is 1; after it, each measure takes an even value for
 * low-to-high and the next odd value for high-to-low. For example, Quality is 6 and 7.
 */
namespace Elleza.IXRORIO.Core
{
	public enum OEEChartSortingOptions
	{
		Equipment_Name = 1,
		Availability_Percent_Low_To_High = 2,
		Availability_Percent_High_To_Low = 3,
		Performance_Percent_Low_To_High = 4,
		Performance_Percent_High_To_Low = 5,
		Quality_Percent_Low_To_High = 6,
		Quality_Percent_High_To_Low = 7,
		OEE_Percent_Low_To_High = 8,
		OEE_Percent_High_To_Low = 9
	}
}
