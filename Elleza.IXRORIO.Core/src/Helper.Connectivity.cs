/*
 * Maps connectivity events to connection-status codes and reduces a batch of events to one event
 * per equipment. GetConnectivityStatus turns a connectivity type and a status action into an
 * EquipmentData connection status. GetCurrentConnectivityCommand groups events by equipment, picks
 * one event from each group and rewrites type Both to PCOnly where it is chosen. The two methods
 * share no state. The second one edits the ConnectivityType of events in the caller's list rather
 * than of copies.
 */
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core
{
    public class ConnectivityHelper
    {
        /// <summary>
        /// This method is used to get connectivity status.
        /// </summary>
        /// <param name="p_connectivityType">connectivity type</param>
        /// <param name="p_statusAction">status action</param>
        public static int GetConnectivityStatus(int p_connectivityType, int p_statusAction)
        {
            // Returned unchanged for any connectivity type other than the three tested below.
            int nConnectivityStatus = 0; // offLine - unknown status

            // With DCSOnly the action code is passed through as the status. PCOnly and Both map
            // connected to their online status and any other action to their offline status.
            if (p_connectivityType == (int)CurrentConnectivityEvent.eConnectivityTypes.DCSOnly)
                nConnectivityStatus = p_statusAction;

            if (p_connectivityType == (int)CurrentConnectivityEvent.eConnectivityTypes.PCOnly)
                nConnectivityStatus = (p_statusAction == (int)CurrentConnectivityEvent.eStatusActions.connected) ? (int)EquipmentData.eConnectionStatus.DCSByPCStatusOnline : (int)EquipmentData.eConnectionStatus.DCSByPCStatusOffline;

            if (p_connectivityType == (int)CurrentConnectivityEvent.eConnectivityTypes.Both)
                nConnectivityStatus = (p_statusAction == (int)CurrentConnectivityEvent.eStatusActions.connected) ? (int)EquipmentData.eConnectionStatus.DCSByPCAndDCSStatusOnline : (int)EquipmentData.eConnectionStatus.DCSByPCAndDCSStatusOffline;

            return nConnectivityStatus;
        }

        /// <summary>
        /// This method is used to get current connectivity command.
        /// </summary>
        /// <param name="p_lstCurrentConnectivityEvent">current connectivity event</param>
        public static List<CurrentConnectivityEvent> GetCurrentConnectivityCommand(List<CurrentConnectivityEvent> p_lstCurrentConnectivityEvent)
        {
            List<CurrentConnectivityEvent> lstCurrentConnectivityEventResult = new List<CurrentConnectivityEvent>();
            if (p_lstCurrentConnectivityEvent == null || p_lstCurrentConnectivityEvent.Count == 0)
            {
                return lstCurrentConnectivityEventResult;
            }

            // Equipment ids are visited in ascending order, so the result holds one entry per
            // equipment, in that order.
            foreach (int equipmentId in (from e in p_lstCurrentConnectivityEvent orderby e.EquipmentId select e.EquipmentId).Distinct().ToList())
            {
                // Sorted ascending by TimeStamp, so index 0 is the earliest event for this
                // equipment.
                var lstConnectivityEventByEquipment = (from ce in p_lstCurrentConnectivityEvent where ce.EquipmentId == equipmentId orderby ce.TimeStamp select ce).ToList();
                if (lstConnectivityEventByEquipment == null || lstConnectivityEventByEquipment.Count == 0)
                {
                    continue;
                }

                var lastConnectivityEvenByEquipment = lstConnectivityEventByEquipment[0];
                // A second event is considered only when the equipment has exactly two events;
                // with three or more this stays null.
                var lastConnectivityEvenByEquipmentOffline = lstConnectivityEventByEquipment.Count == 2 ? lstConnectivityEventByEquipment[1] : null;

                if (lastConnectivityEvenByEquipment.ConnectivityType == (int)CurrentConnectivityEvent.eConnectivityTypes.Both && lastConnectivityEvenByEquipment.StatusAction == (int)CurrentConnectivityEvent.eStatusActions.connected)
                {
                    // This changes the event object held in the caller's list, not a copy.
                    lastConnectivityEvenByEquipment.ConnectivityType = (int)CurrentConnectivityEvent.eConnectivityTypes.PCOnly;
                    lstCurrentConnectivityEventResult.Add(lastConnectivityEvenByEquipment);
                }
                else if (lastConnectivityEvenByEquipment.ConnectivityType == (int)CurrentConnectivityEvent.eConnectivityTypes.Both && lastConnectivityEvenByEquipment.StatusAction == (int)CurrentConnectivityEvent.eStatusActions.disconnected)
                {
                    if (lastConnectivityEvenByEquipmentOffline != null)
                    {
                        // The second event is added as it stands, so its ConnectivityType is not
                        // rewritten to PCOnly.
                        lstCurrentConnectivityEventResult.Add(lastConnectivityEvenByEquipmentOffline);
                    }
                    else
                    {
                        lastConnectivityEvenByEquipment.ConnectivityType = (int)CurrentConnectivityEvent.eConnectivityTypes.PCOnly;
                        lstCurrentConnectivityEventResult.Add(lastConnectivityEvenByEquipment);
                    }
                }
                else
                {
                    lstCurrentConnectivityEventResult.Add(lastConnectivityEvenByEquipment);
                }
            }
            return lstCurrentConnectivityEventResult;
        }
    }
}
