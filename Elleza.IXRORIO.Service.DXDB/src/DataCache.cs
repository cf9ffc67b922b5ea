/*
 * Keeps lists of entity objects in memory, one list per CachedType member, stored in
 * MemoryCache.Default under the member's name. Readers get lists through GetList. GetList clones
 * each item through ICloneable, so callers can change what they receive without touching the
 * cache. Writers replace a whole list through UpdateList, which clones it again before storing it.
 * Single-item changes go through UpdateItem, AddItem and the Remove methods: each reads a copied
 * list, changes it and writes it back, all under m_oItemLock. A ReaderWriterLockSlim guards each
 * single get, set and remove against the cache itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.Caching;

using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.DX.Common.Logging;


namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// All state lives in static fields, so every caller in the process shares one set of cached
    /// lists and both locks.
    /// </summary>
    public class DataCache
    {
        /// <summary>
        /// MemoryCache.Default is the one default instance for the process, so any code using it
        /// with the same key names reads and writes these same entries.
        /// </summary>
        private static readonly ObjectCache m_oCache = MemoryCache.Default;
        /// <summary>
        /// Guards each single cache get, set and remove, but it does not span a read-change-write,
        /// which is why m_oItemLock exists. NoRecursion means a thread already holding it must not
        /// enter it again. For that reason updateCache calls ClearCache before it takes the write
        /// lock, not inside it.
        /// </summary>
        static ReaderWriterLockSlim m_oCacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Held across each read-change-write of a cached list below, so two updates running at
        /// the same time cannot each write back a list missing the other's change.
        /// </summary>
        private static readonly object m_oItemLock = new object();

        /// <summary>
        /// Each member names one cached entry, and the key is the member's name from ToString().
        /// Renaming a member therefore moves its data to a new key, while the numbers only matter
        /// to the Enum.IsDefined checks.
        /// </summary>
        public enum CachedType
        {
            CurrentEquipmentStatusList = 0,
            EquipmentList = 1,
            EquipmentStatusGroupEquipmentStatusList = 2,
            EquipmentStatusGroupList = 3,
            EquipmentStatusList = 4,
            EquipmentStatusTypeList = 5,
            EquipmentShiftGroupList = 6,
            ShiftList = 7,
            ShiftGroupList = 8,
            ShiftHourList = 9,
            ShiftBreakList = 10,
            ShiftBreakShiftHourList = 11,
            PlantList = 12,
            MessagingTemplateList = 13,
            CustomVariableList = 14,
            CurrentCustomVariableList = 15,
            CurrentPartCount = 16,
            AppSectionUserDataList = 17,
            User = 18,
            UserEquipment = 19,
            CurrentCustomCommand = 20,
            PPHExcludedDowntimeIds = 21,
            PPHDowntimeSum = 22,
            IdealTimeList = 23,
            CurrentEquipmentPartList = 24,
            PartCount = 25,
            IdealTimeListReduced = 26,
            WorkOrderList = 27,
            WorkOrderOperationList = 28,
            DxServiceLogSettingList = 29,
            CurrentEquipmentConnectivityList = 30,
            CurrentConnectivityEventList = 31,
            PrevCurrentConnectivityEventList=32,
            EquipmentCommand = 33,
            WorkOrderIdentifierList = 34,
            ScheduledDowntimeList = 35,
            ScheduledDowntimeEquipmentList = 36,
            ConstantList = 37,
            UnknownDowntimeCachedList = 38,
            NoteHistory = 39,
            Device = 40,
            DeviceEquipment = 41,
            DXFile = 42,
            EquipmentSetting = 43,
            Equipment_ODIEquipmentCardLayout = 44,
            ODIEquipmentCardLayoutPosition = 45,
            DCIPrecheckEventList = 46,
            DCIKeyEvent=47,

        }

        /// <summary>
        /// Reading with this and later calling UpdateList is not one atomic step; the private
        /// helpers below get that atomicity from m_oItemLock.
        /// </summary>
        public static List<T> GetList<T>(CachedType p_enumListType, int p_equipmentId = 0)
        {
            // Rejects values outside the enum, such as (CachedType)99, and returns null just as
            // for an entry that was never stored.
            if (!Enum.IsDefined(typeof(CachedType), p_enumListType))
            {
                return null;
            }
            // The list comes back as a fresh copy: a new List whose items are clones, so callers
            // may change or sort it freely. Null stays null when nothing is cached.
            return CloneList<T>(GetListNoClone<T>(p_enumListType));
        }

        /// <summary>
        /// Returns the stored list object itself. Changes made to it or to its items alter the
        /// cached data seen by every later reader, with no lock held.
        /// </summary>
        public static List<T> GetListNoClone<T>(CachedType p_enumListType)
        {
            if (!Enum.IsDefined(typeof(CachedType), p_enumListType))
            {
                return null;
            }

            // A missing key and an entry whose stored type isn't List<T> both come back as null
            // through getCachedObject.
            return getCachedObject<List<T>>(p_enumListType.ToString());
        }



        //clone List
        public static List<T> CloneList<T>(List<T> p_lst)
        {
            // A null list passes through as null, which updateCache then treats as a request to
            // clear the entry.
            if (p_lst == null)
            {
                return p_lst;
            }

            List<T> lstColloned = new List<T>();

            foreach (T objListItem in p_lst)
            {
                // Items that don't implement ICloneable, null items among them, are left out of
                // the copy, as are clones that come back null. A list of three items where one
                // isn't cloneable yields a copy of two.
                ICloneable objSource = objListItem as ICloneable;

                if (objSource != null)
                {
                    // The cast relies on Clone returning the item's own type; any other type
                    // throws InvalidCastException here.
                    T objItemClone = (T)objSource.Clone();

                    if (objItemClone != null)
                    {
                        lstColloned.Add(objItemClone);
                    }
                }
            }

            return lstColloned;
        }

        /// <summary>
        /// Stores a cloned copy, so the caller's list and items stay separate from the cache after
        /// the call; a null list clears the entry. The write is one locked set and is not atomic
        /// with any earlier read.
        /// </summary>
        public static void UpdateList<T>(CachedType p_enumListType, List<T> p_lstType, bool p_bIsInfinite = false, int p_equipmentId = 0)
        {
            updateCache(p_enumListType, CloneList<T>(p_lstType), p_bIsInfinite);

            if (p_enumListType == CachedType.CurrentEquipmentStatusList)
            {
                GetList<CurrentEquipmentStatus>(CachedType.CurrentEquipmentStatusList);
            }
        }

        /// <summary>
        /// Returns true when the key is absent after removal, including when it was never there.
        /// Returns false if a lookup still finds the key or anything throws; the exception is
        /// logged, not rethrown.
        /// </summary>
        public static bool ClearCache(CachedType p_enumListType)
        {
            m_oCacheLock.EnterWriteLock();

            try
            {
                m_oCache.Remove(p_enumListType.ToString());

                if (m_oCache[p_enumListType.ToString()] != null)
                    return false;
                else
                    return true;
            }
            catch (Exception oEx)
            {
                DXLogger.Exception(oEx, "");
                return false;
            }
            finally
            {
                // Released in finally so an exception can't leave the lock held and block every
                // later reader and writer.
                m_oCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates item in the cached list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p_enumListType"></param>
        /// <param name="p_item">item to update</param>
        public static void UpdateItem<T>(CachedType p_enumListType, T p_item)
        {
            // The switch maps the enum member to the helper that knows that list's match key. An
            // item of the wrong type becomes null through 'as', and the helper then returns
            // without changing anything.
            lock (m_oItemLock)
            switch (p_enumListType)
            {
                case CachedType.CurrentConnectivityEventList:
                    // Passing false means replace the entry for the same equipmentId, or append if
                    // there is none.
                    updateCurrentConnectivityEvent(p_item as CurrentConnectivityEvent, false);
                    break;
                case CachedType.CurrentEquipmentStatusList:
                    updateCurrentEquipmentStatus(p_item as CurrentEquipmentStatus, false);
                    break;
                case CachedType.CurrentCustomVariableList:
                    updateCurrentCustomVariable(p_item as CustomVariableCurrent);
                    break;
                case CachedType.CurrentPartCount:
                    updateCurrentEquipmentPartCount(p_item as CurrentEquipmentPartCount);
                    break;
                case CachedType.EquipmentList:
                    updateCurrentEquipment(p_item as Equipment );                   
                    break;
                case CachedType.PPHDowntimeSum:
                    updatePPHDowntimeSum(p_item as PPHDowntimeSum);
                    break;
                case CachedType.CurrentEquipmentPartList:
                    updateCurrentEquipmentPart(p_item as CurrentEquipmentPart);
                    break;
                case CachedType.CurrentEquipmentConnectivityList:
                    updateCurrentEquipmentConnectivity(p_item as CurrentEquipmentConnectivity);
                    break;
                case CachedType.WorkOrderList:
                    updateWorkOrderList(p_item as WorkOrder );
                    break;
                case CachedType.WorkOrderOperationList:
                    updateWorkOrderOperationList(p_item as WorkOrderOperation);
                    break;
                case CachedType.EquipmentCommand:
                    updateCurrentEquipmentCommand(p_item as EquipmentCommand);
                    break;
                case CachedType.IdealTimeList:
                    updateIdealTimeList(p_item as IdealTime   );
                    break;
                case CachedType.Device:
                    updateCurrentDevice(p_item as Device);
                    break;
                default:
                    // Members with no case here, such as ShiftList, throw rather than being
                    // ignored.
                    throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Adds item to the cached list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p_enumListType"></param>
        /// <param name="p_item"></param>
        public static void AddItem<T>(CachedType p_enumListType, T p_item)
        {
            // The cases differ from UpdateItem. Connectivity events and equipment statuses pass
            // true, so the item is appended even when one for that equipment already exists.
            lock (m_oItemLock)
            switch (p_enumListType)
            {
                case CachedType.CurrentConnectivityEventList:
                    updateCurrentConnectivityEvent(p_item as CurrentConnectivityEvent, true);
                    break;
                case CachedType.CurrentEquipmentStatusList:
                    updateCurrentEquipmentStatus(p_item as CurrentEquipmentStatus, true);
                    break;
                case CachedType.IdealTimeListReduced:
                    updateIdealTimeReduced(p_item as IdealTime, true);
                    break;
                case CachedType.UnknownDowntimeCachedList:
                    // Unknown downtime entries are still matched by equipmentId, so AddItem
                    // replaces an existing one rather than appending.
                    updateUnknownDowntimeCached(p_item as UnknownDowntimeCachedData);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Upserts by equipmentId: the first entry with the same equipmentId is replaced by a clone
        /// of p_o, and otherwise p_o is appended. The list from GetList is already a copy, so edits
        /// here stay invisible to readers until UpdateList writes the list back.
        /// </summary>
        private static void updateUnknownDowntimeCached(UnknownDowntimeCachedData p_o)
        {
            if (p_o == null)
            {
                return;
            }
            List<UnknownDowntimeCachedData> lstObjectCache = GetList<UnknownDowntimeCachedData>(CachedType.UnknownDowntimeCachedList);

            // No cached list yet means starting from empty, so the first add creates the entry.
            if (lstObjectCache == null)
            {
                lstObjectCache = new List<UnknownDowntimeCachedData>();
            }

            bool bTheValueWasUpdated = false;

            // Null slots are skipped, and only the first match is replaced, so any later entries
            // with the same equipmentId stay as they are.
            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as UnknownDowntimeCachedData;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                // p_o itself is added, not a clone, but UpdateList clones every item before
                // storing, so the cache never holds the caller's object.
                lstObjectCache.Add(p_o);
            }

            // This is a read-copy-write sequence. AddItem runs it under m_oItemLock, so two
            // updates running at the same time cannot each write back a list missing the other's
            // change.
            UpdateList(CachedType.UnknownDowntimeCachedList, lstObjectCache);
        }
        /// <summary>
        /// Same upsert pattern, keyed on equipmentID. With cached ids 1, 2, 3, an item with id 2
        /// replaces the second slot and the count stays 3, while id 4 is appended and makes the
        /// count 4.
        /// </summary>
        private static void updateCurrentEquipment(Equipment p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<Equipment> lstObjectCache = GetList<Equipment>(CachedType.EquipmentList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<Equipment>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentID == p_o.equipmentID)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as Equipment;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.EquipmentList, lstObjectCache);
        }

        /// <summary>
        /// With forceAddItem false, replaces the entry that matches both equipmentID and
        /// equipmentStatusID, or appends. With true, it always appends and re-sorts the whole list
        /// newest timeStamp first, so several rows for one equipment can coexist.
        /// </summary>
        private static void updateCurrentEquipmentStatus(CurrentEquipmentStatus p_o, bool forceAddItem)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentEquipmentStatus> lstObjectCache = GetList<CurrentEquipmentStatus>(CachedType.CurrentEquipmentStatusList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentStatus>();
            }

            bool bTheValueWasUpdated = false;

            //default implementation with replacement value
            if (!forceAddItem)
            {
                for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
                {
                    if (lstObjectCache[iIndex] != null)
                    {
                        // Both ids must match, so a new status id for the same equipment is
                        // appended rather than swapped in.
                        if (lstObjectCache[iIndex].equipmentID == p_o.equipmentID && lstObjectCache[iIndex].equipmentStatusID == p_o.equipmentStatusID)
                        {
                            lstObjectCache[iIndex] = p_o.Clone() as CurrentEquipmentStatus;
                            bTheValueWasUpdated = true;
                            break;
                        }
                    }
                }

                if (!bTheValueWasUpdated)
                {
                    lstObjectCache.Add(p_o);
                }
            }
            else
            {
                if (!bTheValueWasUpdated)
                {
                    lstObjectCache.Add(p_o);
                }

                // Sorting after the append moves the item to the front when its timeStamp is the
                // latest: stamps 10:00 and 10:05 plus a new 10:10 give 10:10, 10:05, 10:00.
                // OrderByDescending is stable, so an item whose stamp equals an existing one lands
                // after it.
                lstObjectCache = lstObjectCache.OrderByDescending(x => x.timeStamp).ToList();
            }

            UpdateList(CachedType.CurrentEquipmentStatusList, lstObjectCache, /*Infinite*/false, p_o.equipmentID);
        }



        /// <summary>
        /// Replace mode keys on equipmentId alone, keeping one event per equipment. Add mode
        /// appends, then re-sorts by equipmentId ascending and, within each equipment, newest
        /// timeStamp first.
        /// </summary>
        private static void updateCurrentConnectivityEvent(CurrentConnectivityEvent p_o, bool forceAddItem)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentConnectivityEvent> lstObjectCache = GetList<CurrentConnectivityEvent>(CachedType.CurrentConnectivityEventList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentConnectivityEvent>();
            }

            bool bTheValueWasUpdated = false;

            //default implementation with replacement value
            if (!forceAddItem)
            {
                for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
                {
                    if (lstObjectCache[iIndex] != null)
                    {
                        if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId)
                        {
                            lstObjectCache[iIndex] = p_o.Clone() as CurrentConnectivityEvent;
                            bTheValueWasUpdated = true;
                            break;
                        }
                    }
                }

                if (!bTheValueWasUpdated)
                {
                    lstObjectCache.Add(p_o);
                }
            }
            else
            {
                if (!bTheValueWasUpdated)
                {
                    lstObjectCache.Add(p_o);
                }

                // Example: [eq 3 at 10, eq 1 at 5] plus eq 1 at 9 becomes [eq 1 at 9, eq 1 at 5,
                // eq 3 at 10], so the first row for each equipment is its latest event.
                lstObjectCache = lstObjectCache.OrderBy(x => x.equipmentId).ThenByDescending(x => x.timeStamp).ToList();
            }

            UpdateList(CachedType.CurrentConnectivityEventList, lstObjectCache);
        }

        /// <summary>
        /// Writes one verbose equipment log line per status between a start marker line and an end
        /// marker line, all tagged with p_equipmentID; a null list writes nothing.
        /// </summary>
        private static void VerboseLogCurrentStatusList(int p_equipmentID, string p_methodName, List<CurrentEquipmentStatus> pCurrentEquipmentStatusList)
        {
            if (pCurrentEquipmentStatusList==null)
            {
                return;
            }

            DXLogger.Equipment("CacheLog - Start " + p_methodName + " =============================", p_equipmentID, LogHelper.EquipmentAppenderType.Verbose, "", "");
            foreach (CurrentEquipmentStatus o in pCurrentEquipmentStatusList)
            {
                // The timestamp shows seven fractional-second digits and a 12-hour clock, so the
                // tt AM/PM marker is what tells morning from afternoon.
                DXLogger.Equipment(string.Format("CacheLog - currentEquipmentStatus Eq: {0} Status Id: {1} - Active: {2} TimeStamp: {3} ", o.equipmentID, o.equipmentStatusID, o.currentlyActive, o.timeStamp.ToString("MM/dd/yyyy hh:mm:ss.fffffff tt")), p_equipmentID, LogHelper.EquipmentAppenderType.Verbose, "", "");
            }
            DXLogger.Equipment("CacheLog - End " + p_methodName + " =============================", p_equipmentID, LogHelper.EquipmentAppenderType.Verbose, "", "");
        }



        /// <summary>
        /// Replace mode matches equipmentId, and matches partNumber with ==, which for strings is
        /// case-sensitive. Add mode appends without matching or sorting, so repeated adds of the
        /// same item leave duplicate rows.
        /// </summary>
        private static void updateIdealTimeReduced(IdealTime p_o, bool forceAddItem)
        {
            if (p_o == null)
            {
                return;
            }

            List<IdealTime> lstObjectCache = GetList<IdealTime>(CachedType.IdealTimeListReduced);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<IdealTime>();
            }

            bool bTheValueWasUpdated = false;

            //default implementation with replacement value
            if (!forceAddItem)
            {
                for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
                {
                    if (lstObjectCache[iIndex] != null)
                    {
                        if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId && lstObjectCache[iIndex].partNumber == p_o.partNumber)
                        {
                            lstObjectCache[iIndex] = p_o.Clone() as IdealTime;
                            bTheValueWasUpdated = true;
                            break;
                        }
                    }
                }

                if (!bTheValueWasUpdated)
                {
                    lstObjectCache.Add(p_o);
                }
            }
            else
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.IdealTimeListReduced, lstObjectCache);
        }



        /// <summary>
        /// Upserts keyed on the pair customVariableId and equipmentId, so the same variable on two
        /// equipments occupies two entries.
        /// </summary>
        private static void updateCurrentCustomVariable(CustomVariableCurrent p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<CustomVariableCurrent> lstObjectCache = GetList<CustomVariableCurrent>(CachedType.CurrentCustomVariableList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CustomVariableCurrent>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].customVariableId == p_o.customVariableId && lstObjectCache[iIndex].equipmentId == p_o.equipmentId)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as CustomVariableCurrent;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.CurrentCustomVariableList, lstObjectCache);
        }

        /// <summary>
        /// The key is equipmentId, partNumber and partCountId together, so a change in any one of
        /// them makes a new row instead of replacing one.
        /// </summary>
        private static void updateCurrentEquipmentPartCount(CurrentEquipmentPartCount p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentEquipmentPartCount> lstObjectCache = GetList<CurrentEquipmentPartCount>(CachedType.CurrentPartCount);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentPartCount>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId && lstObjectCache[iIndex].partNumber == p_o.partNumber && lstObjectCache[iIndex].partCountId == p_o.partCountId)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as CurrentEquipmentPartCount;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.CurrentPartCount, lstObjectCache);
        }

        /// <summary>
        /// Keeps one row per equipmentId: a newer sum for the same equipment replaces the old one
        /// outright rather than being added to it.
        /// </summary>
        private static void updatePPHDowntimeSum(PPHDowntimeSum p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<PPHDowntimeSum> lstObjectCache = GetList<PPHDowntimeSum>(CachedType.PPHDowntimeSum);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<PPHDowntimeSum>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId  )
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as PPHDowntimeSum;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.PPHDowntimeSum, lstObjectCache);
        }

        /// <summary>
        /// Keeps one current part per equipmentID. Replacing it doesn't touch the cached part
        /// counts; ResetRemoveCurrentEquipmentPartCount does that separately.
        /// </summary>
        private static void updateCurrentEquipmentPart(CurrentEquipmentPart p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentEquipmentPart> lstObjectCache = GetList<CurrentEquipmentPart>(CachedType.CurrentEquipmentPartList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentPart>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentID == p_o.equipmentID)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as CurrentEquipmentPart;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.CurrentEquipmentPartList, lstObjectCache);
        }

        /// <summary>
        /// Keeps one connectivity row per equipmentId, replacing in place so the row keeps its
        /// position in the list.
        /// </summary>
        private static void updateCurrentEquipmentConnectivity(CurrentEquipmentConnectivity p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentEquipmentConnectivity> lstObjectCache = GetList<CurrentEquipmentConnectivity>(CachedType.CurrentEquipmentConnectivityList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentConnectivity>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as CurrentEquipmentConnectivity;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.CurrentEquipmentConnectivityList, lstObjectCache);
        }

        /// <summary>
        /// Work orders match on workOrderNumber alone, with case ignored by lowering both sides in
        /// the invariant culture, so 'wo-12' replaces a cached 'WO-12'.
        /// </summary>
        private static void updateWorkOrderList(WorkOrder p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<WorkOrder> lstObjectCache = GetList<WorkOrder>(CachedType.WorkOrderList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<WorkOrder>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].workOrderNumber.ToLowerInvariant().Equals(p_o.workOrderNumber.ToLowerInvariant()))
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as WorkOrder;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.WorkOrderList, lstObjectCache);
        }

        /// <summary>
        /// A match needs the same equipmentId plus case-insensitive matches on workOrderNumber and
        /// operation, so the same operation on another equipment is a separate row.
        /// </summary>
        private static void updateWorkOrderOperationList(WorkOrderOperation p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<WorkOrderOperation> lstObjectCache = GetList<WorkOrderOperation>(CachedType.WorkOrderOperationList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<WorkOrderOperation>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId && lstObjectCache[iIndex].workOrderNumber.ToLowerInvariant().Equals(p_o.workOrderNumber.ToLowerInvariant()) &&
                        lstObjectCache[iIndex].operation.ToLowerInvariant().Equals(p_o.operation.ToLowerInvariant()))
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as WorkOrderOperation;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.WorkOrderOperationList, lstObjectCache);
        }

        /// <summary>
        /// This list compares partNumber case-insensitively, so 'ab1' and 'AB1' for one equipment
        /// are one row here. In IdealTimeListReduced they are two rows.
        /// </summary>
        private static void updateIdealTimeList(IdealTime p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<IdealTime> lstObjectCache = GetList<IdealTime>(CachedType.IdealTimeList);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<IdealTime>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId && lstObjectCache[iIndex].partNumber.ToLowerInvariant().Equals(p_o.partNumber.ToLowerInvariant()))
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as IdealTime;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.IdealTimeList, lstObjectCache);
        }

        /// <summary>
        /// Holds one command per equipmentId; a new command for the same equipment replaces the
        /// previous one.
        /// </summary>
        private static void updateCurrentEquipmentCommand(EquipmentCommand p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<EquipmentCommand> lstObjectCache = GetList<EquipmentCommand>(CachedType.EquipmentCommand);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<EquipmentCommand>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as EquipmentCommand;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.EquipmentCommand, lstObjectCache);
        }

        /// <summary>
        /// Devices match on MACAddress using ordinal, case-sensitive string equality, so
        /// differently cased forms of one address give separate rows.
        /// </summary>
        private static void updateCurrentDevice(Device p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<Device> lstObjectCache = GetList<Device>(CachedType.Device);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<Device>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].MACAddress == p_o.MACAddress)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as Device;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.Device, lstObjectCache);
        }
        /// <summary>
        /// 1 ) CurrentEquipmentPartCount when p_o.currentlyActive = 1 - all CurrentEquipmentPartCount records with the same 
        /// equipmentId are removed except those of the current part number  
        /// 2 ) All CurrentEquipmentPartCounts with the same equipmentId must be removed otherwise
        /// </summary>
        public static void ResetRemoveCurrentEquipmentPartCount(CurrentEquipmentPart p_o)
        {
            // Holds the item lock across either branch, so the helper's read, removal and
            // write-back happen as one step relative to other item updates.
            lock (m_oItemLock)
            if (p_o.currentlyActive == 1)
            {
                resetCurrentEquipmentPartCount(p_o);
            }
            else
            {
                removeCurrentEquipmentPartCount(p_o);
            }
        }

        /// <summary>
        /// Example: with cached rows eq 5 part A, eq 5 part B and eq 6 part B, an active part eq 5
        /// part A leaves eq 5 part A and eq 6 part B. Rows for other equipment are never touched.
        /// </summary>
        private static void resetCurrentEquipmentPartCount(CurrentEquipmentPart p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentEquipmentPartCount> lstObjectCache = GetList<CurrentEquipmentPartCount>(CachedType.CurrentPartCount);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentPartCount>();
            }

            // Remove all CurrentEquipmentCount records with the same 
            // equipmentId excep the current part number
            lstObjectCache.RemoveAll(x => x.equipmentId == p_o.equipmentID && x.partNumber != p_o.partNumber);

            UpdateList(CachedType.CurrentPartCount, lstObjectCache);
        }

        /// <summary>
        /// Upserts by equipmentId into the CurrentCustomCommand list, with the same
        /// replace-or-append rule as the other helpers. It takes no lock of its own.
        /// </summary>
        private static void updateCurrentCustomCommandNotes(CurrentCustomCommand p_o)
        {
            if (p_o == null)
            {
                return;
            }

            List<CurrentCustomCommand> lstObjectCache = GetList<CurrentCustomCommand>(CachedType.CurrentCustomCommand);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentCustomCommand>();
            }

            bool bTheValueWasUpdated = false;

            for (int iIndex = 0; iIndex <= lstObjectCache.Count - 1; iIndex++)
            {
                if (lstObjectCache[iIndex] != null)
                {
                    if (lstObjectCache[iIndex].equipmentId == p_o.equipmentId)
                    {
                        lstObjectCache[iIndex] = p_o.Clone() as CurrentCustomCommand;
                        bTheValueWasUpdated = true;
                        break;
                    }
                }
            }

            if (!bTheValueWasUpdated)
            {
                lstObjectCache.Add(p_o);
            }

            UpdateList(CachedType.CurrentCustomCommand, lstObjectCache);
        }
        /// <summary>
        /// All CurrentEquipmentPartCounts with the same equipmentId must be removed
        /// </summary>
        private static void removeCurrentEquipmentPartCount(CurrentEquipmentPart p_o)
        {
            // Drops every part-count row for the equipment whatever its part number, and leaves
            // other equipment's rows alone.
            if (p_o == null)
            {
                return;
            }

            List<CurrentEquipmentPartCount> lstObjectCache = GetList<CurrentEquipmentPartCount>(CachedType.CurrentPartCount);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentPartCount>();
            }

            // Remove all CurrentEquipmentCount records with the same equipmentId
            lstObjectCache.RemoveAll(x => x.equipmentId == p_o.equipmentID);

            // A list emptied by the removal is still written back as an empty list, not cleared,
            // so GetList then returns an empty list rather than null.
            UpdateList(CachedType.CurrentPartCount, lstObjectCache);
        }
        /// <summary>
        /// All CurrentEquipmentPartCounts with p_o.equipmentId must be removed
        /// </summary>
        public static void RemoveCurrentEquipmentPartCountByEquipment(CurrentEquipmentPartCount p_o)
        {
            // The null check comes before the lock is taken, so a null argument returns at once.
            if (p_o == null)
            {
                return;
            }

            // Only p_o.equipmentId is used; the part number and part count id on p_o play no part
            // here.
            lock (m_oItemLock)
            {
            List<CurrentEquipmentPartCount> lstObjectCache = GetList<CurrentEquipmentPartCount>(CachedType.CurrentPartCount);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentPartCount>();
            }

            // Remove all CurrentEquipmentCount records with the same equipmentId
            lstObjectCache.RemoveAll(x => x.equipmentId == p_o.equipmentId);

            UpdateList(CachedType.CurrentPartCount, lstObjectCache);
            }
        }

        /// <summary>
        /// Removes corresponding item from the cached list
        /// </summary>
        /// <param name="p_o">item to remove</param>
        public static void RemoveCurrentEquipmentPartCount(CurrentEquipmentPartCount p_o)
        {
            if (p_o == null)
            {
                return;
            }

            // Removes only rows matching all of equipmentId, partNumber and partCountId, the same
            // key updateCurrentEquipmentPartCount uses to find a row. Every row with that key is
            // removed, and rows for other part counts of the same equipment stay.
            lock (m_oItemLock)
            {
            List<CurrentEquipmentPartCount> lstObjectCache = GetList<CurrentEquipmentPartCount>(CachedType.CurrentPartCount);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<CurrentEquipmentPartCount>();
            }

            // Remove all CurrentEquipmentCount records with the same equipmentId, part number and part count id
            lstObjectCache.RemoveAll(x => x.equipmentId == p_o.equipmentId && x.partNumber == p_o.partNumber && x.partCountId == p_o.partCountId);

            UpdateList(CachedType.CurrentPartCount, lstObjectCache);
            }
        }

        /// <summary>
        /// Deletes records from the DeviceEquipment cache list with p_macAddress
        /// </summary>
        /// <param name="p_macAddress"></param>
        public static void RemoveDeviceEquipmentByMACAddress(string p_macAddress)
        {
            // Null or empty addresses return before any lock is taken or the cache is touched.
            if (string.IsNullOrEmpty(p_macAddress))
            {
                return;
            }

            lock (m_oItemLock)
            {
            List<Device_Equipment> lstObjectCache = GetList<Device_Equipment>(CachedType.DeviceEquipment);

            if (lstObjectCache == null)
            {
                lstObjectCache = new List<Device_Equipment>();
            }

            // Remove all Device_Equipment records with the same MAC address
            lstObjectCache.RemoveAll(x => x.MACAddress == p_macAddress);

            // Rows for other MAC addresses are kept; if nothing matched, the same contents are
            // written back.
            UpdateList(CachedType.DeviceEquipment, lstObjectCache);
            }
        }

        /// <summary>
        /// The single point through which every list is written, whether it comes from UpdateList
        /// or from the item helpers.
        /// </summary>
        private static void updateCache(CachedType p_enumListType, object p_oObjectToCache, bool p_bIsInfinite)
        {
            if (!Enum.IsDefined(typeof(CachedType), p_enumListType))
            {
                return;
            }

            // Null means clear. ClearCache takes the write lock itself, so this must run before
            // the lock below is entered, because the lock allows no recursion.
            if (p_oObjectToCache == null)
            {
                ClearCache(p_enumListType);
                return;
            }

            if (m_oCache == null)
                return;

            // Every entry is stored with no absolute expiration, so it stays until it is replaced,
            // cleared or trimmed by the cache under memory pressure.
            DateTimeOffset absExpiration = ObjectCache.InfiniteAbsoluteExpiration;

            m_oCacheLock.EnterWriteLock();

            try
            {
                // Set inserts or overwrites the whole entry under the enum name, so the last
                // writer's list wins.
                m_oCache.Set(p_enumListType.ToString(), p_oObjectToCache, absExpiration);
            }
            finally
            {
                m_oCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Reads under the shared read lock, so many readers can run together while writers wait.
        /// </summary>
        private static T getCachedObject<T>(string p_sKey) where T : class
        {
            m_oCacheLock.EnterReadLock();

            try
            {
                // A missing key gives null. A stored object of another type makes the cast throw,
                // and the catch turns that into null as well.
                return (T)m_oCache[p_sKey];
            }
            catch
            {
                return null;
            }
            finally
            {
                m_oCacheLock.ExitReadLock();
            }
        }


    }

   
}
