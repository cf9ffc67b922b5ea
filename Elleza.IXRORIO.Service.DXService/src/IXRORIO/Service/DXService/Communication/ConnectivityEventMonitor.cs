/*
 * Tracks per-equipment connectivity state by comparing the current connectivity list with a
 * remembered previous list. CheckConnectivityEvent drives a polling pass:
 * ProcessCurrentConnectivityEvent finds changed or new entries, UpdateConnectivityEventToChange
 * writes them into a fresh current list and the cache, and each change is then inserted through
 * ConnectivityDB. PreviousConnectivityEvent is the state shared between passes, and it is also
 * mirrored in DataCache so a later empty baseline can be recovered. Separate helpers update a
 * single cached entry or answer whether an equipment id is currently active.
 */
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.DXService.Communication
{
    public class ConnectivityEventMonitor
    {
        /// <summary>
        /// While true, CheckConnectivityEvent returns at once, so no changes are detected, cached
        /// or inserted.
        /// </summary>
        public bool ConnectivityMonitorEventPause { get; set; }
        public List<CurrentConnectivityEvent> CurrentConnectivityEvent { get; set; }
        /// <summary>
        /// Baseline for change detection; it is replaced by a fresh current list after every pass
        /// that finds changes.
        /// </summary>
        public List<CurrentConnectivityEvent> PreviousConnectivityEvent { get; set; }
        ConnectivityDB m_connectivityDB;

        public ConnectivityEventMonitor()
        {
            ConnectivityMonitorEventPause = false;
            if (this.PreviousConnectivityEvent == null)
            {
                this.PreviousConnectivityEvent = new List<CurrentConnectivityEvent>();
            }
        }

        /// <summary>
        /// While m_connectivityDB is null, every access builds a new ConnectivityDB instance.
        /// </summary>
        public ConnectivityDB ConnectivityDB
        {
            get
            {
                if (m_connectivityDB != null)
                {
                    return m_connectivityDB;
                }
                return new ConnectivityDB();
            }
        }

        /// <summary>
        /// The current list is fetched three times here: once for detection, once as the list that
        /// receives the changes, and once as the new baseline. The baseline and its cache copy are
        /// written before the database inserts run.
        /// </summary>
        public void CheckConnectivityEvent()
        {
            if (ConnectivityMonitorEventPause)
            {
                return;
            }
            List<CurrentConnectivityEvent> lstConnectivityToUpdate = ProcessCurrentConnectivityEvent(GetAllCurrentConnectivityEvent(), PreviousConnectivityEvent, DateTime.Now);
            if (lstConnectivityToUpdate != null && lstConnectivityToUpdate.Count > 0)
            {
                UpdateConnectivityEventToChange(lstConnectivityToUpdate, GetAllCurrentConnectivityEvent());
                PreviousConnectivityEvent = GetAllCurrentConnectivityEvent();
                DataCache.UpdateList(DataCache.CachedType.PrevCurrentConnectivityEventList, PreviousConnectivityEvent, false, 0);
                foreach (CurrentConnectivityEvent item in lstConnectivityToUpdate)
                {
                    ConnectivityDB.InsertCurrentConnectivityEvent(item.equipmentId, (ConnectivityType)item.connectivityType, item.currentlyActive);
                }
            }
        }
        /// <summary>
        /// Copies timestamp, type and active flag from each change onto the matching entry; changes
        /// with no match are dropped, not appended. The whole list is then stored as the cached
        /// current list.
        /// </summary>
        public void UpdateConnectivityEventToChange(List<CurrentConnectivityEvent> lstConnectivityToUpdate, List<CurrentConnectivityEvent> updateCurrentConnectivity)
        {
            foreach (var item in lstConnectivityToUpdate)
            {
                // Matches on equipment id and connectivity type, so the entry of the same type takes
                // the new values.
                CurrentConnectivityEvent currentlist = updateCurrentConnectivity.FirstOrDefault(x => x.equipmentId == item.equipmentId && x.connectivityType == item.connectivityType);
                if (currentlist != null)
                {
                    currentlist.timeStamp = item.timeStamp;
                    currentlist.connectivityType = item.connectivityType;
                    currentlist.currentlyActive = item.currentlyActive;

                }
            }
            DataCache.UpdateList(DataCache.CachedType.CurrentConnectivityEventList, updateCurrentConnectivity, false, 0);
        }

        /// <summary>
        /// Returns clones stamped with p_dtNow for Automation entries whose active flag differs from the
        /// previous list, plus new entries for ids missing from the previous list. An empty current
        /// list gives an empty result.
        /// </summary>
        public List<CurrentConnectivityEvent> ProcessCurrentConnectivityEvent(List<CurrentConnectivityEvent> p_currentConnectivityEvent, List<CurrentConnectivityEvent> p_prevConnectivityEvent, DateTime p_dtNow)
        {
            List<CurrentConnectivityEvent> lstConnectivityToUpdate = new List<CurrentConnectivityEvent>();

            if (p_currentConnectivityEvent == null || p_currentConnectivityEvent.Count == 0)
            {
                return lstConnectivityToUpdate;
            }
            // An empty baseline, as on the first pass, falls back to the cached previous list.
            if (p_prevConnectivityEvent == null || p_prevConnectivityEvent.Count == 0)
            {
                p_prevConnectivityEvent = DataCache.GetList<CurrentConnectivityEvent>(DataCache.CachedType.PrevCurrentConnectivityEventList, 0);
            }

            // Comparison runs on a copy of the baseline.
            List<CurrentConnectivityEvent> m_PrevConnectivityEvent = DataCache.CloneList(p_prevConnectivityEvent);
            // Set only on the first call that finds CurrentConnectivityEvent still null; later
            // calls leave it unchanged.
            if (CurrentConnectivityEvent == null)
            {
                CurrentConnectivityEvent = DataCache.CloneList(p_currentConnectivityEvent);
            }

            // Only Automation connectivity entries (the ones this monitor inserts) count as a changed state; other types are reported
            // only when their id is absent from the previous list.
            var currentConnectivity = p_currentConnectivityEvent.Where(x => x.connectivityType == (int)ConnectivityType.Automation).Select(x => new { x.equipmentId, x.currentlyActive }).ToList();
            var prevConnectivity = m_PrevConnectivityEvent.Where(x => x.connectivityType == (int)ConnectivityType.Automation).Select(x => new { x.equipmentId, x.currentlyActive }).ToList();
            // Example: previous Automation id 5 with active 0 and current Automation id 5 with
            // active 1 puts 5 in this list; unchanged ids stay out.
            List<int> repeatedConnectivity = currentConnectivity.Where(x => prevConnectivity.Any(y => x.equipmentId == y.equipmentId && x.currentlyActive != y.currentlyActive)).Select(x => x.equipmentId).ToList();

            foreach (var item in p_currentConnectivityEvent)
            {
                // Every current entry with a listed id is cloned, whatever its connectivity type.
                if (repeatedConnectivity.Contains(item.equipmentId))
                {
                    CurrentConnectivityEvent connectivity = (item.Clone() as CurrentConnectivityEvent);
                    connectivity.timeStamp = p_dtNow;
                    lstConnectivityToUpdate.Add(connectivity);
                }
                else if (m_PrevConnectivityEvent.FirstOrDefault(x => x.equipmentId == item.equipmentId) == null)
                {
                    CurrentConnectivityEvent connectivity = new CurrentConnectivityEvent()
                    {
                        equipmentId = item.equipmentId,
                        connectivityType = item.connectivityType,
                        timeStamp = p_dtNow,
                        currentlyActive = item.currentlyActive
                    };
                    lstConnectivityToUpdate.Add(connectivity);
                }
            }
            return lstConnectivityToUpdate;

        }

        /// <summary>
        /// Virtual, and every read of the current list in this class goes through it.
        /// </summary>
        public virtual List<CurrentConnectivityEvent> GetAllCurrentConnectivityEvent()
        {
            return ConnectivityDB.GetAllCurrentConnectivityEvent();
        }

        public void InsertCurrentConnectivityEventCache(int p_equipmentId, ConnectivityType p_commandype, int p_currentlyActive)
        {
            // Matches the first entry by id only, so an existing entry keeps its own type and
            // p_commandype is used only for a new entry.
            var m_connEvent = GetAllCurrentConnectivityEvent().FirstOrDefault(x => x.equipmentId == p_equipmentId);
            DateTime timeStamp = DateTime.Now;
            if (m_connEvent != null)
            {
                m_connEvent.timeStamp = timeStamp;
                m_connEvent.currentlyActive = p_currentlyActive;
                DataCache.UpdateItem(DataCache.CachedType.CurrentConnectivityEventList, m_connEvent);
                return;
            }
            CurrentConnectivityEvent currConnectivity = new CurrentConnectivityEvent()
            {
                equipmentId = p_equipmentId,
                connectivityType = (int)p_commandype,
                timeStamp = timeStamp,
                currentlyActive = p_currentlyActive
            };

            DataCache.AddItem(DataCache.CachedType.CurrentConnectivityEventList, currConnectivity);
        }
        public bool IsEquipmentConnectivityCurrentlyActive(string equipmentID)
        {
            
            return IsEquipmentConnectivityCurrentlyActive(equipmentID, GetAllCurrentConnectivityEvent());
        }
        public bool IsEquipmentConnectivityCurrentlyActive(string p_equipmentId, List<CurrentConnectivityEvent> p_lstCurrentConnectivityevent)
        {
            bool isCurrentlyActive = false;
            if (string.IsNullOrEmpty(p_equipmentId))
            {
                return isCurrentlyActive;
            }
            if (p_lstCurrentConnectivityevent == null || p_lstCurrentConnectivityevent.Count == 0)
            {
                return isCurrentlyActive;
            }
           
            // int.Parse runs for each comparison; a non-numeric id throws FormatException instead
            // of returning false.
            var connectivityEvent = p_lstCurrentConnectivityevent.FirstOrDefault(x => x.equipmentId == int.Parse(p_equipmentId)); 
            
            if (connectivityEvent != null)
            {
                // Only the value 1 counts as active; 0 or any other number gives false.
                isCurrentlyActive = connectivityEvent.currentlyActive == 1 ? true : false;
            }

            return isCurrentlyActive;
        }
    }
}
