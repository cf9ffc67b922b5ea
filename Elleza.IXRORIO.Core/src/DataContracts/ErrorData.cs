/*
 * Pairs a numeric ErrorCode with a Message text and has no serialization attributes.
 */
namespace Elleza.IXRORIO.Core.DataContracts
{
	public class ErrorData
	{
		public int ErrorCode { get; set; }
		public string Message { get; set; }
	}
}
