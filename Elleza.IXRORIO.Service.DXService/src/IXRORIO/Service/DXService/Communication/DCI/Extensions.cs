/*
 * Filters work-offset and tool-offset sequences down to entries holding at least one non-zero
 * measurement, skipping nulls at every nesting level.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using SpindleWorkOffset = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.WorkOffset;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
	public static class Extensions
	{
		/// <summary>
		/// Filtering is deferred by Where; for example, a v1.1 offset whose own measurements are
		/// all zero but with one spindle at 0.5 is still kept.
		/// </summary>
		public static IEnumerable<WorkOffset> WhereNotZero(this IEnumerable<WorkOffset> p_lstWO)
		{
			return p_lstWO.Where(x =>
			{
				if (x != null)
				{
					// check first level pm values
					if (x.Measurements != null && (x.Measurements.Any(y => y != null && y.Value != 0m))) return true;

					// check nested level pm values
					if (x is SpindleWorkOffset wo && wo.Spindles != null && wo.Spindles.Any(y => y != null && y.Measurements != null && (y.Measurements.Any(z => z != null && z.Value != 0)))) return true;

					return false;
				}
				return false;
			});
		}

		public static IEnumerable<ToolOffset> WhereNotZero(this IEnumerable<ToolOffset> p_lstTO)
		{
			// A tool offset is kept only if some type has a non-zero measurement; null types or
			// measurements count as zero.
			return p_lstTO.Where(x => x != null && x.Types != null && (x.Types.Any(y => y != null && y.Measurements != null && (y.Measurements.Any(z => z != null && z.Value != 0)))));
		}
	}
}
