/*
 * Bundles three saved web filter sections for data contract serialization; each section is left
 * out of the output when it is null, because of EmitDefaultValue = false.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System.Runtime.Serialization;
using System.Web.UI.WebControls;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract(Namespace = "")]
    public class DefaultFilterSavedSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public WebSavedSectionSettings SavedSettingsSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public WebSavedTimeFrameSection TimeFrameSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DefaultFilterWebSettings WebFilterSavedSettings { get; set; }
        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer neither writes nor reads
        /// it; it lives only in memory.
        /// </summary>
        public bool NoPersist { get; set; }
        
    }


}
