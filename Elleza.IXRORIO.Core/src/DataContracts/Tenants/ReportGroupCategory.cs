/*
 * Holds one report group category as an id and a name resource key.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ReportGroupCategory
    {
        public int ReportGroupCategoryId { get; set; }
        public string ReportGroupCategoryName_resourceKey { get; set; }
    }
}
