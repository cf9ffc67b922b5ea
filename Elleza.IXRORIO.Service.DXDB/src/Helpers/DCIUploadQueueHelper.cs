/*
 * Keeps a process-wide list of callbacks that each handle one upload queue entry, and a static
 * event that notifies the hosting Windows service. InsertRequest converts an event's timestamp to
 * equipment time, writes the event to the upload queue database, and then raises the event so the
 * service can pick it up. UploadSingleRequest runs the registered callbacks in the order they were
 * added.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class DCIUploadQueueHelper
    {
        /// <summary>
        /// Static, so every caller in the process shares these registrations.
        /// </summary>
        private static readonly List<ProcessSingleRequestCallback> g_UploadSingleRequestCallbacks = new List<ProcessSingleRequestCallback>();

        public delegate bool ProcessSingleRequestCallback(UploadQueue p_oUploadQueue);

        public static event EventHandler<EventArgs> TriggerWinServiceEvent;

        /// <summary>
        /// A null callback is ignored. The same delegate can be added twice, and it then runs twice
        /// per request.
        /// </summary>
        public static void AddUploadSingleRequestCallback(ProcessSingleRequestCallback p_oCalllback)
        {
            if (p_oCalllback == null)
            {
                return;
            }

            g_UploadSingleRequestCallbacks.Add(p_oCalllback);
        }

        /// <summary>
        /// List.Remove drops only the first matching registration.
        /// </summary>
        public static void RemoveUploadSingleRequestCallback(ProcessSingleRequestCallback p_oCalllback)
        {
            if (p_oCalllback == null)
            {
                return;
            }

            g_UploadSingleRequestCallbacks.Remove(p_oCalllback);
        }

        /// <summary>
        /// Returns false for a null entry, and also when no callbacks are registered, because
        /// bResult starts false. Otherwise it returns the last callback's result. For example, with
        /// three callbacks where the second returns false, the third never runs and the result is
        /// false.
        /// </summary>
        public static bool UploadSingleRequest(UploadQueue p_oUploadQueue)
        {
            if (p_oUploadQueue == null)
            {
                return false;
            }

            bool bResult = false;
            foreach (var uploadSingleRequestCallback in g_UploadSingleRequestCallbacks)
            {
                bResult = uploadSingleRequestCallback(p_oUploadQueue);
                if (!bResult)
                {
                    break;
                }
            }

            return bResult;
        }

        public static void TriggerWinServiceProcess()
        {
            // With no subscribers nothing happens. Handlers receive a null sender.
            if (TriggerWinServiceEvent != null)
            {
                TriggerWinServiceEvent(null, new EventArgs());
            }
        }
        /// <summary>
        /// The order matters: the timestamp is converted before the row is written, and the service
        /// is triggered only after the insert.
        /// </summary>
        public static void InsertRequest(ADxDCIEvent p_oADX)
        {
            var p_sqlConnectionString = ConfigurationManager.ConnectionStrings["DCISQLiteDB"].ConnectionString;
            SetTimeStampByEquipmentTimeZone(p_oADX, p_sqlConnectionString);
            DCIUploadQueueDB oDB = new DCIUploadQueueDB();
            oDB.InsertRequest(p_oADX);
            TriggerWinServiceProcess();

        }

        /// <summary>
        /// Converts the event's Timestamp in place to its equipment's time zone, using the given
        /// connection string.
        /// </summary>
        public static void SetTimeStampByEquipmentTimeZone(ADxDCIEvent p_oADX, string p_sqlConnectionString)
        {
            int nEquipmentId = 0;

            nEquipmentId = p_oADX.EquipmentId;


            p_oADX.Timestamp = TimeHelper.ConvertTimeStampToEquipmentId(p_sqlConnectionString, p_oADX.Timestamp, nEquipmentId);
            applyLogicToEquipmentStatusEventByEquipment(p_oADX, nEquipmentId, p_sqlConnectionString);

        }
        private static void applyLogicToEquipmentStatusEventByEquipment(ADxDCIEvent p_oADX, int equipmentId, string p_sqlConnectionString)
        {

        }
    }
}
