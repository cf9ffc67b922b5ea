// Part of the REST stand-in (see Program.cs): the operations the DX service calls, over a store of JSON objects
// keyed by data contract name (the data file's top-level keys), grown by what the calls send. It issues no licence:
// every License* member it serves is left empty and licence operations are refused.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Newtonsoft.Json.Linq;

namespace RestServer
{
    public static class Handler
    {
        // The operations the DX service calls for the jobs it runs from its start, its hosted services and its command layout; every other one answers 501.
        static readonly HashSet<string> g_called = new HashSet<string>((
            "Login ValidateAccount FindAccountId InsertAppUsage GetGlobalSecuritySettings GetSecuritySettingsForAccountNumber " +
            "FindDxService CreateDxService UpdateDxService UpdateHeartBeat UpdateConnectivityHeartBeat UpdateDevicesHeartBeat " +
            "CheckRestartDxServices UpdateRestartDxServices UpdateRestartDxServicesToValue DownloadLatestVersion DownloadUpdateServiceLatestVersion " +
            "BatchCreateAny FileUpload CheckRequestLogs UpdateRequestLogs UpdateEquipmentRequestLogs ClearMTCRequest ClearDxServiceLogFlags PingForConnection " +
            "GetTableSyncByServiceId DeleteTableSync GetPartsForSync UpdatePartNumberSyncTable GetIdealTimesForSync UpdateIdealTimeSyncTable " +
            "GetAllDxActiveAlarms GetAllCommunication GetAllEquipmentCommunication GetAllEquipmentCommunicationSettings GetEquipCommSettingsForScriptMigration " +
            "UpdateEquipmentCommunicationSetting GetAllConstants GetAllCustomCommands GetAllCustomCommandAssignments GetAllCurrentCustomCommandNotes " +
            "GetAllCustomVariablesForSync GetAllCustomVariableCurrentForSync GetDxDeviceEquipmentData GetFilesByType UpdateFile HasSvcMigratedScripts " +
            "UpdateScriptMigration GetDxAllEquipmentProcesses GetAllDxEquipmentSetting GetAllDxNoteHistory GetAllDxServiceLogSettings " +
            "GetAllEquipmentStatusGroupAssignments GetAllEquipments GetAllEquipmentsGroups GetAllEquipmentsStatusAndStatusGroups GetAllEquipmentsStatusGroups " +
            "GetAllEquipmentsStatusTypes GetAllEquipmentsStatuses GetAllODIEquipmentCardPositions GetCurrentConnectivityEvents GetCurrentEquipmentStatusEvents " +
            "GetMostRecentConnectivityEvents GetPPHDowntimeSum GetAllItemFormats GetAllItemIdentifiers GetAllMessagingTemplatesSync GetAllMetrics " +
            "GetAllEquipmentWithCardLayouts GetAllPartCountGroupAssignments GetAllPartCountGroups GetAllPartCountGroupsPerPartCounts GetAllPartCountTypes " +
            "GetAllPartCounts GetCurrentEquipmentPartCountEvents GetCurrentEquipmentPartsIncludeWO GetAllPlants GetAvailableScheduledDowntimesForSync " +
            "GetAllCertificates CreateCertificate GetAllSettings GetAllEquipmentByShiftGroups GetAllShiftBreaksWithShiftHours GetAllShiftGroups GetAllShiftHours GetAllShifts " +
            "GetAllTMACCurrentStatuses GetAllTMACFields GetAllDXUserUserGroups GetAllDXUsers GetDataEntryAppSectionsForAllUsers GetUser_Equipment " +
            "GetWorkOrdersForSync GetWorkOrdersProjectedFinishForSync GetEquipmentConfigurationStream GetUser GetDataEntryUnknownDowntime InsertAuthenticationLog GetAllExpressions").Split(' '));
        // The lists sent as compressed streams, and the data contract they hold.
        static readonly Dictionary<string, Type> g_syncTypes = new Dictionary<string, Type>
        {
            { "GetPartsForSync", typeof(PartNumber) }, { "UpdatePartNumberSyncTable", typeof(PartNumber) },
            { "GetIdealTimesForSync", typeof(IdealTime) }, { "UpdateIdealTimeSyncTable", typeof(IdealTime) }
        };
        static readonly object g_lock = new object();
        static JObject g_data = new JObject();
        static string g_sDirectory = ".";

