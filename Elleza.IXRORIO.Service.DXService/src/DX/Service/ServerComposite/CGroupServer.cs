/*
 * Composite node that owns child groups and commands rebuilt from a layout, and passes every call
 * down to them recursively. Targeted Start and Stop stop descending at the first group whose GUID
 * matches and act on its whole subtree; otherwise each child checks the Guid itself. Calls go
 * through a locked copy of the child list, so children run without holding the lock.
 */
using System;
using System.Collections.Generic;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Service.ServerComposite
{
    /// <summary>
    /// A group of the running command tree; the root is built from the whole command layout.
    /// </summary>
    public class CGroupServer : AGroupComponentServer
    {
        private readonly List<AGroupComponentServer> m_lstComponents = new List<AGroupComponentServer>();

        /// <summary>
        /// Rebuilds this group from the layout; each command joins the command pool (a command
        /// already there by GUID is kept).
        /// </summary>
        public void CreateComposite(CVPLCGroupWDC p_oGroupWDC)
        {
            lock (m_lstComponents)
            {
                // Clearing comes before the null check, so a null layout leaves an empty group
                // that keeps its previous Name, GUID and start-up type.
                m_lstComponents.Clear();
                if (p_oGroupWDC == null)
                    return;

                setFrom(p_oGroupWDC);
                foreach (CVPLCGroupWDC oGroupWDC in p_oGroupWDC.GroupComponents)
                {
                    // Subgroups are built recursively and added before this group's commands,
                    // which sets the order in which statuses and GUIDs are reported.
                    var oGroup = new CGroupServer();
                    oGroup.CreateComposite(oGroupWDC);
                    m_lstComponents.Add(oGroup);
                }
                foreach (CVPLCCommandWDC oCommandWDC in p_oGroupWDC.CommandComponents)
                {
                    m_lstComponents.Add(new CCommandServer(oCommandWDC));
                }
            }
        }

        private List<AGroupComponentServer> components
        {
            // The copy is taken under the lock, so a concurrent CreateComposite cannot change the
            // list while it is being enumerated.
            get { lock (m_lstComponents) { return new List<AGroupComponentServer>(m_lstComponents); } }
        }

        public override void Start(Guid p_oGuid)
        {
            if (isMe(p_oGuid)) { StartAll(); return; }
            components.ForEach(c => c.Start(p_oGuid));
        }

        public override void Stop(Guid p_oGuid)
        {
            if (isMe(p_oGuid)) { StopAll(); return; }
            components.ForEach(c => c.Stop(p_oGuid));
        }

        public override void AutoStartAll(VPLCStartupType p_enumStartType)
        {
            // This resolved type is passed down. For example, with a root of Automatic and a
            // subgroup of NONE, that subgroup's children get Automatic, while a subgroup with its
            // own type overrides it for its subtree.
            var enumStartType = StartType == VPLCStartupType.NONE ? p_enumStartType : StartType;
            components.ForEach(c => c.AutoStartAll(enumStartType));
        }

        public override void StartAll()
        {
            components.ForEach(c => c.StartAll());
        }

        public override void StopAll(bool p_stoppingDxService = false)
        {
            components.ForEach(c => c.StopAll(p_stoppingDxService));
        }

        public override void GetAllStatuses(List<CStringDictionaryWDC> p_lstStatuses)
        {
            components.ForEach(c => c.GetAllStatuses(p_lstStatuses));
        }

        public override void GetAllCommandGuids(List<string> p_lstGuids)
        {
            components.ForEach(c => c.GetAllCommandGuids(p_lstGuids));
        }
    }
}
