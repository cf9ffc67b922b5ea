/*
 * Feeds events into an upload queue and dispatches queued items to registered handlers.
 * InsertRequest reads the "SQLLiteDB" connection string, converts the event's timestamp to the
 * owning equipment's time zone, stores the event through UploadQueueDB and then raises
 * TriggerWinServiceEvent. Handlers registered in a shared static list are run in registration
 * order by UploadSingleRequest, which stops at the first failure.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using TMACCurrentStatus = Elleza.IXRORIO.Core.DataContracts.Tenants.TMACCurrentStatus;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class UploadQueueHelper
    {
        /// <summary>
        /// Static and shared across the process; registration order is the call order in
        /// UploadSingleRequest.
        /// </summary>
        private static readonly List<ProcessSingleRequestCallback> g_UploadSingleRequestCallbacks = new List<ProcessSingleRequestCallback>();
        public delegate bool ProcessSingleRequestCallback(UploadQueue p_oUploadQueue);
        public static event EventHandler<EventArgs> TriggerWinServiceEvent;

        public static void AddUploadSingleRequestCallback(ProcessSingleRequestCallback p_oCalllback)
        {
            if (p_oCalllback == null)
                return;
            // Duplicates are not checked, so the same delegate added twice runs twice.
            g_UploadSingleRequestCallbacks.Add(p_oCalllback);
        }
        public static void RemoveUploadSingleRequestCallback(ProcessSingleRequestCallback p_oCalllback)
        {
            if (p_oCalllback == null)
                return;
            // List.Remove takes out only the first equal delegate, so a callback added twice still
            // runs once more.
            g_UploadSingleRequestCallbacks.Remove(p_oCalllback);
        }
        public static bool UploadSingleRequest(UploadQueue p_oUploadQueue)
        {
            if (p_oUploadQueue == null)
                return false;
            bool bSucces = false;
            // With no callbacks registered the loop is skipped and the result is false. Otherwise
            // the result is that of the last callback run: for callbacks A, B, C where B returns
            // false, C never runs and false is returned.
            foreach (ProcessSingleRequestCallback oCalllback in g_UploadSingleRequestCallbacks)
            {
                bSucces = oCalllback(p_oUploadQueue);
                if (bSucces == false)
                    break;          //if the first one fails, then don't proceed to the next
            }
            return bSucces;
        }

        public static void TriggerWinServiceProcess()
        {
            TriggerWinServiceEvent?.Invoke(null, new EventArgs());
        }

        public static void InsertRequest(ADxEvent p_oADX)
        {
            var connString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
            // Timestamp conversion happens before the insert so the stored row already carries
            // equipment-local time.
            SetTimeStampByEquipmentTimeZone(p_oADX, connString);
            var db = new UploadQueueDB();
            db.InsertRequest(p_oADX);

            // Raised only after the insert so subscribers find the new row.
            TriggerWinServiceProcess();
        }

        public static void SetTimeStampByEquipmentTimeZone(ADxEvent p_oADX, string p_sqlConnectionString)
        {
            var equipmentId = 0;

            // The first matching type supplies the id, and any other event type gets 0. For
            // EquipmentStatusEvent the nullable id is read with .Value, which throws when it has
            // no value.
            equipmentId = p_oADX is EquipmentStatusEvent equipStatus ? equipStatus.equipmentId.Value :
                       p_oADX is PartNumberStatusEvent partNumStatus ? partNumStatus.EquipmentId :
                       p_oADX is PartCountEvent partCntStatus ? partCntStatus.EquipmentId :
                       p_oADX is AlarmStatusEvent alarmStatus ? alarmStatus.EquipmentId :
                       p_oADX is TMACCurrentStatus tmacCurrentStat ? tmacCurrentStat.equipmentId :
                       p_oADX is UserEvent userEvent ? userEvent.equipmentId :
                       p_oADX is CustomCommandNotes customCommandNotes ? customCommandNotes.equipmentId :
                       p_oADX is PPHDowntimeEvent pphDowntimeNotes ? pphDowntimeNotes.EquipmentId :
                       p_oADX is IdealTimeEvent idealTimeNotes ? idealTimeNotes.EquipmentId :
                       p_oADX is ConnectivityEvent connectivityNotes ? connectivityNotes.EquipmentId :
                       p_oADX is WorkOrderOperationEvent workOrderOperationEvent ? workOrderOperationEvent.EquipmentId :
                       p_oADX is WorkOrderDataEvent workOrderDataEvent ? workOrderDataEvent.EquipmentId :
                       p_oADX is ProgramNumberStatusEvent programNumberEvent ? programNumberEvent.EquipmentId :
                       0;

            p_oADX.timeStamp = TimeHelper.ConvertTimeStampToEquipmentId(p_sqlConnectionString, p_oADX.timeStamp, equipmentId);

            // Runs after the main timestamp conversion and reuses the same equipment id.
            applyLogicToEquipmentStatusEventByEquipment(p_oADX, equipmentId, p_sqlConnectionString);
        }

        private static void applyLogicToEquipmentStatusEventByEquipment(ADxEvent p_oADX, int equipmentId, String p_sqlConnectionString)
        {
            switch (p_oADX)
            {
                case EquipmentStatusEvent wc:
                    // Only EquipmentStatusEvent has extra work: an explicit stop time, when
                    // present, is formatted as text, parsed back as a DateTimeOffset and then
                    // converted to the equipment's time zone like the main timestamp.
                    if (wc.ModifyCurrentStopDateTime.HasValue)
                    {
                        var revisedTimeStamp = DateTimeOffset.Parse(wc.ModifyCurrentStopDateTime.ToString());
                        wc.ModifyCurrentStopDateTime = TimeHelper.ConvertTimeStampToEquipmentId(
                            p_sqlConnectionString,
                            revisedTimeStamp, equipmentId);
                    }
                    break;
            }
        }
    }
}