        public static void Load(string p_sDataFile)
        {
            g_sDirectory = Path.GetDirectoryName(Path.GetFullPath(p_sDataFile));
            g_data = JObject.Parse(File.ReadAllText(p_sDataFile));
        }

        public static object Invoke(Type p_contract, MethodInfo p_method, object[] p_args)
        {
            Console.WriteLine(p_contract.Name + "." + p_method.Name);
            if (p_contract == typeof(IPing))
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/plain";
                return new MemoryStream(Encoding.ASCII.GetBytes("true"));
            }
            try
            {
                if (p_method.Name.IndexOf("Licen", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    throw new Refusal(HttpStatusCode.Forbidden, "This server issues no licence.");
                }
                if (!g_called.Contains(p_method.Name))
                {
                    throw new Refusal(HttpStatusCode.NotImplemented, "Not implemented by the stand-in.");
                }
                lock (g_lock)
                {
                    return invoke(p_method.Name, p_method.ReturnType, p_method.GetParameters(), p_args);
                }
            }
            catch (Refusal refusal) when (WebOperationContext.Current != null)
            {
                // Mono has no WebFaultException: the status goes out with an empty answer.
                WebOperationContext.Current.OutgoingResponse.StatusCode = refusal.Status;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = refusal.Message;
                return p_method.ReturnType == typeof(Stream) ? Stream.Null : p_method.ReturnType.IsValueType && p_method.ReturnType != typeof(void) ? Activator.CreateInstance(p_method.ReturnType) : null;
            }
        }

        class Refusal : Exception
        {
            public readonly HttpStatusCode Status;

            public Refusal(HttpStatusCode p_status, string p_sMessage) : base(p_sMessage)
            {
                Status = p_status;
            }
        }

