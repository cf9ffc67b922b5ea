/*
 * Turns equipment status changes and data-entry notes into requests on the upload queue, and works
 * out which shift hour is current for a piece of equipment. AddRequestToUploadQueue builds an
 * EquipmentStatusEvent and, for PPH-excluded downtime statuses, also queues start and end downtime
 * events. Alongside these it keeps a cached running downtime sum per equipment: the sum holds a
 * statusTime while its clock runs and null once it stops. ProcessCurrentShiftHour first stamps
 * each weekly shift hour with a real date in the current week, then collects the hours active
 * yesterday or today. It then narrows them to the shifts assigned to the equipment, or falls back
 * to a no-shift interval, and cuts the result at the given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System.Data;
using Devart.Data.SQLite;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.DX.Common.Logging;
using System.Data.SqlTypes;
using ShiftHour = Elleza.IXRORIO.Service.DXDB.Entities.ShiftHour;
using EquipmentStatusType = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusType;
using TimeHelper = Elleza.IXRORIO.Core.TimeHelper;

//IMPORTANT REMINDERS

/*******************************************************
 * -Use SQLiteParameter[] parameters when calling following methods: 
 * ExecuteStoredProcedure, ExecuteStoredProcedureReader, ExecuteScalar, ExecuteReader, and ExecuteNonQuery
 * 
 * 
 * //IMPORTANT REMINDER:
-Workaround used to get ReadOnly SQLite connection for each CurrentEquipmentStatus - SEE: ProcessCurrentShiftHour at the bottom of this file
 * */


namespace Elleza.IXRORIO.Service.DXDB
{
        public partial class EquipmentDB
        {
            #region Methodes

