/*
 * Holds the download location settings as strings. Null members are left out of the serialized
 * form, and Clone returns a shallow copy.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    public class DefaultWebDownloadSectionSettings : ICloneable
    {
        [DataMember(EmitDefaultValue = false)]
        public string DefaultDownloadLocation { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DownloadLocation { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string SaveAsTheDefaultLocation { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
