using System;
using System.Collections.Generic;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Service.ServerComposite
{
    /// <summary>
    /// A node of the running command tree built from the command layout: a group (CGroupServer)
    /// or a command (CCommandServer).
    /// </summary>
    public abstract class AGroupComponentServer
    {
        public string Name { get; protected set; }
        public string GUID { get; protected set; }
        public string EquipmentID { get; protected set; }
        public VPLCStartupType StartType { get; protected set; }

        protected void setFrom(AGroupCompositeWDC p_oComposite)
        {
            Name = p_oComposite.Name;
            GUID = p_oComposite.GUID;
            EquipmentID = p_oComposite.EquipmentID;
            StartType = p_oComposite.Startup;
        }

        protected bool isMe(Guid p_oGuid)
        {
            Guid oGuid;
            return Guid.TryParse(GUID, out oGuid) && oGuid == p_oGuid;
        }

        public abstract void Start(Guid p_oGuid);
        public abstract void Stop(Guid p_oGuid);

        /// <summary>
        /// Starts the commands whose start-up type is Automatic; a node without its own type
        /// (NONE) takes the one passed down from its group.
        /// </summary>
        public abstract void AutoStartAll(VPLCStartupType p_enumStartType);
        public abstract void StartAll();
        public abstract void StopAll(bool p_stoppingDxService = false);
        public abstract void GetAllStatuses(List<CStringDictionaryWDC> p_lstStatuses);
        public abstract void GetAllCommandGuids(List<string> p_lstGuids);
    }
}
