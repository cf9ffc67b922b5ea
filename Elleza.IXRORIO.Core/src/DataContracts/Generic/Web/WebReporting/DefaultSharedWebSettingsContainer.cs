/*
 * Builds a shared settings container by passing the given web settings to the inherited
 * SetDefaultSharedSettings when constructed.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    public class DefaultSharedWebSettingsContainer : ADefaultSharedWebSettingsContainer
    {
        public DefaultSharedWebSettingsContainer(DefaultFilterWebSettings instance)
        {
            SetDefaultSharedSettings(instance);            
        }
    }
}
