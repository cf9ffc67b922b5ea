/*
 * Leaf of the running command tree. Each instance adds its layout command to SCommandPool when it
 * is built, then forwards start, stop and status calls to the pool by its GUID. Targeted Start and
 * Stop act only when the given Guid equals the parsed GUID.
 */
using System;
using System.Collections.Generic;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;

namespace Elleza.DX.Service.ServerComposite
{
    /// <summary>
    /// A command of the running command tree: starts, stops and reports its command in the
    /// command pool.
    /// </summary>
    public class CCommandServer : AGroupComponentServer
    {
        public CCommandServer(CVPLCCommandWDC p_oCommandWDC)
        {
            setFrom(p_oCommandWDC);
            // The command joins the pool here, so building the tree is what registers the layout's
            // commands.
            SCommandPool.AddCommand(p_oCommandWDC);
        }

        public override void Start(Guid p_oGuid)
        {
            if (isMe(p_oGuid)) StartAll();
        }

        public override void Stop(Guid p_oGuid)
        {
            if (isMe(p_oGuid)) StopAll();
        }

        public override void AutoStartAll(VPLCStartupType p_enumStartType)
        {
            // The command's own type wins unless it is NONE. For example, NONE under a group
            // passing Automatic starts the command, and an own Automatic starts it whatever the
            // group passes.
            if ((StartType == VPLCStartupType.NONE ? p_enumStartType : StartType) == VPLCStartupType.Automatic)
                StartAll();
        }

        public override void StartAll()
        {
            SCommandPool.StartCommand(GUID);
        }

        public override void StopAll(bool p_stoppingDxService = false)
        {
            SCommandPool.StopCommand(GUID, p_stoppingDxService);
        }

        public override void GetAllStatuses(List<CStringDictionaryWDC> p_lstStatuses)
        {
            p_lstStatuses.Add(new CStringDictionaryWDC(GUID, SCommandPool.GetStatus(GUID).ToString(), Name));
        }

        public override void GetAllCommandGuids(List<string> p_lstGuids)
        {
            p_lstGuids.Add(GUID);
        }
    }
}
