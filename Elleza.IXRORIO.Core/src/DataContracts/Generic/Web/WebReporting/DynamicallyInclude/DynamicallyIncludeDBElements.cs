/*
 * Groups five lists (plants, equipment, user report groups, company report groups and report-group
 * equipment links) into one serializable contract. Each list starts empty, so callers can add to
 * it without a null check. With EmitDefaultValue false, only a null list is left out of the
 * output, and an empty list is still written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting.DynamicallyInclude
{
    [DataContract(Namespace = "")]
    public class DynamicallyIncludeDBElements
    {
        [DataMember(EmitDefaultValue = false)]
        public List<Plant> Plants = new List<Plant>();

        [DataMember(EmitDefaultValue = false)]
        public List<Equipment> Equipment = new List<Equipment>();

        [DataMember(EmitDefaultValue = false)]
        public List<ReportGroup> UserReportGroups = new List<ReportGroup>();

        [DataMember(EmitDefaultValue = false)]
        public List<ReportGroup> CompanyReportGroups = new List<ReportGroup>();

        [DataMember(EmitDefaultValue = false)]
        public List<ReportGroupEquipment> ReportGroupEquipment = new List<ReportGroupEquipment>();
    }
}