        static object invoke(string p_sName, Type p_returnType, ParameterInfo[] p_parameters, object[] p_args)
        {
            var sId = p_args.FirstOrDefault()?.ToString();
            switch (p_sName)
            {
                case "PingForConnection":
                    return true;
                case "Login":
                case "ValidateAccount":
                    var request = (LoginRequest)p_args[0];
                    // Passwords may come encrypted (SecurityHelper), as MobileLogin and DCI authentication send them.
                    request.AccountPassword = Elleza.IXRORIO.Security.SecurityHelper.TryDecrypt(request.AccountPassword);
                    request.AppPassword = Elleza.IXRORIO.Security.SecurityHelper.TryDecrypt(request.AppPassword);
                    // ValidateAccount is sent the account number and password only.
                    var account = items(nameof(LoginResponse)).FirstOrDefault(o => o["AccountNumber"] != null && new[] { "AccountNumber", "AccountPassword", "AppUserName", "AppPassword" }
                        .Take(p_sName == "Login" ? 4 : 2).All(k => o[k] == null || (string)o[k] == (string)typeof(LoginRequest).GetProperty(k).GetValue(request)));
                    if (account == null)
                    {
                        throw new Refusal(HttpStatusCode.Unauthorized, "Unknown account or password.");
                    }
                    return convert(account, typeof(LoginResponse));
                case "FindAccountId":
                    return (int?)items(nameof(LoginResponse)).FirstOrDefault(o => same(o["AccountNumber"], sId))?["AccountID"] ?? 0;
                case "FindDxService":
                    var query = (FindDxService)p_args[0];
                    return find(typeof(DxService), o => string.IsNullOrEmpty(query.DxServiceIdentifier) ? same(o["DxServiceHostName"], query.DxServiceHostName) : same(o["DxServiceIdentifier"], query.DxServiceIdentifier));
                case "UpdateHeartBeat":
                    for (int i = 1; i < p_args.Length; i++)
                    {
                        dxService(sId)[typeof(DxService).GetProperty(p_parameters[i].Name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance).Name] = (string)p_args[i];
                    }
                    dxService(sId)["HeartBeat"] = DateTimeOffset.Now;
                    return true;
                case "CheckRequestLogs":
                    return (int?)dxService(sId)["requestLogs"] == 1;
                case "UpdateRequestLogs":
                case "ClearDxServiceLogFlags":
                    dxService(sId)["requestLogs"] = 0;
                    return true;
                case "CheckRestartDxServices":
                    return (int?)dxService(sId)["restartDxServices"] == 1;
                case "UpdateRestartDxServices":
                    dxService(sId)["restartDxServices"] = 0;
                    return true;
                case "UpdateRestartDxServicesToValue":
                    dxService(sId)["restartDxServices"] = byte.Parse((string)p_args[1]);
                    return true;
                case "UpdateEquipmentRequestLogs":
                case "ClearMTCRequest":
                    var equipmentIds = ((IEnumerable)p_args[0]).Cast<object>().Select(t => t.ToString()).ToList();
                    foreach (var setting in items(nameof(DxServiceLogSetting)).Where(o => equipmentIds.Contains(o["EquipmentId"]?.ToString())))
                    {
                        setting[p_sName == "ClearMTCRequest" ? "RequestMTCFiles" : "RequestLogs"] = 0;
                    }
                    return p_returnType == typeof(bool) ? (object)true : null;
                case "HasSvcMigratedScripts":
                    return items("UpdateScriptMigration").Any(o => same(o["p_serviceID"], sId) && same(o["p_state"], "complete"));
                case "BatchCreateAny":
                    var guids = new List<string>();
                    foreach (var oEvent in (IEnumerable)p_args[0])
                    {
                        store(oEvent.GetType().Name).Add(JObject.FromObject(oEvent));
                        guids.Add(oEvent.GetType().GetProperty("ClientGUID").GetValue(oEvent).ToString());
                    }
                    return guids;
                case "FileUpload":
                    var sFolder = Path.Combine(g_sDirectory, "uploads", Path.GetFileName((string)p_args[1]));
                    var sFile = Path.Combine(sFolder, Path.GetFileName(sId));
                    Directory.CreateDirectory(sFolder);
                    using (var file = File.Create(sFile))
                    {
                        ((Stream)p_args[2]).CopyTo(file);
                    }
                    store("FileUpload").Add(new JObject { ["FileName"] = sId, ["FileType"] = (string)p_args[1], ["Path"] = sFile, ["Time"] = DateTimeOffset.Now });
                    return sId;
                case "DownloadLatestVersion":
                case "DownloadUpdateServiceLatestVersion":
                    var sVersionFile = (string)g_data["Files"]?[p_sName];
                    if (sVersionFile == null)
                    {
                        throw new Refusal(HttpStatusCode.NotFound, "The data file names no file for " + p_sName);
                    }
                    return File.OpenRead(Path.Combine(g_sDirectory, sVersionFile));
                case "GetPartsForSync":
                case "GetIdealTimesForSync":
                    // Unless forced, only what this DX service has not yet reported back as synced.
                    var synced = store(g_syncTypes[p_sName].Name + "Synced/" + sId).Select(t => t.ToString()).ToList();
                    var idName = idProperty(g_syncTypes[p_sName]);
                    return typedList(g_syncTypes[p_sName], items(g_syncTypes[p_sName].Name).Where(o => same(p_args[1], "True") || !synced.Contains(o.GetValue(idName, StringComparison.OrdinalIgnoreCase)?.ToString())))
                        .ToCompressedStream();
                case "GetEquipmentConfigurationStream":
                    // The command configurations (EquipmentCommandConfiguration) of the equipment ids sent.
                    var configurationIds = ((IEnumerable)p_args[0]).Cast<object>().Select(t => t.ToString()).ToList();
                    return typedList(typeof(Elleza.IXRORIO.Core.DataContracts.Generic.EquipmentCommandConfiguration), items("EquipmentCommandConfiguration")
                        .Where(o => configurationIds.Contains(o["EquipmentId"]?.ToString()))).ToCompressedStream();
                case "UpdatePartNumberSyncTable":
                case "UpdateIdealTimeSyncTable":
                    foreach (var sSynced in ((Stream)p_args[1]).ToDecompressedStream<List<string>>())
                    {
                        store(g_syncTypes[p_sName].Name + "Synced/" + sId).Add(sSynced);
                    }
                    return true;
            }
            if (p_sName.StartsWith("Get") && p_returnType != typeof(Stream))
            {
                var isList = p_returnType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(p_returnType);
                var type = isList ? p_returnType.GetGenericArguments()[0] : p_returnType;
                Func<JObject, bool> matches = o => p_parameters.Select((p, i) => new { p, a = p_args[i] }).All(x => x.a == null || !isSimple(x.a.GetType()) ||
                    o.Properties().FirstOrDefault(q => q.Name.EndsWith(x.p.Name.Replace("p_", ""), StringComparison.OrdinalIgnoreCase)) is var q && (q == null || same(q.Value, x.a)));
                return isList ? typedList(type, items(type.Name).Where(matches)) : find(type, matches);
            }
            // Create, insert, update and delete: the objects sent are kept by their id; calls with plain values only are recorded.
            var sent = p_args.Where(a => a != null && !isSimple(a.GetType())).SelectMany(a => a is IEnumerable e ? e.Cast<object>() : new[] { a }).ToList();
            foreach (var oItem in sent)
            {
                var list = store(oItem.GetType().Name);
                var sKey = idProperty(oItem.GetType());
                var id = sKey == null ? null : oItem.GetType().GetProperty(sKey).GetValue(oItem);
                list.OfType<JObject>().FirstOrDefault(o => sKey != null && same(o[sKey], id))?.Remove();
                if (p_sName.StartsWith("Delete"))
                {
                    continue;
                }
                if (id is int && (int)id == 0)
                {
                    oItem.GetType().GetProperty(sKey).SetValue(oItem, list.Select(o => (int?)o[sKey] ?? 0).DefaultIfEmpty(0).Max() + 1);
                }
                list.Add(JObject.FromObject(oItem));
            }
            if (sent.Count == 0)
            {
                var call = new JObject { ["Time"] = DateTimeOffset.Now };
                for (int i = 0; i < p_args.Length; i++)
                {
                    call[p_parameters[i].Name] = p_args[i] == null ? null : JToken.FromObject(p_args[i]);
                }
                store(p_sName).Add(call);
            }
            if (p_returnType == typeof(void))
            {
                return null;
            }
            if (sent.Count == 1 && p_returnType.IsInstanceOfType(sent[0]))
            {
                return sent[0];
            }
            if (p_returnType == typeof(bool))
            {
                return true;
            }
            if (p_returnType == typeof(int) && sent.Count == 1 && idProperty(sent[0].GetType()) is string sIdName)
            {
                return sent[0].GetType().GetProperty(sIdName).GetValue(sent[0]);
            }
            throw new Refusal(HttpStatusCode.NotImplemented, "Not implemented by the stand-in.");
        }

