
/*
 * Chart type for operation time: None is 0, Bar is 1 and Plot is 2.
 */
namespace Elleza.IXRORIO.Core
{
	public enum OperationTimeChartTypes
	{
		None = 0,
		Bar = 1,
		Plot = 2
	}
}
