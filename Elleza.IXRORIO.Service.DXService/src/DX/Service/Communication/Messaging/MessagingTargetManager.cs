/*
 * Turns a named messaging template into a queued outbound message for one piece of equipment.
 * ProcessMessagingTemplatesData checks the equipment license and resolves and caches the equipment
 * name. It then substitutes values from the supplied DataItem list into the template's subject and
 * body and passes the result to InsertSendMessageRequest. That method maps this manager's provider
 * to an Email or Microsoft Teams target and queues the message through UploadQueueHelper. Open and
 * Close only change ConnectionState; no connection is made and no settings are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.DX.Service.License;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DX.Service.Communication.Messaging
{
    /// <summary>
    /// Manages Messaging target, this is used to support Messaging templates called MT
    /// </summary>
    public class MessagingTargetManager : ACommObjectManager
    {
        /// <summary>
        /// Fixed by the constructor (EmailTarget unless another provider is passed) and used to
        /// choose the queued message's target.
        /// </summary>
        private VPLCCommunicationProvider m_oCommunicationProvider;
        private bool m_bDisposed;

        /// <summary>
        /// Currently supported messaging target variable name
        /// </summary>
        public enum MessagingTargetVariable
        {
            /// <summary>
            /// NONE is the only member, in line with GetVariables returning no variables for this
            /// manager.
            /// </summary>
            NONE
        }

        public override Type EnumType
        {
            get
            {
                return typeof(MessagingTargetVariable);
            }
        }

        /// <summary>
        /// Communication provider type
        /// </summary>
        public override VPLCCommunicationProvider CommunicationProvider
        {
            get
            {
                return m_oCommunicationProvider;
            }
        }

        /// <summary>
        /// Filled from the database on the first processing call while it is empty, then reused for
        /// later calls.
        /// </summary>
        public string EquipmentName { get; set; }

        /// <summary>
        /// Kept as text for the license lookup and parsed with int.Parse for the equipment lookup,
        /// so a non-numeric id throws FormatException there.
        /// </summary>
        private readonly string m_equipmentID = "";

        /// <summary>
        /// Creates a messaging target manager
        /// </summary>
        /// <param name="p_sCommandName">Associated command's name</param>
        /// <param name="p_sCommandGuid">Associated command's GUID</param>
        public MessagingTargetManager(string p_sCommandName, string p_sCommandGuid, string equipmentID, VPLCCommunicationProvider p_oCommunicationProvider = VPLCCommunicationProvider.EmailTarget)
            : base(p_sCommandName, p_sCommandGuid)
        {
            KeepOpen = true;
            m_equipmentID = equipmentID;
            Role = VPLCCommunicationProviderRole.Target;
            m_oCommunicationProvider = p_oCommunicationProvider;
        }

        /// <summary>
        /// Loads connection settings from settings dictionary list
        /// </summary>
        /// <param name="p_lstSettingsDict">Settings dictionary list</param>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            // No settings apply; every entry in the list is ignored.
            return;
        }

        /// <summary>
        /// Close server, in this function nothing to close
        /// </summary>
        public override void Close()
        {
            ConnectionState = VPLCCommunicationState.Closed;
        }

        /// <summary>
        /// Returns supported variables
        /// </summary>
        /// <returns>List of supported variables</returns>
        public static List<CVPLCVariable> GetVariables()
        {
            List<CVPLCVariable> lstVariables = new List<CVPLCVariable>();

            return lstVariables;
        }

        /// <summary>
        /// Marks the connection as open, nothing to connect.
        /// </summary>
        public override void Open()
        {
            ConnectionState = VPLCCommunicationState.Opened;
        }

        
        /// <summary>
        /// No need to implement in this manager
        /// </summary>
        /// <param name="p_oVariable">Corresponds to the VPLC the variables we need to request</param>
        /// <param name="p_nTimeout">Maximum time (in ms) the function should wait, nothing in this function</param>
        /// <returns>Empty string always</returns>
        public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
        {
            return "";
        }

        public void ProcessMessagingTemplatesData(string p_messageName, string p_aliasName, List<DataItem> variablesList)
        {
            // If the equipment is not licensed, processing stops here with nothing queued;
            // ValidateLicense logs the reason.
            bool valid = ValidateLicense(p_messageName);

            if (!valid) return;

            // A new EquipmentDB is created on each call and used for both the equipment and
            // template lookups.
            var equipmentDB = new EquipmentDB();
            if (string.IsNullOrEmpty(EquipmentName))
                EquipmentName = equipmentDB.GetEquipmentByID(int.Parse(m_equipmentID)).equipmentName;

            // Any caller-supplied Equipment item is replaced by this equipment's name, so the
            // Equipment variable always resolves to it. This changes the caller's list.
            variablesList.RemoveAll(t => t.Key == DataListenerVariable.Equipment.ToString());
            variablesList.Add(new DataItem(DataListenerVariable.Equipment.ToString(), EquipmentName));

            // An unknown template name yields null and the call ends without queuing or logging.
            MessagingTemplate template = equipmentDB.GetMessagingTemplateByName(p_messageName);

            if (template != null)
            {
                string messageBody = template.messageBody;
                string messageSubject = template.messageSubject;

                // Subject and body are substituted independently with the same data. The edited
                // texts and the alias are written back onto the loaded template before queuing.
                replaceVariableWithValues(ref messageBody, variablesList);
                replaceVariableWithValues(ref messageSubject, variablesList);

                template.messageBody = messageBody;
                template.messageSubject = messageSubject;
                template.messagingTemplateAliasName = p_aliasName;

                InsertSendMessageRequest(template);
            }
        }

        /// <summary>
        /// Method to validate license for message template targets
        /// </summary>
        /// <param name="templateName"></param>
        /// <returns></returns>
        private bool ValidateLicense(string templateName)
        {
            var equipmentLicense = SLicenseBroker.GetEquipmentLicense(m_equipmentID);
            var allowAccess = false;

            // Only SilverADSAdapter, SilverNoADSAdapter and Gold licenses allow processing; every
            // other license value is refused and logged.
            if (equipmentLicense == LicenseType.SilverADSAdapter || equipmentLicense == LicenseType.SilverNoADSAdapter ||
                equipmentLicense == LicenseType.Gold)
            {
                allowAccess = true;
            }
            else
            {
                allowAccess = false;
            }

            if (!allowAccess)
            {
                DXLogger.Equipment(
                 $"Message [{templateName}] cannot be processed because it is licensed for [Silver] while the equipment is licensed for [{equipmentLicense}], To process the messages please upgrade the equipment license to [Silver].",
                 m_sParentName, LogHelper.EquipmentAppenderType.Message, m_sParentGuid);
            }

            return allowAccess;
        }

        public void InsertSendMessageRequest(MessagingTemplate request)
        {
            try
            {
                // A template with an empty or null body is never queued. Any exception while
                // building or queuing the request is logged and not rethrown, so the caller cannot
                // tell whether it succeeded.
                if (!string.IsNullOrEmpty(request.messageBody))
                {
                    // Target comes from the provider passed at construction; a provider other than
                    // EmailTarget or TeamsChannelTarget yields None.
                    var template = new Elleza.IXRORIO.Core.DataContracts.Tenants.MessagingTemplate()
                    {
                        MessagingTemplateId = request.messagingTemplateId,
                        MessageSubject = request.messageSubject,
                        MessagingTemplateName = request.messagingTemplateName,
                        MessageBody = request.messageBody,
                        MessagingTemplateAliasName = request.messagingTemplateAliasName,
                        Target = communicationProviderToMessagingTemplateTarget(CommunicationProvider)
                    };

                    UploadQueueHelper.InsertRequest(template);
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(
                 $"Message request could not be queued: {ex}",
                 m_sParentName, LogHelper.EquipmentAppenderType.Message, m_sParentGuid);
            }
        }

        /// <summary>
        /// This function is for determine
        /// the messaging template target to use
        /// </summary>
        /// <param name="p_commProvider"></param>
        /// <returns></returns>
        private MessagingTemplateTarget communicationProviderToMessagingTemplateTarget(VPLCCommunicationProvider p_commProvider)
        {
            // EmailTarget maps to Email and TeamsChannelTarget to MicrosoftTeams. Any other
            // provider gives None.
            MessagingTemplateTarget result = MessagingTemplateTarget.None;

            switch (p_commProvider)
            {
                case VPLCCommunicationProvider.EmailTarget:
                    result = MessagingTemplateTarget.Email;
                    break;
                case VPLCCommunicationProvider.TeamsChannelTarget:
                    result = MessagingTemplateTarget.MicrosoftTeams;
                    break;
            }

            return result;
        }

        private void replaceVariableWithValues(ref string messageBody, List<DataItem> variablesData)
        {
            // Null or empty text is left unchanged.
            if (string.IsNullOrEmpty(messageBody))
                return;

            DataItem variableFound = null;
            bool parameterIsEqual = true;

            MatchCollection mc = SRegExUtil.VariableWithAndWithoutParameterINCurlyBracketRegEx.Matches(messageBody);

            // Matches are replaced from last to first because each Remove and Insert shifts every
            // later index. For example, a match at index 10 of length 5 replaced by a 7-character
            // value moves the following text by 2, while earlier matches keep their recorded
            // indexes.
            for (int n = mc.Count - 1; n >= 0; n--)
            {
                // The matched text is parsed into a variable name and parameter list for
                // comparison against the data items.
                CVPLCVariable variable = new CVPLCVariable(mc[n].Value);
                variableFound = null;

                // Among items with the same key, the first one whose parameter count and every
                // parameter, position by position, are equal is used. An item with a different
                // count is skipped, and two entries with no parameters match.
                foreach (var data in variablesData.Where(x => x.Key == variable.VariableName).ToList())
                {
                    parameterIsEqual = true;

                    if (data.Parameters.Count == variable.Parameters.Count)
                    {
                        for (int i = 0; i < data.Parameters.Count; i++)
                        {
                            if (!data.Parameters[i].Equals(variable.Parameters[i]))
                            {
                                parameterIsEqual = false;
                                break;
                            }
                        }

                        if (parameterIsEqual)
                        {
                            variableFound = data;
                            break;
                        }
                    }
                }

                var variableResult = removeStringWrapper(variableFound);

                // A found item with a non-empty value replaces the reference. No match, a null
                // item or an empty value each leave "[]" in its place.
                if (variableResult != null && !string.IsNullOrEmpty(variableResult.Value))
                {
                    messageBody = messageBody.Remove(mc[n].Index, mc[n].Length);
                    messageBody = messageBody.Insert(mc[n].Index, variableResult.Value);
                }
                else
                {
                    messageBody = messageBody.Remove(mc[n].Index, mc[n].Length);
                    messageBody = messageBody.Insert(mc[n].Index, "[]");
                }
            }
        }

        private DataItem removeStringWrapper(DataItem variableFound)
        {
            var result = variableFound;

            if (result == null)
                return null;

            // For these six keys, compared ignoring case, every "|'" and "'|" is removed from the
            // value, so "|'ABC'|" becomes "ABC". The DataItem is edited in place, so the caller's
            // list sees the change.
            if (result.Key.ToLowerInvariant().Equals(DataListenerVariable.BarcodeString.ToString().ToLowerInvariant()) ||
                result.Key.ToLowerInvariant().Equals(DataListenerVariable.FromBarcodeUntilCharacterInString.ToString().ToLowerInvariant()) ||
                result.Key.ToLowerInvariant().Equals(DataListenerVariable.RFIDString.ToString().ToLowerInvariant()) ||
                result.Key.ToLowerInvariant().Equals(PCSDBVariable.GenericSPOutputString.ToString().ToLowerInvariant()) ||
                result.Key.ToLowerInvariant().Equals(PCSDBVariable.GenericSPOutputDateTime.ToString().ToLowerInvariant()) ||
                result.Key.ToLowerInvariant().Equals(PCSDBVariable.GenericSPOutputNumericValue.ToString().ToLowerInvariant()))
            {
                result.Value = result.Value.Replace("|'", string.Empty).Replace("'|", string.Empty);
            }

            return result;
        }
        #region Provider interface implementation

        /// <summary>
        /// No need to implement in this manager
        /// </summary>
        /// <param name="p_sSendString">String to send</param>
        public override void Send(string p_sSendString)
        {
        }

        #endregion Provider interface implementation

        #region Dispose

        /// <summary>
        /// Exceptions from Stop, releaseEvents or Close are swallowed without logging. m_bDisposed
        /// is set regardless before the base class disposes.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                try
                {
                    Stop();
                    releaseEvents();
                    Close();
                }
                catch
                {
                }
            }

            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        #endregion Dispose
    }
}
