/*
 * Polls a Dornier machine as a Source provider through the shared DornierServerManager singleton.
 * Start launches that server and subscribes onMessageReceived; Stop unsubscribes. Run loops on the
 * task pace: it refreshes the connected-time variable, then sendRequests sends a machine status
 * request plus further requests chosen by which variables are locked, until m_hStop is signalled.
 * LoadConnectionSettings supplies the host and machine number that address each request, and
 * ChangeEndian is passed into every request the message helper builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Service.Communication;
using Elleza.DX.Common.Dornier.Helpers;
using Elleza.DX.Common.Dornier.Communication;
using System.Threading;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.IXRORIO.Service.DXService.Communication.Dornier
{
    public partial class DornierManager : ACommObjectManager
    {
        #region Variable

        /// <summary>
        /// Written as the strings "0" and "1" into the variables named cycling and idle when Run
        /// begins.
        /// </summary>
        private const ushort CYCLING = 0x0000;
        private const ushort IDLE = 0x0001;

        private string m_sHost = null;
        private int m_machineNumber = 0;
        private int m_equipmentId = 0;

        private bool m_bDisposed;
        private DornierMessageHelper m_messageHelper = null;
        private bool m_changeEndian = false;

        #endregion

        #region Properties

        public override Type EnumType
        {
            get
            {
                return typeof(DornierVariable);
            }
        }

         public override VPLCCommunicationProvider CommunicationProvider
        {
            get
            {
                return VPLCCommunicationProvider.DWM;
            }
        }

        /// <summary>
        /// Write-only; the new value is used by the next request built in sendRequests.
        /// </summary>
        public bool ChangeEndian
        {
            set
            {
                if (m_changeEndian != value)
                {
                    m_changeEndian = value;                    
                }
            }
        }

        #endregion

        #region Constructor     
        public DornierManager(string p_sCommandName, string p_sCommandGuid, string p_equipmentId , bool p_changeEndian )
            : base(p_sCommandName, p_sCommandGuid, 0)
        {
            Role = VPLCCommunicationProviderRole.Source;
            if (string.IsNullOrEmpty(p_equipmentId))
            {
                // Equipment is found by a case-insensitive match of its name against the command
                // name; no match leaves the id as "0".
                Equipment equipmentMachine = new EquipmentDB().GetAllEquipment().Find(t => t.equipmentName.ToLower() == p_sCommandName.ToLower());
                p_equipmentId = equipmentMachine != null ? equipmentMachine.equipmentID.ToString() : "0";
            }
            // A non-numeric id leaves m_equipmentId at 0.
            int.TryParse(p_equipmentId, out m_equipmentId);
            m_messageHelper = new DornierMessageHelper();
            m_changeEndian = p_changeEndian;
        }

        #endregion

        #region ACommObjectManager Members

        /// <summary>
        /// The server singleton is started before the base start and before this manager subscribes
        /// to its messages.
        /// </summary>
        public override void Start()
        {
            DornierServerManager.Instance.Start();
            base.Start();

            DornierServerManager.Instance.MessageReceived += onMessageReceived;
            DXLogger.Equipment("DornierManager: Subscribed to MessageReceived event", m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);    
        }

        /// <summary>
        /// Builds the request set from m_lstLockedData, where each variable sets at most one flag
        /// because of the else-if chain. When isStartUp is true, the machine information request
        /// goes out without the pick_counter check.
        /// </summary>
        private void sendRequests(bool isStartUp)
        {
            bool wasCyclingRequested = false;
            bool wasMachineInfoRequested = isStartUp;
            bool wasProdCounter = false;

            foreach (CLockedVariableData lockedData in m_lstLockedData)
            {
                // loom_speed selects the loom speed request, pick_counter the machine information
                // request and piece_length the production counter request.
                if (lockedData.VariableName.Equals(DornierVariable.loom_speed.ToString()))
                {
                    wasCyclingRequested = true;
                }
                else if ( (wasMachineInfoRequested == false) && lockedData.VariableName.Equals(DornierVariable.pick_counter.ToString()))
                {
                    wasMachineInfoRequested = true;
                }
                else if (lockedData.VariableName.Equals(DornierVariable.piece_length.ToString()))
                {
                    wasProdCounter = true;
                }
            }

             

            // Machine status is requested on every call, and the one-second sleeps that follow run
            // even when their request is skipped, so each call blocks for about three seconds.
            DornierServerManager.Instance.Request(m_sHost, m_messageHelper.CreateMachineStatusRequest(m_machineNumber, m_changeEndian));
            Thread.Sleep(1000);
            if (wasCyclingRequested)
            {
                DornierServerManager.Instance.Request(m_sHost, m_messageHelper.CreateLoomSpeedRequest(m_machineNumber, m_changeEndian));
            }
            Thread.Sleep(1000);
            if (wasProdCounter)
            {
                DornierServerManager.Instance.Request(m_sHost, m_messageHelper.CreateProductionCounterRequest(m_machineNumber, m_changeEndian));
            }
            Thread.Sleep(1000);
            if (wasMachineInfoRequested)
            {
                DornierServerManager.Instance.Request(m_sHost, m_messageHelper.CreateMachineInformationRequest(m_machineNumber, m_changeEndian));
            }
           
        }

        public override void Stop()
        {
            DornierServerManager.Instance.MessageReceived -= onMessageReceived;
            DXLogger.Equipment("DornierManager: Unsubscribed to MessageReceived event", m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid); 

            base.Stop();
        }


        public override void Run()
        {
            if (Role != VPLCCommunicationProviderRole.Source)
            {
                return;
            }

            try
            {
                // With no locked variables, the started handle is pulsed (Set then Reset) so a
                // waiter can be released before Run returns.
                if (m_lstLockedData.Count == 0)
                {
                    m_hThreadStarted.Set();
                    m_hThreadStarted.Reset();
                    return;
                }

                WaitHandle[] waitHandles = new WaitHandle[] { m_hStop };
                this.ConnectionFail = false;

                //define this to send machine status (info) on next iteration again in case of reconnect
                bool wasMachineInfoRequested = true;

                // Fixed values are written once before polling begins, under a lock on
                // m_lstLockedData.
                foreach (CLockedVariableData lockedData in m_lstLockedData)
                {

                    if (lockedData.VariableName.Equals("cycling"))
                    {
                        lock (m_lstLockedData)
                        {
                            lockedData.CurrentValue = CYCLING.ToString();
                        }
                    }
                    else if (lockedData.VariableName.Equals("idle"))
                    {
                        lock (m_lstLockedData)
                        {
                            lockedData.CurrentValue = IDLE.ToString();
                        }
                    }
                }

                // WaitAny returns the timeout code after m_nTaskPace milliseconds, which keeps the
                // loop going; only m_hStop at index 0 returns 0 and ends it.
                do
                {

                    // The connected_time variable, if present, is refreshed on every iteration
                    // before the requests go out.
                    var connectionDuration = m_lstLockedData.Where(x => x.VariableName.Equals(DornierVariable.connected_time.ToString())).FirstOrDefault();
                    if (connectionDuration != null)
                    {
                        lock (m_lstLockedData)
                        {
                            connectionDuration.CurrentValue = this.GetConnectedTimeDuration();
                        }
                    }

                    sendRequests(wasMachineInfoRequested);
                    // Cleared so that only the first iteration forces the machine information
                    // request.
                    wasMachineInfoRequested = false;

                    m_hThreadStarted.Set();

                }
                while (WaitHandle.WaitAny(waitHandles, m_nTaskPace, false) != 0);
            }
            catch (Exception ex)
            {
                // Any exception marks the provider Faulted and ends Run; ThreadAbortException is
                // not logged.
                this.OnStateChange(new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));
                if (ex is ThreadAbortException == false)
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }
                return;

            }
            finally
            {
                // Runs on every exit path, so the started handle never stays signalled after Run
                // ends.
                m_hThreadStarted.Reset();
            }
        }

        

        

        public override void Close()
        {

        }

        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                // Exceptions during stop, event release and close are swallowed so the disposed
                // flag and base disposal still run.
                try
                {
                    base.Stop();
                    releaseEvents();
                    Close();
                }
                catch { }
            }

            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {

            // Keys match case-insensitively; unknown keys are ignored and a repeated key
            // overwrites the earlier value.
            foreach (CStringDictionaryWDC keyvalue in p_lstSettingsDict)
            {
                if (keyvalue.Key.ToLower().Equals("host"))
                {
                    m_sHost = keyvalue.Value;
                }
                else if (keyvalue.Key.ToLower().Equals("machinenumber"))
                {
                    int machineNumber = int.MinValue;
                    // A non-numeric machinenumber leaves the previous machine number unchanged.
                    if (int.TryParse(keyvalue.Value, out machineNumber))
                    {
                        m_machineNumber = machineNumber;
                    }
                }
                
            }
        }

        #endregion

        #region IPLCCommunicationProvider Members

        public override void Open()
        {

        }     

        /// <summary>
        /// Always returns an empty string; the variable and timeout are not used.
        /// </summary>
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            return string.Empty;
        }

        public override void Send(string p_sStringToSend)
        {
        }

        #endregion



    }
}