            /// <summary>
            /// Queues a status event for one equipment, then keeps the PPH downtime events and the
            /// cached downtime sum in step with it. statusAction 1 starts a status and 0 ends it,
            /// as the PPH branches below use it.
            /// </summary>
            private void AddRequestToUploadQueue(CurrentEquipmentStatus currentEquipmentStatus, Byte statusAction, string OperationType = "")
            {
                // Ends up as 1 or 0 in practice and is cast to byte for GeneralStatusState.
                int generalStatusState;
                
                //if the operationTypeId > 0
                //GeneralStatusState = 1
                if (currentEquipmentStatus.operationTypeId == 0)
                {
                    // The general status names of this equipment, worked out from the cached
                    // current statuses; only the final else branch reads them.
                    List<string> equipmentStatusTypes = EquipmentHelper.GetGeneralEquipmentStatusesFromLists(currentEquipmentStatus.equipmentID,
                                                                                                           this.GetAllCurrentEquipmentStatuses(),
                                                                                                           this.GetAllStatuses(),
                                                                                                           this.GetAllEquipmentStatusTypes());
                    //IN CYCLE INREMENT STATE AS WELL
                    if (OperationType == PlannedDowntime || OperationType == UnplannedDowntime)
                    {
                        // For downtime operations the state copies the action: 1 on start, 0 on
                        // end.
                        generalStatusState = statusAction;
                    }
                    else if (statusAction == 1)
                    {
                        generalStatusState = statusAction;
                    }
                    else
                    {
                        // An ending non-downtime status leaves the state at 1 only while the
                        // equipment still has an InCycle status among its general statuses.
                        generalStatusState = equipmentStatusTypes.Any(t => t == EquipmentDB.InCycle) == true ? 1 : 0;
                    }
                }
                else
                {
                    // Any nonzero operation type forces a start action with state 1, so the PPH
                    // start branch below is the one that runs.
                    statusAction = 1;
                    generalStatusState = 1;
                }


                // ShiftId is null when no shift list is available, 0 when the equipment has no
                // active shift, otherwise the first active shift id.
                EquipmentStatusEvent equipmentStatus = new EquipmentStatusEvent
                    {
                        equipmentId = currentEquipmentStatus.equipmentID,
                        equipmentStatusTypeId = currentEquipmentStatus.equipmentStatusTypeID,
                        equipmentStatusId = currentEquipmentStatus.equipmentStatusID,
                        timeStamp = currentEquipmentStatus.timeStamp,
                        ModifyCurrentStopDateTime = currentEquipmentStatus.modifyCurrentStopDatetime,
                        StatusAction = statusAction,
                        GeneralStatusState = (byte)generalStatusState,
                        ShiftId = (int?)GetEquipmentActiveShiftID(currentEquipmentStatus.equipmentID),
	                    OperationTypeId = currentEquipmentStatus.operationTypeId,
                        UserID = currentEquipmentStatus.userId
                    };

                // Events whose status id is 0 or less are neither queued nor allowed to touch PPH
                // state, and the previous-downtime field is left as it is.
                if (equipmentStatus.equipmentStatusId > 0)
                {
                    UploadQueueHelper.InsertRequest(equipmentStatus);
                    // Once an operation-type event is queued, operationTypeId is reset on every
                    // cached current status, so later calls take the operationTypeId == 0 path.
                    if(currentEquipmentStatus.operationTypeId != 0)
                        clearOperationTypeFromCache();

                   
                    // Looks up whether the status remembered in
                    // m_previouslyActivePlannedDowntimeStatus is one of the PPH-excluded downtime
                    // statuses.
                    Boolean isPrevoiuslyActivePlannedDown = GetAllPPHExcludedDowntimeIds().Any(x => x.equipmentStatusId == m_previouslyActivePlannedDowntimeStatus);
                    Boolean isNewPlannedDown = GetAllPPHExcludedDowntimeIds().Any(x => x.equipmentStatusId == currentEquipmentStatus.equipmentStatusID);

                    /*** PPH DOWNTIME ***/
                    if (statusAction == 1)
                    {
                        //IF previously was in planned downtime
                        if (isPrevoiuslyActivePlannedDown)
                        {
                        //When Previously Active was a planned downtime, set finsih Time on that current downtime before starting the next status event
                        if (currentEquipmentStatus.equipmentStatusID != m_previouslyActivePlannedDowntimeStatus)
                        {
                            //Update the previous Planned Downtime Status running.
                            PPHDowntimeEvent eventPrevPlannedDowntime = new PPHDowntimeEvent
                                {
                                    EquipmentId = currentEquipmentStatus.equipmentID,
                                    EquipmentStatusId = m_previouslyActivePlannedDowntimeStatus,
                                    StatusAction = (int)StatusActionTypes.End,
                                    timeStamp = currentEquipmentStatus.timeStamp,
                                    PPHDowntimeEventAction = PPHDowntimeEventAction.Delete
                                };

                            // Switching from one planned downtime to a different status ends the
                            // old downtime at the new event's timestamp.
                            UploadQueueHelper.InsertRequest(eventPrevPlannedDowntime);


                            PPHDowntimeSum prevPlannedDowntimeTime = GetAllPPHDowntimeSums().Where(
                                            x => x.equipmentId == currentEquipmentStatus.equipmentID).FirstOrDefault();

                            var prevPlannedDowntimeSum = 0;

                            //Update Downtime time remaining.
                            if (prevPlannedDowntimeTime != null)
                            {
                                prevPlannedDowntimeSum = prevPlannedDowntimeTime.downtimeSum;
                                if (prevPlannedDowntimeTime.statusTime.HasValue)
                                {
                                    // Adds the seconds elapsed since the clock started: a cached
                                    // sum of 120 with statusTime 30 s ago gives 150.
                                    prevPlannedDowntimeSum += (int)(DateTime.Now - prevPlannedDowntimeTime.statusTime.Value).TotalSeconds;
                                }
                            }

                            // statusTime null marks the sum as stopped, so the next reader uses
                            // downtimeSum alone.
                            PPHDowntimeSum sumDowntime = new PPHDowntimeSum
                            {
                                equipmentId = currentEquipmentStatus.equipmentID,
                                downtimeSum = prevPlannedDowntimeSum,
                                statusTime = null,
                            };

                                DataCache.UpdateItem(DataCache.CachedType.PPHDowntimeSum, sumDowntime);
                            }
                        
                        }
                        // Runs whether or not the previous status was planned downtime, so a
                        // switch between two planned downtimes queues both an End and a Start.
                        if (isNewPlannedDown)
                        {
                            //Insert New Added Planned Downtime.
                            PPHDowntimeEvent newEvent = new PPHDowntimeEvent
                            {
                                EquipmentId = currentEquipmentStatus.equipmentID,
                                EquipmentStatusId = currentEquipmentStatus.equipmentStatusID,
                                StatusAction = (int)StatusActionTypes.Start,
                                timeStamp = currentEquipmentStatus.timeStamp,
                                PPHDowntimeEventAction = PPHDowntimeEventAction.Delete
                            };
                            UploadQueueHelper.InsertRequest(newEvent);

                            //IF Previously Active was a Planned Downtime, then we dont need to change our Cachedsumup Downtime time
                            //as its already been counting with this different status.
                            if (currentEquipmentStatus.equipmentStatusID != m_previouslyActivePlannedDowntimeStatus)
                                {
                                    PPHDowntimeSum plannedDowntime = GetAllPPHDowntimeSums().Where(
                                        x => x.equipmentId == currentEquipmentStatus.equipmentID).FirstOrDefault();

                                    int plannedDowntimeSum = 0;

                                    //Update Downtime time remaining.
                                    if (plannedDowntime != null)
                                    {
                                        plannedDowntimeSum = plannedDowntime.downtimeSum;
                                        if (plannedDowntime.statusTime.HasValue)
                                        {
                                            plannedDowntimeSum += (int)(DateTime.Now - plannedDowntime.statusTime.Value).TotalSeconds;
                                        }
                                    }

                                    // Stores the sum with statusTime set to now, which restarts
                                    // the clock for the next elapsed-seconds calculation.
                                    DataCache.UpdateItem(DataCache.CachedType.PPHDowntimeSum,
                                        new PPHDowntimeSum { equipmentId = currentEquipmentStatus.equipmentID, downtimeSum = plannedDowntimeSum, statusTime = DateTime.Now });
                                }
                            }
                        }


                        // Ending a planned downtime queues its End event and freezes the running
                        // sum in the same way as the switch case above.
                        if (statusAction == 0)
                        {
                            if (isNewPlannedDown)
                            {
                                //Update the previous Planned Downtime Status running.
                                PPHDowntimeEvent eventPrevPlannedDowntime = new PPHDowntimeEvent
                                {
                                    EquipmentId = currentEquipmentStatus.equipmentID,
                                    EquipmentStatusId = currentEquipmentStatus.equipmentStatusID,
                                    StatusAction = (int)StatusActionTypes.End,
                                    timeStamp = currentEquipmentStatus.timeStamp,
                                    PPHDowntimeEventAction = PPHDowntimeEventAction.Delete
                                };

                                UploadQueueHelper.InsertRequest(eventPrevPlannedDowntime);


                                PPHDowntimeSum prevPlannedDowntimeTime = GetAllPPHDowntimeSums().Where(
                                            x => x.equipmentId == currentEquipmentStatus.equipmentID).FirstOrDefault();



                                var prevPlannedDowntimeSum = 0;

                                //Update Downtime time remaining.
                                if (prevPlannedDowntimeTime != null)
                                {
                                    prevPlannedDowntimeSum = prevPlannedDowntimeTime.downtimeSum;
                                    if (prevPlannedDowntimeTime.statusTime.HasValue)
                                    {
                                        prevPlannedDowntimeSum += (int)(DateTime.Now - prevPlannedDowntimeTime.statusTime.Value).TotalSeconds;
                                    }
                                }

                                PPHDowntimeSum sumDowntime = new PPHDowntimeSum
                                {
                                    equipmentId = currentEquipmentStatus.equipmentID,
                                    downtimeSum = prevPlannedDowntimeSum,
                                    statusTime = null,
                                };

                                DataCache.UpdateItem(DataCache.CachedType.PPHDowntimeSum, sumDowntime);
                            }
                        }
                    
                    // Cleared after each queued event, so the previous-downtime branch only fires
                    // if the field is set again before the next call.
                    m_previouslyActivePlannedDowntimeStatus = 0;
                }
            }
            /// <summary>
            /// Sets operationTypeId to 0 on every cached current status and writes the whole list
            /// back to the cache.
            /// </summary>
            private void clearOperationTypeFromCache()
            {
                List<CurrentEquipmentStatus> currentEquipmentStatus = this.GetAllCurrentEquipmentStatuses();

                currentEquipmentStatus.ForEach(x =>
                    {
                        x.operationTypeId = 0;
                    });
                
                DataCache.UpdateList(DataCache.CachedType.CurrentEquipmentStatusList, currentEquipmentStatus);
            }
            /// <summary>
            /// Parses an XML data-entry request and, if its Command is a known status start or end
            /// identifier, updates the cached status note and may queue an EquipmentStatusNote. Any
            /// exception is logged and swallowed, so the caller never sees a failure.
            /// </summary>
            public void InsertNotesRequestFromDataEntry(string data, StatusNotesUpdateType p_enumStatusNotesUpdateType)
            {
                try
                {
                    DataEntryRequest dataEntryRequest = data.FromXml<DataEntryRequest>();

                    // Only commands matching a start or end identifier of some equipment status
                    // type are handled; anything else is silently dropped.
                    List<string> equipmentStatusIdentifiers = this.getListEquipmentStatusIdentifiers();

                    if (dataEntryRequest != null && !String.IsNullOrEmpty(dataEntryRequest.Command)
                        && equipmentStatusIdentifiers.Contains(dataEntryRequest.Command.ToString()))
                    {
                        //IGNORE
                        if (DataEntryNotesList.Contains(dataEntryRequest.GUID))
                            return;

                        // Remembers GUIDs already handled so that a repeated request is ignored.
                        DataEntryNotesList.Add(dataEntryRequest.GUID);

                        // Keeps the list bounded: adding the 101st GUID removes the 50 oldest,
                        // leaving 51.
                        if (DataEntryNotesList.Count > 100)
                        {
                            for (int i = 0; i < 50; i++)
                            {
                                DataEntryNotesList.RemoveAt(0);
                            }
                        }
                        //END IGNORE

                        //START CODE
                        if (dataEntryRequest.OperationTypeId == 0)
                        {

                            // The cached note is only updated for requests without an operation
                            // type; the queue step below does not depend on this.
                            this.SetCachedEquipmentStatusNote(dataEntryRequest.EquipmentID, dataEntryRequest.Data, dataEntryRequest.Notes);
                        }
                        
                        //END CODE

                        if (dataEntryRequest != null
                            &&
                            ((p_enumStatusNotesUpdateType == StatusNotesUpdateType.Manual
                                && !string.IsNullOrEmpty(dataEntryRequest.Notes)) || p_enumStatusNotesUpdateType == StatusNotesUpdateType.Clear))
                        {
                            UserDB userdb = new UserDB();

                            // The note is attributed to the user currently active on the
                            // equipment; if that lookup yields nothing, the exception path logs
                            // it.
                            int userId = userdb.GetActiveUserByEquipmentId(dataEntryRequest.EquipmentID, true).userId;

							// The timestamp is the current time expressed in the equipment's own
							// time zone.
							DateTimeOffset when = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset.Now, this.GetTimeZoneIdByEquipmentId(dataEntryRequest.EquipmentID));
                            // Ten ticks, one microsecond, later than that time.
                            when = when.AddTicks(10);

                            // A Clear request queues a notes-only event with the notes text, or
                            // with an empty string when no notes were sent.
                            EquipmentStatusNote row = new EquipmentStatusNote
                                                {
                                                    Notes = dataEntryRequest.Notes ?? string.Empty,
                                                    EquipmentId = dataEntryRequest.EquipmentID,
                                                    UserId = userId,
                                                    OnlyNotesEvent = p_enumStatusNotesUpdateType == StatusNotesUpdateType.Clear,
                                                    timeStamp = when
                                                };

                            UploadQueueHelper.InsertRequest(row);
                        }
                    }

                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex);
                }
            }
            /// <summary>
            /// Gathers every non-empty start and end identifier across all equipment status types,
            /// with duplicates removed.
            /// </summary>
            private List<string> getListEquipmentStatusIdentifiers()
            {
                var equipmentStatusIdentifiers = new List<string>();

                foreach (EquipmentStatusType equipmentStatus in GetAllEquipmentStatusTypes())
                {
                    if (!String.IsNullOrEmpty(equipmentStatus.equipmentStatusTypeStart))
                        equipmentStatusIdentifiers.Add(equipmentStatus.equipmentStatusTypeStart);
                    if (!String.IsNullOrEmpty(equipmentStatus.equipmentStatusTypeEnd))
                        equipmentStatusIdentifiers.Add(equipmentStatus.equipmentStatusTypeEnd);
                }

                return equipmentStatusIdentifiers.Distinct().ToList();
            }
            /// <summary>
            /// True when the value's string form parses as a Double in the invariant culture with
            /// any number style; null gives an empty string, which does not parse.
            /// </summary>
            private bool IsNumeric(object Expression)
            {
                Double retNum;

                return Double.TryParse(Convert.ToString(Expression)
                       , System.Globalization.NumberStyles.Any
                       , System.Globalization.NumberFormatInfo.InvariantInfo
                       , out retNum);
            }
            /// <summary>
            /// Runs the action, retrying on any exception up to three more times with 100 ms
            /// between tries, so there are at most four attempts. The last exception is rethrown.
            /// </summary>
            public static void RetryAction(Action action, string actionName)
            {
                var retryCount = 3;
                var timeDelay = 100;

                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                // Trace: failures at retryCount 3, 2 and 1 sleep and loop, each while test
                // decrementing it. A fourth failure finds 0 and rethrows, so the loop never ends
                // without either success or an exception.
                do
                {
                    try
                    {
                        action();
                        break;
                    }
                    catch (Exception)
                    {
                        if (retryCount <= 0)
                        {
                            // Progress is only logged for the messaging-template batch insert;
                            // other names retry silently.
                            if (actionName == "Inserting UploadQueue Batch Requests - MessagingTemplate")
                            {
                                DXLogger.Debug("EquipmentDB.RetryAction - Inserting Message Send Message Request for Template: limit exceeded");
                            }
                            throw;//Throw any exception caught exceeding retryCount
                        }
                        else
                        {
                            if (actionName == "Inserting UploadQueue Batch Requests - MessagingTemplate")
                            {
                                // Logs the counts 3, 2 and 1 in that order.
                                DXLogger.Debug("EquipmentDB.RetryAction - " + string.Format("Inserting Message Send Message Request for Template: count down from 3: {0}",retryCount.ToString()));
                                
                            }

                            System.Threading.Thread.Sleep(timeDelay);
                        }
                    }
                } while (retryCount-- > 0);
            }
            #region Shift Methodes

            /// <summary>
            /// Returns "NA" when no shift data exists, and bool.TrueString or bool.FalseString
            /// depending on whether the active shift id is positive. On an exception it returns
            /// lowercase "false".
            /// </summary>
            public string IsEquipmentInShift(int equipmentID)
            {
                try
                {
                    long? shiftID = GetEquipmentActiveShiftID(equipmentID);

                    if (shiftID == null)
                    {
                        return "NA";
                    }

                    return shiftID > 0 ? bool.TrueString : bool.FalseString;

                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex);
                    return "false";
                }
            }

            /// <summary>
            /// Returns the active shift's name, or "NA" when there is no shift data, no active
            /// shift (id 0), or the lookup gives an empty name.
            /// </summary>
            public string GetEquipmentActiveShift(int equipmentID)
            {
                long? shiftID = GetEquipmentActiveShiftID(equipmentID);
                string shiftName = "NA";

                if (shiftID != null)
                {
                    if (shiftID > 0)
                    {
                        shiftName = ShiftHelper.GetShiftNameForShiftIdFromLists((long)shiftID, m_oShiftDB.GetAllShifts());
                    }
                }

                return !String.IsNullOrEmpty(shiftName) ? shiftName : "NA";
            }


            /// <summary>
            /// Maps the active shift id list onto three outcomes: null for no list, 0 for an empty
            /// list, otherwise the first id.
            /// </summary>
            public long? GetEquipmentActiveShiftID(int equipmentID)
            {
                List<long> shiftIDs = this.GetEquipmentActiveShiftIDs(equipmentID);

                if (shiftIDs != null)
                {
                    if (shiftIDs.Count > 0)
                    {
                        return shiftIDs[0];
                    }
                    else
                    {
                        return 0;
                    }
                }

                return null;
            }

            /// <summary>
            /// 1. Get List of all all shift hours
            /// 2. Add date to the shift hours list based on day of the week found in the date list
            /// 3. Get list of current time ShiftHours by filtering ShiftHour list based on date saved
            /// 4. Get list of shift ids shift hours that are assigned to the parent shift group for the specified equipment
            /// 5. Get the list of shift hours that their id is assigned to the equipment
            /// 6. if shift hour count = 1, then the shift hour is the one before the start time
			/// 
			/// NOTE:
			/// Never change to .DayOfWeek.ToString(), as local language, for example FINNISH will cause shit to break, since the name is not equal to WeekDays enum names
            /// </summary>
            /// <param name="equipmentID"></param>
            /// <returns></returns>
            public ShiftHour GetEquipmentCurrentShiftHour(int equipmentID, DateTime p_dt)
            {
                // Gathers the shift hours that apply to this equipment from the cached shifts,
                // shift groups, plants and equipment, then lets ProcessCurrentShiftHour choose
                // one; any failure is logged and gives null.
                try
                {
                    List<ShiftHour> shiftHours = null;

                    shiftHours = ShiftHelper.GetShiftHoursForEquipmentIdFromLists(equipmentID,
                                                                         this.m_oShiftDB.GetAllShiftHours(),
                                                                         this.m_oShiftDB.GetAllShifts(),
                                                                         this.m_oShiftDB.GetAllShiftGroups(),
                                                                         this.GetAllPlants(), this.GetAllEquipment());


                    // The ShiftHour objects handed over have their start and stop times rewritten
                    // in place.
                    return ProcessCurrentShiftHour(equipmentID,p_dt,shiftHours);
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex);
                    return null;
                }
            }

            /// <summary>
            /// This method has to be virtual in order discriminate validating new method's returned value in the inherited class
            /// </summary>
            /// <param name="p_nEquipmentId"></param>
            /// <param name="p_dtNowDateTime"></param>
            /// <param name="lstShiftHours"></param>
            /// <param name="connection"></param>
            /// <returns></returns>
            public virtual ShiftHour ProcessCurrentShiftHour(int p_nEquipmentId, DateTime p_dtNowDateTime, List<ShiftHour> lstShiftHours, SQLiteConnection connection = null)
            {
                List<ShiftHour> shiftHours = new List<ShiftHour>();
                ShiftHour shiftHour;
                List<ShiftHour> lsthHours;
                DateTime dtNoCurrentShiftStartTime;
                List<long> equipmentShift;

                // Replaces each hour's start and stop with real dates in the week containing
                // p_dtNowDateTime.
                lsthHours = SetDateToShiftHoursList(lstShiftHours, p_dtNowDateTime);
                // The no-shift interval starts at today's midnight unless
                // ProcessEquipmentActiveShiftHour finds a shift that has already ended.
                dtNoCurrentShiftStartTime = DateTime.Parse(p_dtNowDateTime.ToShortDateString() + " 00:00:00");
                //Get Active Shift Hour only
                shiftHours = ProcessEquipmentActiveShiftHour(p_nEquipmentId, p_dtNowDateTime, ref dtNoCurrentShiftStartTime, lsthHours);
                
                
                //loop through all shifts hour with value down under
                //or no value
                //find shift hour that is then  in shiftHour list order by date decending closest to now
                //if no shift hour is in list, then no shift is active


                //filter by equipment assigned to shift hour
                if (shiftHours.Count > 0)
                {
                    // The connection is only passed through here; the base implementation does not
                    // use it.
                    equipmentShift = this.RequestEquipmentAssignedToShift(p_nEquipmentId, connection);

                    shiftHour = this.ProcessActiveShiftHourAssignedToEquipment(p_nEquipmentId, dtNoCurrentShiftStartTime, p_dtNowDateTime, shiftHours, equipmentShift);
                }
                else
                {
                    // GetNoActiveShiftHour builds the interval running from the latest found shift
                    // end, or midnight, up to now.
                    shiftHour = GetNoActiveShiftHour(dtNoCurrentShiftStartTime, p_dtNowDateTime);
                }

                //cut the shift hour at the current time
                if (shiftHour.stopTime.HasValue && shiftHour.stopTime.Value > p_dtNowDateTime)
                {
                    // Cuts a running shift at now: a 06:00–14:00 hour asked about at 10:30 comes
                    // back as 06:00–10:30.
                    shiftHour.stopTime = p_dtNowDateTime;
                    // Recomputes the weekday from the real start date with Sunday as 0, because an
                    // overnight hour can start on the day before now.
                    shiftHour.weekDay_rsId = (int)shiftHour.startTime.Value.DayOfWeek;
                }

                return shiftHour;
            }

            /// <summary>
            /// Lists the shift ids assigned to the equipment through its shift groups; overriding
            /// classes can use the connection.
            /// </summary>
            protected internal virtual List<long> RequestEquipmentAssignedToShift(int p_nEquipmentId, SQLiteConnection connection)
            {
                return ShiftHelper.GetShiftIdsForEquipmentFromLists(p_nEquipmentId,
                                                                this.GetAllEquipmentShiftGroups(),
                                                                this.m_oShiftDB.GetAllShiftGroups(),
                                                                this.m_oShiftDB.GetAllShifts(),
                                                                this.GetAllEquipment());
                
            }

            /// <summary>
            /// Gives every weekly shift hour a concrete date in the week of p_nowDateTime and
            /// returns the same list. Each hour is dated independently; the grouping and ordering
            /// only fix the order in which the hours are visited.
            /// </summary>
            public List<ShiftHour> SetDateToShiftHoursList(List<ShiftHour> p_lstShiftHours, DateTime p_nowDateTime)
            {
                int nowDay = (int)p_nowDateTime.DayOfWeek;
                foreach (var shiftId in p_lstShiftHours.Select(x => x.shiftId).Distinct().ToList())
                {
                    List<ShiftHour> posibleActiveShiftHourList = p_lstShiftHours.Where(x => x.shiftId == shiftId).ToList().OrderBy(x => x.weekDay_rsId).ToList();
                    // Subtracting the DayOfWeek number (Sunday 0) lands on this week's Sunday; on
                    // a Sunday it stays on the same date.
                    DateTime posibleShiftDate = p_nowDateTime.AddDays(-nowDay); //Sunday always 0, so we try to figure out the first day of new week, if todays return today
                    //1, 2
                    //Expected Restul if posibleActiveShiftHourList[shift] is collection of shift hour {START = 22:00 Mon, STOP = 06:00 Tue}, the posibleShiftDate = Sundy (we did calc with nowDay not care) today is weednesday
                    //set start and stop day times
                    foreach (ShiftHour weekHour in posibleActiveShiftHourList)
                    {
                        // weekDay_rsId is used as a day offset from Sunday: 1 means Monday.
                        DateTime nextShiftDate = posibleShiftDate.AddDays(weekHour.weekDay_rsId);
                        // Date and time are rebuilt through short strings, so seconds in the
                        // stored times are dropped.
                        weekHour.startTime = DateTime.Parse(nextShiftDate.ToShortDateString() + " " + weekHour.startTime.Value.ToShortTimeString());
                        weekHour.stopTime = DateTime.Parse(nextShiftDate.ToShortDateString() + " " + weekHour.stopTime.Value.ToShortTimeString());

                        // A stop at or before the start means the hour crosses midnight. 22:00 Mon
                        // to 06:00 becomes Mon 22:00 to Tue 06:00, and equal times give a 24-hour
                        // span.
                        if (weekHour.startTime >= weekHour.stopTime) //The starttime of next day that is tuesday now 2.
                        {
                            weekHour.stopTime = weekHour.stopTime.Value.AddDays(1);
                        }
                    }
                }
                return p_lstShiftHours;
            }

            /// <summary>
            /// Chooses the single active hour belonging to the equipment's assigned shifts; with
            /// zero or several matches it falls back to a no-shift interval.
            /// </summary>
            public ShiftHour ProcessActiveShiftHourAssignedToEquipment(int p_nEquipmentId, DateTime dtNoCurrentShiftStartTime,DateTime p_dtNowDateTime, List<ShiftHour> activeShiftHour, List<long> activeShifts)
            {
                // With no assigned shifts, a lone active hour is still returned; otherwise the
                // no-shift interval starts at today's midnight and ignores the passed start time.
                if (activeShifts.Count == 0)//Not assigned any shift for equipment so pick no current shift hour
                {
                   if (activeShiftHour.Count == 1)
                       return activeShiftHour[0];
                   dtNoCurrentShiftStartTime = DateTime.Parse(p_dtNowDateTime.ToShortDateString() + " 00:00:00 AM");
                   return GetNoActiveShiftHour(dtNoCurrentShiftStartTime, p_dtNowDateTime);
                }

                List<long> itemsInBothList;

                // Shift ids of the active hours that are also assigned to the equipment; one shift
                // with two active hours counts twice here.
                itemsInBothList = activeShiftHour.Where(x => activeShifts.Contains(x.shiftId)).Select(x => x.shiftId).ToList();

                // Only exactly one match is accepted.
                if (itemsInBothList.Count == 1)
                {
                    return activeShiftHour.FirstOrDefault(x => x.shiftId == itemsInBothList[0]);
                }

                return GetNoActiveShiftHour(dtNoCurrentShiftStartTime, p_dtNowDateTime);
            }

            /// <summary>
            /// Scans yesterday and today for shift hours on that weekday that contain now. As a
            /// side effect it sets p_dtNoCurrentShiftStartTime to an already-passed stop time of a
            /// non-active hour.
            /// </summary>
            public List<ShiftHour> ProcessEquipmentActiveShiftHour(int p_nEquipmentId,
                                                                   DateTime p_dtNowDateTime,
                                                                   ref DateTime p_dtNoCurrentShiftStartTime, 
                                                                   List<ShiftHour> lstShiftHours)
            {
                int currentShiftDayOfWeek;
                List<ShiftHour> activeShiftHours = new List<ShiftHour>();
                DateTime currentShiftStartDate = DateTime.Parse(p_dtNowDateTime.ToShortDateString() + " 00:00:00");
                // The loop starts one day back and its condition stops after today, so exactly two
                // days are checked.
                currentShiftStartDate = currentShiftStartDate.AddDays(-1);

                do
                {
                    // Goes through the English DayOfWeek name to the WeekDays enum value, which
                    // weekDay_rsId is then compared with.
                    currentShiftDayOfWeek = (int)Enum.Parse(typeof(WeekDays), currentShiftStartDate.DayOfWeek.ToString());

                    List<ShiftHour> shiftHours = lstShiftHours.Where(x => x.weekDay_rsId == currentShiftDayOfWeek).ToList();
                    if (shiftHours != null && shiftHours.Count > 0)
                    {
                        foreach (ShiftHour time in shiftHours)
                        {
                            // IsTimeOfDayBetween decides whether this hour is active, given that
                            // day's midnight and now.
                            if (IsTimeOfDayBetween(currentShiftStartDate, p_dtNowDateTime, time.startTime, time.stopTime))
                            {
                                activeShiftHours.Add(time);
                            }
                            else//Get No Shift Hour Shift Hour Time
                            {
                                // The stop time is put on the scanned day's date even for hours
                                // crossing midnight, so a Monday 22:00–06:00 hour ends Monday
                                // 06:00 here.
                                DateTime endTime = DateTime.Parse(currentShiftStartDate.ToShortDateString() + " " + time.stopTime.Value.ToShortTimeString());
                                if (endTime <= p_dtNowDateTime)
                                {
                                    // Each qualifying end overwrites the previous one, so the
                                    // value left is the last in visiting order, yesterday's hours
                                    // before today's.
                                    p_dtNoCurrentShiftStartTime = endTime;
                                }
                            }
                        }
                    }

                    currentShiftStartDate = currentShiftStartDate.AddDays(1);
                }
                while (currentShiftStartDate.Date <= p_dtNowDateTime.Date);

                return activeShiftHours;
            }

            #endregion Shift Methodes


        }
        #endregion Methodes
    }
