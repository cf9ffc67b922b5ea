/*
 * User Excel locations: one global location plus a string-to-string map of further locations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [DataContract(Namespace = "")]
    public class UserSetting
    {
        [DataMember(Order = 1)]
        public string GlobalExcelLocation { get; set; }

        [DataMember(Order = 2)]
        public Dictionary<string, string> ExcelLocations { get; set; }
    }
}
