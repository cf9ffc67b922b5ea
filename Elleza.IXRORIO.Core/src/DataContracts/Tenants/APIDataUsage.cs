/*
 * Plain record pairing an integer id and an offset-aware timestamp with one string payload.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	using System;

    public class APIDataUsage
    {
		public int APIDataUsageId { get; set; }
		public DateTimeOffset Date { get; set; }
		public string Data { get; set; }
    }
}
