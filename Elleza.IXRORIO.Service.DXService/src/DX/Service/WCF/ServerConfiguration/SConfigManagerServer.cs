using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;

namespace Elleza.DX.Service.WCF.ServerConfiguration
{
    /// <summary>
    /// Holds the command layout of this DX service: one command per equipment, built from the
    /// equipment's command configuration on the REST server (communications, their settings and
    /// expressions).
    /// </summary>
    public static class SConfigManagerServer
    {
        private static readonly object g_oSyncLock = new object();
        private static CVPLCGroupWDC g_oLayout;

        /// <summary>
        /// Set by the service's REST ping.
        /// </summary>
        public static bool HasRESTAccess { get; set; }

        /// <summary>
        /// The layout read last; read again when p_bRefresh or when none was read yet. Without REST
        /// access the layout is empty.
        /// </summary>
        public static CVPLCGroupWDC GetCommandLayout(bool p_bRefresh)
        {
            lock (g_oSyncLock)
            {
                if (g_oLayout == null || p_bRefresh)
                    g_oLayout = readCommandLayout();

                return g_oLayout;
            }
        }

        /// <summary>
        /// Reads the layout again and hands it to the running commands; with p_bAutoStart the
        /// automatic commands are started.
        /// </summary>
        public static void SyncCommandLayout(bool p_bAutoStart)
        {
            var oLayout = GetCommandLayout(true);
            SCommunicationManager.UpdateComposite(oLayout);
            SCommandPool.RefreshCommands(oLayout);
            if (p_bAutoStart)
                SCommunicationManager.AutoStartAll();
        }

        /// <summary>
        /// Replaces the expression of the same name in every command of the layout and hands the
        /// layout to the running commands.
        /// </summary>
        public static void UpdateExpressionLayout(CExpressionWDC p_oExpressionWDC)
        {
            var oLayout = GetCommandLayout(false);
            foreach (CVPLCCommandWDC oCommand in oLayout.CommandList)
            {
                int nIndex = oCommand.ExpressionList.FindIndex(x => x.ExpressionName == p_oExpressionWDC.ExpressionName);
                if (nIndex >= 0)
                    oCommand.ExpressionList[nIndex] = CExpressionWDC.Copy(p_oExpressionWDC);
            }
            SCommandPool.RefreshCommands(oLayout);
        }

        private static CVPLCGroupWDC readCommandLayout()
        {
            var oLayout = new CVPLCGroupWDC { Name = "DataXchange", GUID = Guid.Empty.ToString(), EquipmentID = string.Empty, Startup = VPLCStartupType.Automatic };
            if (!HasRESTAccess)
                return oLayout;

            // The equipment this DX service runs, as SQLiteSync keeps them.
            int nServiceId = new SettingDB().GetSettingValue("DXServiceID", 0);
            var lstEquipmentIds = (RestClient.Current.GetAllEquipments() ?? new List<IXRORIO.Core.DataContracts.Tenants.Equipment>())
                .Where(x => x.DxServiceId == nServiceId).Select(x => x.EquipmentId).ToList();
            if (lstEquipmentIds.Count == 0)
                return oLayout;

            var lstConfigurations = RestClient.Current.GetEquipmentCommandConfigurations(lstEquipmentIds);
            if (lstConfigurations == null)
                return oLayout;

            foreach (EquipmentCommandConfiguration oConfiguration in lstConfigurations)
            {
                try
                {
                    oLayout.CommandList.Add(toCommand(oConfiguration));
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex, "Command layout of equipment " + oConfiguration.EquipmentName);
                }
            }
            return oLayout;
        }

        private static CVPLCCommandWDC toCommand(EquipmentCommandConfiguration p_oConfiguration)
        {
            VPLCStartupType enumStartup;
            Enum.TryParse(p_oConfiguration.StartUp, true, out enumStartup);

            var oCommand = new CVPLCCommandWDC
            {
                Name = p_oConfiguration.EquipmentName,
                // One command per equipment, so its GUID follows from the equipment id and stays
                // the same from one layout to the next.
                GUID = new Guid(p_oConfiguration.EquipmentId, 0, 0, new byte[8]).ToString(),
                EquipmentID = p_oConfiguration.EquipmentId.ToString(),
                Startup = enumStartup
            };

            foreach (var oCommunication in p_oConfiguration.EquipmentCommunications ?? Enumerable.Empty<IXRORIO.Core.DataContracts.Tenants.EquipmentCommunication>())
            {
                VPLCCommunicationProvider enumProvider;
                VPLCCommunicationProviderRole enumRole;
                Enum.TryParse(oCommunication.CommunicationType, true, out enumProvider);
                Enum.TryParse(oCommunication.CommunicationRole, true, out enumRole);

                var oCommObject = new CCommObjectWDC
                {
                    Provider = enumProvider,
                    ProviderRole = enumRole,
                    PollRate = oCommunication.PollRateInt,
                    EquipmentCommunicationId = oCommunication.EquipmentCommunicationId
                };
                foreach (var oSetting in (p_oConfiguration.EquipmentCommunicationSettings ?? Enumerable.Empty<IXRORIO.Core.DataContracts.Tenants.EquipmentCommunicationSetting>())
                    .Where(x => x.EquipmentCommunicationId == oCommunication.EquipmentCommunicationId))
                {
                    // As OPCUASettingsHelper.SaveOPCUASettings stores them: General holds a CCommObjectWDC (its connection
                    // settings and maps), ConnectionSettings a list of settings. Other rows (the *Properties the managers
                    // read themselves from SQLite) stay one entry each.
                    if (oSetting.SettingName == EquipmentCommunicationSettingNames.General.ToString())
                    {
                        var oGeneral = oSetting.SettingValue.FromXml<CCommObjectWDC>();
                        oCommObject.ConnectionDictList.AddRange(oGeneral.ConnectionSettings);
                        oCommObject.MapHashSet.UnionWith(oGeneral.Maps);
                    }
                    else if (oSetting.SettingName == EquipmentCommunicationSettingNames.ConnectionSettings.ToString())
                        oCommObject.ConnectionDictList.AddRange(oSetting.SettingValue.FromXml<List<CStringDictionaryWDC>>());
                    else
                        oCommObject.ConnectionDictList.Add(new CStringDictionaryWDC(oSetting.SettingName, oSetting.SettingValue));
                }
                oCommand.CommObjectList.Add(oCommObject);
            }

            foreach (var oExpression in p_oConfiguration.Expressions ?? Enumerable.Empty<IXRORIO.Core.DataContracts.Tenants.Expression>())
            {
                oCommand.ExpressionList.Add(new CExpressionWDC(false)
                {
                    ExpressionId = oExpression.ExpressionId,
                    ExpressionName = oExpression.ExpressionName?.Trim(),
                    Formula = oExpression.Formula?.Trim(),
                    TrueReturn = oExpression.ExpressionTrueResult?.Trim(),
                    TrueTarget = oExpression.ExpressionTrueTarget?.Trim(),
                    Summary = oExpression.ExpressionDescription?.Trim(),
                    GroupId = oExpression.ExpressionGroupId,
                    GroupName = oExpression.ExpressionGroupName?.Trim(),
                    ParentGroupName = "",
                    DataListenerName = oExpression.DataListenerName?.Trim(),
                    MessagingTemplateName = oExpression.MessagingTemplateName?.Trim(),
                    MessagingTemplateAliasName = oExpression.MessagingTemplateAliasName?.Trim()
                });
            }
            return oCommand;
        }
    }
}