        static JArray store(string p_sKey)
        {
            if (!(g_data[p_sKey] is JArray array))
            {
                g_data[p_sKey] = array = new JArray();
            }
            return array;
        }

        static IEnumerable<JObject> items(string p_sKey)
        {
            return store(p_sKey).OfType<JObject>();
        }

        static JObject dxService(string p_sId)
        {
            return items(nameof(DxService)).FirstOrDefault(o => same(o["DxServiceId"], p_sId)) ?? throw new Refusal(HttpStatusCode.NotFound, "No DX service " + p_sId);
        }

        static object find(Type p_type, Func<JObject, bool> p_match)
        {
            var found = items(p_type.Name).FirstOrDefault(p_match);
            return found == null ? null : convert(found, p_type);
        }

        static IList typedList(Type p_type, IEnumerable<JObject> p_objects)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(p_type));
            foreach (var o in p_objects)
            {
                list.Add(convert(o, p_type));
            }
            return list;
        }

        // Typed copy of a stored object, its licence members left empty.
        static object convert(JObject p_object, Type p_type)
        {
            var result = p_object.ToObject(p_type);
            foreach (var property in p_type.GetProperties().Where(p => p.Name.StartsWith("Licen") && p.CanWrite))
            {
                property.SetValue(result, null);
            }
            return result;
        }

        static string idProperty(Type p_type)
        {
            return p_type.GetProperties().Select(p => p.Name).FirstOrDefault(n => n.Equals(p_type.Name + "Id", StringComparison.OrdinalIgnoreCase) || n.Equals("Id", StringComparison.OrdinalIgnoreCase));
        }

        static bool isSimple(Type p_type)
        {
            return p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string) || p_type == typeof(decimal) || p_type == typeof(Guid) || p_type == typeof(DateTime) || p_type == typeof(DateTimeOffset);
        }

        static bool same(object p_a, object p_b)
        {
            return p_a != null && p_b != null && string.Equals(p_a.ToString(), p_b.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
