/*
 * Exposes a per-call WCF service through which clients log in, read equipment, part, user and
 * command reference data, fetch combined live status per equipment, upload script files and find
 * out which equipment a device should show. Each operation either passes straight through to the
 * shared RestClient.Current, or creates a fresh database helper such as EquipmentDB or PartsDB and
 * maps its entity rows to data contracts. That mapping uses the private ToDataContract overloads,
 * picked by the row type. The aggregation methods load several per-equipment slices first and then
 * join them by equipment id, taking the first match of each kind. State lives outside the
 * instance: the DXServiceID and other settings sit in SettingDB, and the device, device-equipment
 * and unknown-downtime lists sit in DataCache. The login, heartbeat and device lookup paths read
 * and update that cache through SyncDeviceEquipmentAssignment.
 */
using log4net;
using Elleza.DCI.Protocol;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Service.DXService.Managers;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Service.OPC;
using EquipmentStatusData = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatusData;
using NoteHistoryData = Elleza.IXRORIO.Service.DXCommon.CurrentData.NoteHistoryData;
using Elleza.IXRORIO.Security;
using TimeHelper = Elleza.IXRORIO.Core.TimeHelper;
using DEEquipmentStatusDetail = Elleza.IXRORIO.Service.DXDB.Entities.DEEquipmentStatusDetail;
using CurrentEquipmentPartCount = Elleza.IXRORIO.Service.DXDB.Entities.CurrentEquipmentPartCount;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;

namespace Elleza.IXRORIO.Service.DXService.WCF
{
    /// <summary>
    /// PerCall gives every request its own instance, which is why the class keeps no fields;
    /// anything that must outlive one call sits in DataCache, SettingDB or RestClient.Current.
    /// IncludeExceptionDetailInFaults means exceptions that escape an operation reach the client
    /// with their details in the fault. A second CommunicationException in the retrying readers is
    /// one such exception.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = true, ConcurrencyMode=ConcurrencyMode.Multiple)]
    public class DxProxyService : IDxProxy
    {
        /// <summary>
        /// Passes the request through unchanged; MobileLogin is the path that encrypts passwords
        /// and stamps the service id before making this same call.
        /// </summary>
        public LoginResponse Login(LoginRequest request)
        {                
            return RESTClient.RestClient.Current.GetLoginResponseFromAccountServiceForWPFApp(request);            
        }

        /// <summary>
        /// No result is returned, so a failure in the RestClient shows up only as an exception
        /// thrown to the caller.
        /// </summary>
        public void InsertAuthenticationLog(AuthenticationLog p_oAuthenticationLog, bool p_bSuccess)
        {
            RESTClient.RestClient.Current.InsertAuthenticationLog(p_oAuthenticationLog, p_bSuccess);            
        }

        /// <summary>
        /// Yields 0 whenever the number cannot be read, so callers cannot tell a missing header
        /// from a user whose id is 0. Example traces: header UserID=42 gives 42. UserID=abc makes
        /// int.Parse throw a FormatException, which is swallowed below, giving 0. A missing header
        /// reads as null, and int.Parse(null) throws ArgumentNullException, also giving 0.
        /// </summary>
        public int GetUserIDFromHeader()
        {
            // WebOperationContext.Current is null when there is no operation context, and
            // IncomingRequest or its Headers may be missing, so each is checked before the header
            // indexer is used.
            if (WebOperationContext.Current == null || WebOperationContext.Current.IncomingRequest == null || WebOperationContext.Current.IncomingRequest.Headers == null)
            {
                return 0;
            }

            int iReturn = 0;

            // Any parse failure is swallowed and iReturn keeps its initial 0.
            try
            {
                iReturn = int.Parse(WebOperationContext.Current.IncomingRequest.Headers["UserID"]);
            }
            catch (Exception ex)
            {
            }
            return iReturn;
        }

        /// <summary>
        /// Encrypts the two passwords, tags the request with this service's DXServiceID and asks
        /// the account service. On success it records the caller's device so later
        /// GetDeviceEquipment calls can find it.
        /// </summary>
        public LoginResponse MobileLogin(LoginRequest request)
        {
            if (request != null)
            {
                // Both passwords are replaced in place with SecurityHelper.Encrypt output before
                // the request leaves this service.
                request.AppPassword = SecurityHelper.Encrypt(request.AppPassword);
                request.AccountPassword = SecurityHelper.Encrypt(request.AccountPassword);
            }
            var oSetting = new Elleza.IXRORIO.Service.DXDB.SettingDB();
            // DXServiceID falls back to 0 when the setting is absent. It is stored as a string
            // because the request field is a string, and is parsed back to int when the device
            // record is built below.
            request.DXServiceId = oSetting.GetSettingValue<int>("DXServiceID", 0).ToString();
            var loginResponse = RESTClient.RestClient.Current.GetLoginResponseFromAccountServiceForWPFApp(request);

            // A null Error marks an accepted login. On failure no device record is created, and
            // the response is returned with only the replace-data setting added.
            if (loginResponse.Error == null) //update user login for device sync
            {
                // The new record is marked autoLogin, which GetDeviceEquipment later treats as
                // having no explicit equipment assignment.
                var device = new Elleza.IXRORIO.Service.DXDB.Entities.Device()
                {
                    assignmentType = Core.DeviceAssignmentTypes.autoLogin.ToString(),
                    userId = loginResponse.UserID,
                    DXServiceId = int.Parse(request.DXServiceId),
                    MACAddress = request.MACAddress,
                    updateTime = DateTime.Now,
                };

                // The second argument is a free-text source label: this path passes Mobile Login,
                // the heartbeat passes ProxyHeartbeat and the device lookup passes Proxy Call.
                SyncDeviceEquipmentAssignment(device, "Mobile Login");
            }

            // Read from settings with a default of 2 and sent to the client as text; it is added
            // whether or not the login succeeded.
            loginResponse.ModifyTimeStampReplaceData = oSetting.GetSettingValue<int>("ODIModifyTimeStampReplaceData", 2).ToString();
            

            return loginResponse;
        }

        /// <summary>
        /// Turns any exception from the RestClient into a logged false. True only means the forward
        /// returned without throwing, not what the remote side did with the request.
        /// </summary>
        public bool ProcessDataEntryRequest(DataEntryRequest request)
        {
            try
            {
                RESTClient.RestClient.Current.ProcessDataEntryRequest(request);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Second operation name for the same lookup; it goes through GetUser, so the password is
        /// blanked here too.
        /// </summary>
        public User GeLegacyUser(string id)
        {
            return GetUser(id);
        }

        public User GetUser(string id)
        {       
            User user = RESTClient.RestClient.Current.GetUser(id);
            if (user != null)
            {
                // The password is cleared on the returned object so it is not serialized back to
                // the client; a null user from the RestClient is returned as null.
                user.UserPassword = null;
            }
            return user;
        }

        /// <summary>
        /// Forwards the whole User instance; the boolean comes straight from the RestClient.
        /// </summary>
        public bool ChangePassword(User instance)
        {
            return RESTClient.RestClient.Current.ChangePassword(instance);
        }

        /// <summary>
        /// Alias that returns the same list as GetCurrentEquipmentStatuses.
        /// </summary>
        public List<EquipmentCurrentStatusData> GetAllEquipmentsGeneralStatuses()
        {
            return GetCurrentEquipmentStatuses();
        }

        /// <summary>
        /// A CommunicationException gets one more attempt with a fresh EquipmentDB. If that second
        /// attempt throws, the exception leaves the method, because sibling catch clauses do not
        /// cover code running inside a catch block. Any other exception goes to
        /// RestClient.ProcessException, and the caller gets an empty list instead of a fault.
        /// </summary>
        public List<EquipmentCurrentStatusData> GetCurrentEquipmentStatuses()
        {
            try
            {
                return new EquipmentDB().ProcessListForDE();
            }
            catch (CommunicationException ex)
            {
                DXLogger.Exception(ex);
                // retry once
                return new EquipmentDB().ProcessListForDE();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<EquipmentCurrentStatusData>();
            }
        }

       
        public List<EquipmentGroup> GetAllEquipmentsGroups()
        {
            // Each row is mapped by the EquipmentGroup overload of ToDataContract, which also sets
            // StatusId to 1 and narrows ordinal to short.
            return new EquipmentDB().GetAllEquipmentGroups()
                .ConvertAll<EquipmentGroup>(row => ToDataContract(row));
        }

        public List<Plant> GetAllPlants()
        {
            GetUserIDFromHeader();

            // Each plant is mapped with StatusId fixed at 1 by its ToDataContract overload.
            return new EquipmentDB().GetAllPlants()
                .ConvertAll<Plant>(row => ToDataContract(row));
        }

        public List<Equipment> GetAllEquipments()
        {
            GetUserIDFromHeader();
       
            // The Equipment overload of ToDataContract reads DXServiceID from SettingDB for every
            // row, so a list of 50 machines means 50 setting lookups.
            return new EquipmentDB().GetAllEquipment()
                .ConvertAll<Equipment>(row => ToDataContract(row));
        }

        public ResourceStringFile GetResourceStrings(string userID)
        {
                        // Resource strings come from the RestClient for the given user id; nothing
                        // is cached here.
                        return RESTClient.RestClient.Current.GetResourceStrings(userID);            
        }

        public List<AppSection> GetAppSectionsByUserID(string id)
        {            
            // The section list comes from the RestClient as is, with no filtering in this method.
            return RESTClient.RestClient.Current.GetAppSectionsByUserID(id);            
        }

        public List<EquipmentStatus> GetAllStatuses()
        {
            // Converted with the EquipmentStatus overload, which keeps the parent status id
            // alongside the other status fields.
            return new EquipmentDB().GetAllStatuses()
                .ConvertAll<EquipmentStatus>(row => ToDataContract(row));
        }

        public List<EquipmentStatusData> GetAllEquipmentStatuses()
        {
            return new EquipmentDB().GetAllEquipmentStatuses()
                .ConvertAll<EquipmentStatusData>(row => ToDataContract(row));
        }

        /// <summary>
        /// A null or empty id array returns an empty list without touching the database; otherwise
        /// only statuses for the listed equipment are read.
        /// </summary>
        public List<EquipmentStatusData> GetAllEquipmentStatusesForEquipments(int[] pEquipmentIds)
        {
            if (pEquipmentIds == null || pEquipmentIds.Length < 1)
            {
                return new List<EquipmentStatusData>();
            }
            return new EquipmentDB().GetAllEquipmentStatuses(pEquipmentIds)
                .ConvertAll<EquipmentStatusData>(row => ToDataContract(row));
        }

        public List<EquipmentStatusType> GetAllStatusTypes()
        {
            // Status types carry a start and end value and a resource key for the name, copied one
            // to one.
            return new EquipmentDB().GetAllEquipmentStatusTypes()
                .ConvertAll<EquipmentStatusType>(row => ToDataContract(row));
        }

        /// <summary>
        /// Each incoming contract is mapped back with ToDXEntity, which copies only id, license
        /// level, group, name, plant, active part number and startup. Host, port and data-entry
        /// settings are not carried to the database call. A null list throws when ConvertAll is
        /// called on it.
        /// </summary>
        public bool UpdateEquipments(List<Equipment> equipments)
        {        
            return new EquipmentDB().UpdateEquipments(equipments.ConvertAll<Elleza.IXRORIO.Service.DXDB.Entities.Equipment>(row => ToDXEntity(row)));
        }

        public bool GetServiceConnectionStatus()
        {
            // Returns true without any check, so a successful call is itself the only signal.
            return true;
        }

        public int GetServiceConnectionStatusByDxServiceId(string id)
        {
            // The id is not read; every call returns 1.
            return 1;
        }

        public List<DxService> GetAllActiveDxServices()
        {
           // The list of active services comes from the RestClient unchanged.
           return RESTClient.RestClient.Current.GetAllActiveDxServices();
        }

        public DxService GetDxService(string id)
        {
            // Single-service lookup by id, forwarded unchanged to the RestClient.
            return RESTClient.RestClient.Current.GetDxService(id);
        }

        public bool UpdateEquipmentCommunicationSetting(EquipmentCommunicationSetting equipmentCommunicationSetting)
        {              
            // The contract is mapped to a CommunicationDB entity carrying only the communication
            // id, setting id, name and value.
            return new CommunicationDB().UpdateEquipmentCommunicationSetting(ToDXEntity(equipmentCommunicationSetting));
        }

        /// <summary>
        /// Builds the UPnP device description served to network discovery clients. SSDPIdentifier
        /// from UserConfiguration must parse as a Guid; if it does not, an error is logged and null
        /// is returned instead of a stream.
        /// </summary>
        public Stream GetDeviceUpnpInfo()
        {
            Guid ssdpId = Guid.Empty;

            if (!Guid.TryParse(UserConfiguration.Current.SSDPIdentifier, out ssdpId))
            {
                DXLogger.Error("DxDiscoveryService missing SSDPIdentifier guid");
                return null;
            }

            // The local host name fills friendlyName, and the same Guid fills both serialNumber
            // and the UDN, where it gets the uuid: prefix that UPnP uses.
            string deviceDescription = @"<?xml version=""1.0""?><root xmlns=""urn:schemas-upnp-org:device-1-0""><device><friendlyName>" + Dns.GetHostName() + @"</friendlyName><manufacturer>Example Automation, Inc.</manufacturer><manufacturerURL>https://manufacturer.example/</manufacturerURL><modelDescription>A windows service to provide DataXchange functionality</modelDescription><serialNumber>"+ ssdpId.ToString() + "</serialNumber><UDN>uuid:"+ ssdpId.ToString() + "</UDN><deviceType>urn:schemas-upnp-org:device:deviceType</deviceType></device><specVersion><major>1</major> <minor>0</minor></specVersion></root>";
            // The string is encoded as UTF-8, the default for an XML declaration with no encoding,
            // and the new MemoryStream starts at position 0 so the whole document is read.
            return new MemoryStream(Encoding.UTF8.GetBytes(deviceDescription));
        }


        /// <summary>
        /// Only identifiers whose itemType equals ItemTypes.Part survive the filter; each is
        /// reshaped to PartNumberIdentifierData with its id, start and end. With no part
        /// identifiers the result is an empty list.
        /// </summary>
        public List<PartNumberIdentifierData> GetAllPartNumberIdentifiers()
        {
            List<ItemIdentifier> lstItemIdentifiers = new ItemsDB().GetAllItemIdentifiers()
                .ConvertAll<ItemIdentifier>(row => ToDataContract(row))
                .Where(x => x.itemType == (byte)ItemTypes.Part).ToList();
            List<PartNumberIdentifierData> lstPNIdentifierData = new List<PartNumberIdentifierData>();
            foreach (var item in lstItemIdentifiers)
            {
                lstPNIdentifierData.Add(new PartNumberIdentifierData()
                {
                    partNumberIdentifierID = item.itemIdentifierId,                    
                    IdentifierStart = item.identifierStart,
                    IdentifierEnd = item.identifierEnd
                });
            }

            return lstPNIdentifierData;
        }

        public List<ItemIdentifier> GetAllItemIdentifiers()
        {
            return new ItemsDB().GetAllItemIdentifiers()
            .ConvertAll<ItemIdentifier>(row => ToDataContract(row));
        }

        /// <summary>
        /// id is the equipment id as text. It is sent to the RestClient and later parsed with
        /// int.Parse, which throws on a non-numeric value. The events are changed in place: a
        /// formatted duration and a local timestamp string are added, then entries already in the
        /// unknown-downtime cache are dropped.
        /// </summary>
        public DataEntryUnknownDowntimeData GetUnknownDowntimeEvents(string id)
        {

            var data= RESTClient.RestClient.Current.GetDataEntryUnknownDowntime(id);
            var events = data.UnknownDowntimeEvents;            
            // deDuration receives the hours-and-minutes text from TimeHelper; the numeric duration
            // stays as it was.
            events.ForEach(x => x.deDuration = TimeHelper.FormatDurationToHrsMin(x.duration));
            
            var dxServiceTimeZoneId = TimeHelper.GetLocalTimeZoneId();
            // Each timestamp is shifted to this service's local time zone and written with seven
            // fractional-second digits using the invariant culture, so the text does not change
            // with the server's regional settings.
            events.ForEach(x => x.deTimeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(x.timeStamp, dxServiceTimeZoneId).DateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture));

            // The filter runs after formatting, so the returned list carries the display fields
            // for every surviving event.
            events = filterUnknownDowntimeCachedData(int.Parse(id), events);            
            data.UnknownDowntimeEvents = events;
            return data;            
        }

        public List<DataEntryEquipmentStatusEventData> GetUnknownDowntimeStatus(string id)
        {
            // Same pipeline as GetUnknownDowntimeEvents, but only the event list is returned,
            // without the surrounding data object.
            var events = RESTClient.RestClient.Current.GetDataEntryUnknownDowntime(id).UnknownDowntimeEvents;
            events.ForEach(x => x.deDuration = TimeHelper.FormatDurationToHrsMin(x.duration));
            
            var dxServiceTimeZoneId = TimeHelper.GetLocalTimeZoneId();
            events.ForEach(x => x.deTimeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(x.timeStamp, dxServiceTimeZoneId).DateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture));

            events = filterUnknownDowntimeCachedData(int.Parse(id), events);
            
            return events;
        }

        /// <summary>
        /// Returns the input list itself when the cache is empty or has nothing for this equipment.
        /// Otherwise it returns a new list without the events whose time matches a cached entry.
        /// </summary>
        private List<DataEntryEquipmentStatusEventData> filterUnknownDowntimeCachedData(int p_equipmentId, List<DataEntryEquipmentStatusEventData> p_lstData)
        {
            var filteredEvents = p_lstData;

            // The cached list is shared across calls; this filter only reads it and never writes
            // it back.
            var lstUnknownDTCachedData = DataCache.GetList<Elleza.IXRORIO.Service.DXDB.Entities.UnknownDowntimeCachedData>(DataCache.CachedType.UnknownDowntimeCachedList);
            if (lstUnknownDTCachedData != null)
            {
                var lstCachedData = lstUnknownDTCachedData.Where(x => x.equipmentId == p_equipmentId).ToList();
                if (lstCachedData != null && lstCachedData.Count > 0)
                {
                    filteredEvents = new List<DataEntryEquipmentStatusEventData>();
                    foreach (DataEntryEquipmentStatusEventData item in p_lstData)
                    {
                        // One second is added to the DateTime part of the event timestamp before
                        // comparing, so an event at 10:15:30 is dropped when a cached entry for
                        // the same equipment reads 10:15:31.
                        DateTime eventTime = item.timeStamp.DateTime.AddSeconds(1);
                        // Times are matched by their ToString text rather than by value; for
                        // eventTime that text comes from the current culture's general format,
                        // which has no fractional seconds.
                        if (lstCachedData.FirstOrDefault(x => x.timeStamp.ToString().Equals(eventTime.ToString())) == null)
                        {
                            filteredEvents.Add(item);
                        }
                    }
                }
            }

            return filteredEvents;
        }

        /// <summary>
        /// Same one-retry pattern as GetCurrentEquipmentStatuses, returning the ProcessListForDE2
        /// shape instead.
        /// </summary>
        public List<EquipmentCurrentStatusData2> GetCurrentEquipmentStatus()
        {
            try
            {
                return new EquipmentDB().ProcessListForDE2();
            }
            catch (CommunicationException ex)
            {
                DXLogger.Exception(ex);

                // retry once
                return new EquipmentDB().ProcessListForDE2();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<EquipmentCurrentStatusData2>();
            }
        }

        public List<PartNumberData> GetAllPartNumbers()
        {
            return new PartsDB().GetAllPartNumbers()
                .ConvertAll<PartNumberData>(row => ToDataContract(row));
        }

        /// <summary>
        /// Legacy shape of the current part number per equipment. The current part-count events are
        /// first run through ProcessSetPartCountTypeIntoCurrentPartCount with the full part-count
        /// list. That result, not the raw events, is merged into the legacy contracts.
        /// </summary>
        public List<EquipmentCurrentPartNumberDataLegacy> GetCurrentPartNumbers()
        {
            var db = new PartsDB();
            List<Elleza.IXRORIO.Service.DXDB.Entities.PartCount> lstPartCounts = db.GetAllPartCounts();
            List<CurrentEquipmentPartCount> lstCurPartCounts = db.GetCurrentEquipmentPartCountEvent();

            // ToDataContractLegacy copies only equipment id, part number, start time, duration and
            // active flag; count fields are left to the helper merge below.
            List<EquipmentCurrentPartNumberDataLegacy> list = db.GetCurrentPartNumbers().ConvertAll<EquipmentCurrentPartNumberDataLegacy>(row => ToDataContractLegacy(row));
            lstCurPartCounts = PartNumberHelper.ProcessSetPartCountTypeIntoCurrentPartCount(lstCurPartCounts, lstPartCounts);

            return PartNumberHelper.ProcessCurrentPartNumberDataLegacy(list, lstCurPartCounts);
        }

        /// <summary>
        /// Same steps as GetCurrentPartNumbers with the newer contract. GetAllCurrentData2 and
        /// GetAllCurrentDataForEquipment both take their part-number slice from here, for all
        /// equipment rather than a filtered set.
        /// </summary>
        public List<EquipmentCurrentPartNumberData> GetCurrentPartNumbersNew()
        {
            var db = new PartsDB();
            List<Elleza.IXRORIO.Service.DXDB.Entities.PartCount> lstPartCounts = db.GetAllPartCounts();
            List<CurrentEquipmentPartCount> lstCurPartCounts = db.GetCurrentEquipmentPartCountEvent();

            List<EquipmentCurrentPartNumberData> list = db.GetCurrentPartNumbers().ConvertAll<EquipmentCurrentPartNumberData>(row => ToDataContract(row));
            lstCurPartCounts = PartNumberHelper.ProcessSetPartCountTypeIntoCurrentPartCount(lstCurPartCounts, lstPartCounts);

            return PartNumberHelper.ProcessCurrentPartNumberData(list, lstCurPartCounts);
        }


        /// <summary>
        /// Retry pattern as in the status readers; a second CommunicationException is not caught
        /// and becomes a fault.
        /// </summary>
        public List<Elleza.IXRORIO.Service.DXCommon.CurrentData.EquipmentCurrentPartNumberPPHData> GetCurrentPartNumberPPH()
        {
            try
            {
                return new PartsDB().GetCurrentPartNumberPPHData();
            }
            catch (CommunicationException ex)
            {
                DXLogger.Exception(ex);

                // retry once
                return new PartsDB().GetCurrentPartNumberPPHData();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<EquipmentCurrentPartNumberPPHData>();
            }
        }

        /// <summary>
        /// Per equipment, assignment rows act as an allow list: when any exist, only commands named
        /// by them are kept, and when none exist every command for that equipment is kept. Example:
        /// equipment 5 has commands 1, 2 and 3 and one assignment naming command 2, so only command
        /// 2 is returned for it; with no assignments all three are.
        /// </summary>
        public List<CustomCommandData> GetAllEquipmentCustomCommands()
        {
            try
            {
                var db = new CustomCommandDB();
                List<CustomCommandData> lstData = db.GetAllCustomCommandData()
                    .ConvertAll<CustomCommandData>(row => ToDataContract(row));
                List<CustomCommandAssignment> lstRelData = db.GetAllCustomCommandAssignment()
                    .ConvertAll<CustomCommandAssignment>(row => ToDataContract(row));

                var commands = new List<CustomCommandData>();
                // Only equipment that has at least one command row is visited, so assignments for
                // equipment without commands add nothing.
                foreach (int equipmentID in lstData.Select(t => t.EquipmentId).Distinct())
                {
                    List<CustomCommandAssignment> assignedEq = lstRelData.Where(x => x.equipmentId == equipmentID).ToList();
                    List<CustomCommandData> assignedList = new List<CustomCommandData>();
                    if (assignedEq != null && assignedEq.Count > 0)
                    {
                        assignedList = lstData.Where(x => x.EquipmentId == equipmentID && assignedEq.Any(y => y.customCommandId == x.CustomCommandId)).ToList();
                    }
                    else
                    {
                        assignedList = lstData.Where(x => x.EquipmentId == equipmentID).ToList();
                    }

                    if (assignedList != null)
                    {
                        commands.AddRange(assignedList);
                    }
                }
                return commands;
            }
            catch (CommunicationException ex)
            {
                // Unlike the readers above, a CommunicationException here is not retried; it is
                // logged and an empty list is returned.
                DXLogger.Exception(ex);

                return new List<CustomCommandData>();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<CustomCommandData>();
            }
        }

        public List<PartCountTypeData> GetAllPartCountTypes()
        {

            return new PartsDB().GetAllPartCountTypes()
                .ConvertAll<PartCountTypeData>(row => ToDataContract(row));
        }

        /// <summary>
        /// Every scrap reason is returned with partCountTypeId set to Scrap, including child rows
        /// whose own type differs. The parent value held in PartCountData.parentPartCountTypeId
        /// goes into parentPartCountId.
        /// </summary>
        public List<EquipmentPartCountData> GetAllEquipmentScrapReasons()
        {
            try
            {                
                List<PartCountData> lstPartCountData = GetAllEquipmentScrapReasonsList();
                var lstEqPartCountData = new List<EquipmentPartCountData>();

                foreach (var item in lstPartCountData)
                {
                    lstEqPartCountData.Add(new EquipmentPartCountData()
                    {
                        equipmentId = item.equipmentId,
                        partCountId = item.partCountId,
                        partCountTypeId = (int)Core.PartCountTypes.Scrap,
                        partCountIdentifier = item.partCountIdentifier,
                        partCountDescription = item.partCountDescription,
                        partCountColor = item.partCountColor,
                        parentPartCountId = item.parentPartCountTypeId
                    });
                }
                return lstEqPartCountData;
            }
            catch (CommunicationException ex)
            {
                DXLogger.Exception(ex);

                return new List<EquipmentPartCountData>();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<EquipmentPartCountData>();
            }
        }

        /// <summary>
        /// Selects scrap part counts per equipment, narrowed by part-count group assignments where
        /// an equipment has them.
        /// </summary>
        private List<PartCountData> GetAllEquipmentScrapReasonsList()
        {
            var db = new EquipmentDB();
            List<PartCountData> lstData = db.GetAllEquipmentPartCounts()
                .ConvertAll<PartCountData>(row => ToDataContract(row));
            List<PartCountGroupAssignment> lstRelData = db.GetAllPartCountGroupAssignment()
                .ConvertAll<PartCountGroupAssignment>(row => ToDataContract(row));
            List<PartCountGroup_PartCount> lstPGPData = db.GetAllPartCountGroupsPerPartCounts()
                .ConvertAll<PartCountGroup_PartCount>(row => ToDataContract(row));

            var scrapReasons = new List<PartCountData>();
            // A row counts as scrap when its own type is Scrap with parentPartCountTypeId 0, or
            // when parentPartCountTypeId equals the Scrap value; everything else is discarded
            // before grouping.
            lstData = lstData.Where(x => (x.partCountTypeId == (int)Core.PartCountTypes.Scrap && x.parentPartCountTypeId == 0) || x.parentPartCountTypeId == (int)Core.PartCountTypes.Scrap).ToList();
            foreach (int equipmentID in lstData.Select(t => t.equipmentId).Distinct())
            {
                // With group assignments, the allowed ids are the part counts of every group
                // assigned to this equipment. Example: equipment 7 is assigned group 3, group 3
                // holds part counts 10 and 11, and the scrap rows for 7 are 10 and 12, so only 10
                // is kept.
                List<PartCountGroupAssignment> assignedEq = lstRelData.Where(x => x.equipmentId == equipmentID).ToList();
                List<PartCountData> assignedList = new List<PartCountData>();
                if (assignedEq != null && assignedEq.Count > 0)
                {
                    var uniquePartCountIds = lstPGPData.Where(x => assignedEq.Any(y => y.equipmentId == equipmentID && y.partCountGroupId == x.partCountGroupId)).Select(x => x.partCountId).Distinct();
                    // If the assigned groups contain no part counts, assignedList stays empty and
                    // the equipment gets no scrap reasons, whereas an equipment with no
                    // assignments at all keeps every scrap row.
                    if (uniquePartCountIds != null && uniquePartCountIds.Count() > 0)
                    {
                        // partCountId is turned into an int through its string form so it can be
                        // checked against the int ids from the group table.
                        assignedList = lstData.Where(x => x.equipmentId == equipmentID && uniquePartCountIds.Contains(int.Parse(x.partCountId.ToString()))).ToList();
                    }                    
                }
                else
                {
                    assignedList = lstData.Where(x => x.equipmentId == equipmentID).ToList();
                }

                if (assignedList != null)
                {
                    scrapReasons.AddRange(assignedList);
                }
            }
            return scrapReasons;
        }

        public List<EquipmentCurrentWorkOrderData> GetEquipmentCurrentWorkOrdersData(int[] p_equipmentIds, List<ACurrentEquipmentData> p_partNumberData)
        {
            // Passes both arguments unchanged to WorkOrderDB; GetAllCurrentDataForEquipment
            // supplies its eqPartNumbers here, so that list must be loaded before this call.
            return new WorkOrderDB().GetEquipmentCurrentWorkOrderData(p_equipmentIds, p_partNumberData);
        }

        

        /// <summary>
        /// One retry on CommunicationException as in the other current-data readers; other errors
        /// give an empty list.
        /// </summary>
        public List<EquipmentCurrentUserData> GetCurrentUser()
        {
            try
            {
                return new UserDB().GetCurrentUser();
            }
            catch (CommunicationException ex)
            {
                DXLogger.Exception(ex);

                // retry once
                return new UserDB().GetCurrentUser();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<EquipmentCurrentUserData>();
            }
        }

        /// <summary>
        /// Same retry and fallback pattern, reading the current custom command per equipment.
        /// </summary>
        public List<EquipmentCurrentCustomCommandData> GetCurrentCustomCommand()
        {
            try
            {
                return new CustomCommandDB().GetCurrentCustomCommandData();
            }
            catch (CommunicationException ex)
            {
                DXLogger.Exception(ex);

                // retry once
                return new CustomCommandDB().GetCurrentCustomCommandData();
            }
            catch (Exception ex)
            {
                RESTClient.RestClient.ProcessException(ex);
                return new List<EquipmentCurrentCustomCommandData>();
            }
        }

        public List<EquipmentCurrentCommandData> GetCurrentEquipmentCommand()
        {
            // No try or retry here; a database error surfaces as a fault.
            return new EquipmentDB().GetEquipmentCurrentCommandData();
        }

        /// <summary>
        /// Builds one legacy combined record per status entry, in status order. The first
        /// part-number entry with the same equipment id is merged in. Equipment without one keeps
        /// the default part fields, because setDataEntryData1 returns the record unchanged for
        /// null.
        /// </summary>
        public List<EquipmentAllCurrentData1> GetAllCurrentData1()
        {
            var allDataList = new List<EquipmentAllCurrentData1>();
            // Non-communication errors are absorbed inside GetCurrentEquipmentStatuses, which then
            // returns an empty list and so gives an empty result here.
            List<EquipmentCurrentStatusData> eqStatuses = GetCurrentEquipmentStatuses();
            List<EquipmentCurrentPartNumberDataLegacy> eqPartNumbers = GetCurrentPartNumbers();

            foreach (EquipmentCurrentStatusData data in eqStatuses)
            {
                var eqAllData = new EquipmentAllCurrentData1();
                EquipmentCurrentPartNumberDataLegacy currPart = eqPartNumbers.Where(x => x.equipmentId == data.EquipmentId).FirstOrDefault();

                eqAllData = setDataEntryData1(eqAllData, data);
                eqAllData = setDataEntryData1(eqAllData, currPart);
                allDataList.Add(eqAllData);
            }
            return allDataList;
        }

        /// <summary>
        /// Loads every slice once, then joins them per status entry by equipment id. The equipment
        /// ids from the status details narrow the PPH, user and custom-command queries, while part
        /// numbers and equipment commands are read for all equipment. None of these reads has a
        /// retry or catch, so any failure becomes a fault.
        /// </summary>
        public List<EquipmentAllCurrentData> GetAllCurrentData2()
        {
            var allDataList = new List<EquipmentAllCurrentData>();
            var equipmentDB = new EquipmentDB();
            var partsDB = new PartsDB();
            var userDB = new UserDB();
            var cmdDB = new CustomCommandDB();

            List<DEEquipmentStatusDetail> data1 = equipmentDB.GetAllEquipmentsGeneralStatuses();
            // Distinct ids from the one status snapshot are reused for the later queries, so those
            // slices cover the same equipment.
            IEnumerable<int> equipmentIDs = data1.Select(t => t.equipmentID).Distinct();
            List<EquipmentCurrentStatusData2> eqStatuses = equipmentDB.ProcessListForDE2(data1);
            List<EquipmentCurrentPartNumberData> eqPartNumbers = GetCurrentPartNumbersNew();
            List<EquipmentCurrentPartNumberPPHData> eqPPH = partsDB.GetCurrentPartNumberPPHData(equipmentIDs);
            List<EquipmentCurrentUserData> eqUser = userDB.GetCurrentUser(equipmentIDs);
            List<EquipmentCurrentCustomCommandData> eqCmd = cmdDB.GetCurrentCustomCommandData(equipmentIDs);
            List<EquipmentCurrentCommandData> eqCommand = GetCurrentEquipmentCommand();

          

            foreach (var data in eqStatuses)
            {
                var eqAllData = new EquipmentAllCurrentData();
                EquipmentCurrentPartNumberData currPart = eqPartNumbers.Where(x => x.EquipmentId == data.EquipmentId).FirstOrDefault();
                EquipmentCurrentPartNumberPPHData currPPH = eqPPH.Where(x => x.EquipmentId == data.EquipmentId).FirstOrDefault();
                EquipmentCurrentUserData currUser = eqUser.Where(x => x.EquipmentId == data.EquipmentId).FirstOrDefault();
                EquipmentCurrentCustomCommandData currCmd = eqCmd.Where(x => x.EquipmentId == data.EquipmentId).FirstOrDefault();
                EquipmentCurrentCommandData currentCommand = eqCommand.Where(x => x.EquipmentId == data.EquipmentId).FirstOrDefault();

                // The status record is applied first and is the only one that sets EquipmentId and
                // name. Each later call fills only its own group of fields, so the order of the
                // remaining calls does not change the result.
                eqAllData = setDataEntryData(eqAllData, data);
                eqAllData = setDataEntryData(eqAllData, currPart);
                eqAllData = setDataEntryData(eqAllData, currPPH);
                eqAllData = setDataEntryData(eqAllData, currUser);
                eqAllData = setDataEntryData(eqAllData, currCmd);
                eqAllData = setDataEntryData(eqAllData, currentCommand);

                allDataList.Add(eqAllData);
            }
            return allDataList;
        }

        /// <summary>
        /// Copies fields from the given source object into the same record and returns it. The
        /// branch is chosen by exact runtime type, so a null or any other type, including a
        /// subclass, leaves the record untouched.
        /// </summary>
        private EquipmentAllCurrentData1 setDataEntryData1(EquipmentAllCurrentData1 p_eqDataEntry, object p_data)
        {
            if (p_data == null)
            {
                return p_eqDataEntry;
            }
            if (p_data.GetType() == typeof(EquipmentCurrentStatusData))
            {
                p_eqDataEntry.EquipmentId = (p_data as EquipmentCurrentStatusData).EquipmentId;
                p_eqDataEntry.EquipmentName = (p_data as EquipmentCurrentStatusData).EquipmentName;
                p_eqDataEntry.EquipmentStatusId = (p_data as EquipmentCurrentStatusData).EquipmentStatusId;
                p_eqDataEntry.EquipmentStatusDescription = (p_data as EquipmentCurrentStatusData).EquipmentStatusDescription;
                p_eqDataEntry.GeneralStatusColor = (p_data as EquipmentCurrentStatusData).GeneralStatusColor;
                p_eqDataEntry.SpecificStatusColor = (p_data as EquipmentCurrentStatusData).SpecificStatusColor;
                p_eqDataEntry.Duration = (p_data as EquipmentCurrentStatusData).Duration;
                p_eqDataEntry.StatusResourceKeyId = (p_data as EquipmentCurrentStatusData).StatusResourceKeyId;
                p_eqDataEntry.GeneralStatus = (p_data as EquipmentCurrentStatusData).GeneralStatus;
                p_eqDataEntry.SpecificStatus = (p_data as EquipmentCurrentStatusData).SpecificStatus;
                p_eqDataEntry.StartTime = (p_data as EquipmentCurrentStatusData).StartTime;
                p_eqDataEntry.Notes = (p_data as EquipmentCurrentStatusData).Notes;
                p_eqDataEntry.ActiveUserName = (p_data as EquipmentCurrentStatusData).ActiveUserName;
                p_eqDataEntry.CustomCommandId = (p_data as EquipmentCurrentStatusData).CustomCommandId;
                p_eqDataEntry.CustomCommandNotes = (p_data as EquipmentCurrentStatusData).CustomCommandNotes;
                p_eqDataEntry.PPHPlan = (p_data as EquipmentCurrentStatusData).PPHPlan;
                p_eqDataEntry.PPHPct = (p_data as EquipmentCurrentStatusData).PPHPct;
            }
            else if (p_data.GetType() == typeof(EquipmentCurrentPartNumberDataLegacy))
            {
                p_eqDataEntry.PartNumber = (p_data as EquipmentCurrentPartNumberDataLegacy).partNumber;
                p_eqDataEntry.PNStartTime = (p_data as EquipmentCurrentPartNumberDataLegacy).StartTime;
                p_eqDataEntry.PNDuration = (p_data as EquipmentCurrentPartNumberDataLegacy).Duration;
                p_eqDataEntry.PNGoodPartCount = (p_data as EquipmentCurrentPartNumberDataLegacy).GoodPartCount;
                p_eqDataEntry.PNScrapPartCount = (p_data as EquipmentCurrentPartNumberDataLegacy).ScrapPartCount;
                p_eqDataEntry.PNRejectPartCount = (p_data as EquipmentCurrentPartNumberDataLegacy).RejectPartCount;
                p_eqDataEntry.PNScrapNotes = (p_data as EquipmentCurrentPartNumberDataLegacy).ScrapNotes;
                p_eqDataEntry.CurrentlyActive = (p_data as EquipmentCurrentPartNumberDataLegacy).CurrentlyActive;
            }
            return p_eqDataEntry;
        }

        /// <summary>
        /// Same merging as setDataEntryData1 for the newer record, covering six source types. A
        /// status record fills the identity and status fields; each of the other types fills its
        /// own group of fields.
        /// </summary>
        private EquipmentAllCurrentData setDataEntryData(EquipmentAllCurrentData p_eqDataEntry, object p_data)
        {
            if (p_data == null)
            {
                return p_eqDataEntry;
            }
            if (p_data.GetType() == typeof(EquipmentCurrentStatusData2))
            {
                p_eqDataEntry.EquipmentId = (p_data as EquipmentCurrentStatusData2).EquipmentId;
                p_eqDataEntry.EquipmentName = (p_data as EquipmentCurrentStatusData2).EquipmentName;
                p_eqDataEntry.EquipmentStatusId = (p_data as EquipmentCurrentStatusData2).EquipmentStatusId;
                p_eqDataEntry.EquipmentStatusDescription = (p_data as EquipmentCurrentStatusData2).EquipmentStatusDescription;
                p_eqDataEntry.GeneralStatusColor = (p_data as EquipmentCurrentStatusData2).GeneralStatusColor;
                p_eqDataEntry.SpecificStatusColor = (p_data as EquipmentCurrentStatusData2).SpecificStatusColor;
                p_eqDataEntry.Duration = (p_data as EquipmentCurrentStatusData2).Duration;
                // The status resource key lands in EquipmentStatusResourceKeyId here, while the
                // legacy record names it StatusResourceKeyId.
                p_eqDataEntry.EquipmentStatusResourceKeyId = (p_data as EquipmentCurrentStatusData2).StatusResourceKeyId;
                p_eqDataEntry.GeneralStatus = (p_data as EquipmentCurrentStatusData2).GeneralStatus;
                p_eqDataEntry.SpecificStatus = (p_data as EquipmentCurrentStatusData2).SpecificStatus;
                p_eqDataEntry.StartTime = (p_data as EquipmentCurrentStatusData2).StartTime;
                p_eqDataEntry.Notes = (p_data as EquipmentCurrentStatusData2).Notes;
            }
            else if (p_data.GetType() == typeof(EquipmentCurrentUserData))
            {
                p_eqDataEntry.ActiveUserName = (p_data as EquipmentCurrentUserData).ActiveUserName;
            }
            else if (p_data.GetType() == typeof(EquipmentCurrentCustomCommandData))
            {
                p_eqDataEntry.CustomCommandId = (p_data as EquipmentCurrentCustomCommandData).CustomCommandId;
                p_eqDataEntry.CustomCommandNotes = (p_data as EquipmentCurrentCustomCommandData).CustomCommandNotes;
            }
            else if (p_data.GetType() == typeof(EquipmentCurrentPartNumberData))
            {
                p_eqDataEntry.PartNumber = (p_data as EquipmentCurrentPartNumberData).partNumber;
                p_eqDataEntry.PNStartTime = (p_data as EquipmentCurrentPartNumberData).StartTime;
                p_eqDataEntry.PNDuration = (p_data as EquipmentCurrentPartNumberData).Duration;
                p_eqDataEntry.PNGoodPartCount = (p_data as EquipmentCurrentPartNumberData).GoodPartCount;
                p_eqDataEntry.PNScrapPartCount = (p_data as EquipmentCurrentPartNumberData).ScrapPartCount;
                p_eqDataEntry.PNRejectPartCount = (p_data as EquipmentCurrentPartNumberData).RejectPartCount;
                p_eqDataEntry.PNScrapNotes = (p_data as EquipmentCurrentPartNumberData).ScrapNotes;
                p_eqDataEntry.PNCurrentlyActive = (p_data as EquipmentCurrentPartNumberData).CurrentlyActive;
            }
            else if (p_data.GetType() == typeof(EquipmentCurrentPartNumberPPHData))
            {
                p_eqDataEntry.PNPPHPlan = (p_data as EquipmentCurrentPartNumberPPHData).PPHPlan;
                p_eqDataEntry.PNPPHPct = (p_data as EquipmentCurrentPartNumberPPHData).PPHPct;
            }
            else if (p_data.GetType() == typeof(EquipmentCurrentCommandData))
            {
                p_eqDataEntry.CommandFlash = (p_data as EquipmentCurrentCommandData).CommandFlash;
                p_eqDataEntry.CommandMessage = (p_data as EquipmentCurrentCommandData).CommandMessage;
                p_eqDataEntry.CommandAlarm = (p_data as EquipmentCurrentCommandData).CommandAlarm;
            }
            return p_eqDataEntry;
        }

        /// <summary>
        /// Passes user 0 and an empty MAC, which makes updateDeviceHeartBeat return at once, so
        /// this overload never records a heartbeat.
        /// </summary>
        public IList<AllCurrentEquipmentData> GetAllCurrentDataForEquipments(int[] pEquipmentIds)
        {
            return GetAllCurrentDataForEquipment("0", "", pEquipmentIds).ToList();
        }

        /// <summary>
        /// Returns one entry per requested id, in the order given, even for ids with no data, whose
        /// sections stay null. A null or empty id array returns an empty list with no database
        /// work.
        /// </summary>
        public IList<AllCurrentEquipmentData> GetAllCurrentDataForEquipment(string pUserId, string pMACAddress, int[] pEquipmentIds)
        {
            List<AllCurrentEquipmentData> retData = new List<AllCurrentEquipmentData>();
            if (pEquipmentIds == null || pEquipmentIds.Length < 1)
            {
                return retData;
            }
            var equipmentDB = new EquipmentDB();
            var partsDB = new PartsDB();
            var customCommandDB = new CustomCommandDB();
            var userDB = new UserDB();

            List<DEEquipmentStatusDetail> data1 = equipmentDB.GetAllEquipmentsGeneralStatuses(pEquipmentIds);
            // Each slice is widened to ACurrentEquipmentData so the single
            // getCurrentDataForEquipment helper can search any of them. The as casts below turn
            // the result back into its own type, giving null when nothing matches.
            List<ACurrentEquipmentData> eqStatuses = equipmentDB.ProcessListForDE2(data1).ConvertAll<ACurrentEquipmentData>(x => x);
            List<ACurrentEquipmentData> eqPartNumbers = GetCurrentPartNumbersNew().ConvertAll<ACurrentEquipmentData>(x => x);
            List<ACurrentEquipmentData> eqPPH = partsDB.GetCurrentPartNumberPPHData(pEquipmentIds).ConvertAll<ACurrentEquipmentData>(x => x);
            List<ACurrentEquipmentData> eqUser = userDB.GetCurrentUser(pEquipmentIds).ConvertAll<ACurrentEquipmentData>(x => x);
            List<ACurrentEquipmentData> eqCmd = customCommandDB.GetCurrentCustomCommandData(pEquipmentIds).ConvertAll<ACurrentEquipmentData>(x => x);
            List<ACurrentEquipmentData> eqCommand = GetCurrentEquipmentCommand().ConvertAll<ACurrentEquipmentData>(x => x);
            // Work orders take eqPartNumbers as input, so the part-number slice must be loaded
            // before this line.
            List<ACurrentEquipmentData> eqWorkOrder = GetEquipmentCurrentWorkOrdersData(pEquipmentIds, eqPartNumbers).ConvertAll<ACurrentEquipmentData>(x => x);


            foreach (int pEquipmentId in pEquipmentIds)
            {
                // The name is read per id, so n ids mean n name lookups in addition to the bulk
                // queries above.
                string equipmentName = equipmentDB.GetEquipmentName(pEquipmentId);
                var data = new AllCurrentEquipmentData(pEquipmentId, equipmentName);
                data.EquipmentStatus = getCurrentDataForEquipment(pEquipmentId, eqStatuses) as EquipmentCurrentStatusData2;
                data.PartNumberData = getCurrentDataForEquipment(pEquipmentId, eqPartNumbers) as EquipmentCurrentPartNumberData;
                data.PPHData = getCurrentDataForEquipment(pEquipmentId, eqPPH) as EquipmentCurrentPartNumberPPHData;
                data.UserData = getCurrentDataForEquipment(pEquipmentId, eqUser) as EquipmentCurrentUserData;
                data.CustomCommandData = getCurrentDataForEquipment(pEquipmentId, eqCmd) as EquipmentCurrentCustomCommandData;
                data.WorkOrderData = getCurrentDataForEquipment(pEquipmentId, eqWorkOrder) as EquipmentCurrentWorkOrderData;
                data.CommandData = getCurrentDataForEquipment(pEquipmentId, eqCommand) as EquipmentCurrentCommandData;

                // Append () around the CommandFlash
                if (data.CommandData != null && !String.IsNullOrEmpty(data.CommandData.CommandFlash))
                {
                    // Example: a CommandFlash of ABC is returned as (ABC); null or empty values
                    // are left as they are.
                    data.CommandData.CommandFlash = "(" + data.CommandData.CommandFlash + ")";
                }
                
                // Runs inside the loop, so the heartbeat is refreshed once for every requested id,
                // all with the same user and MAC.
                updateDeviceHeartBeat(pUserId, pMACAddress);

                retData.Add(data);              
            }

            return retData;
        }

        /// <summary>
        /// Records that a device is still active, and does nothing for a non-numeric or zero user
        /// id or an empty MAC. A cached device with the same user, DXServiceID and MAC gets a new
        /// updateTime, and the whole list is written back. Otherwise a new autoLogin device is
        /// cached and then synced.
        /// </summary>
        private void updateDeviceHeartBeat(string p_userId, string p_macAddress)
        {
            int userId = 0;
            int.TryParse(p_userId, out userId);

            if (userId == 0)
            {
                return;
            }

            if (string.IsNullOrEmpty(p_macAddress))
            {
                return;
            }

            var dxServiceId = new SettingDB().GetSettingValue<int>("DXServiceID", 0);
            var devices = DataCache.GetList<Elleza.IXRORIO.Service.DXDB.Entities.Device>(DataCache.CachedType.Device);

            // A missing cache list is treated as empty, which sends the call down the new-device
            // branch.
            if (devices == null)
            {
                devices = new List<Elleza.IXRORIO.Service.DXDB.Entities.Device>();
            }

            // The MAC match ignores letter case, so a request with lowercase hex letters refreshes
            // a record stored in uppercase.
            if (devices.Where(x => x.userId == userId && x.DXServiceId == dxServiceId && x.MACAddress.ToUpperInvariant().Equals(p_macAddress.ToUpperInvariant())).FirstOrDefault() != null)
            {
                devices.Where(x => x.userId == userId && x.DXServiceId == dxServiceId && x.MACAddress.ToUpperInvariant().Equals(p_macAddress.ToUpperInvariant())).ToList().ForEach(x => x.updateTime = DateTime.Now);
                // All matching records are refreshed, and the entire list, not just the changed
                // items, is handed back to DataCache.UpdateList.
                DataCache.UpdateList<Elleza.IXRORIO.Service.DXDB.Entities.Device>(DataCache.CachedType.Device, devices);                
            }
            else
            {
                var device = new Elleza.IXRORIO.Service.DXDB.Entities.Device()
                {
                    assignmentType = Core.DeviceAssignmentTypes.autoLogin.ToString(),
                    DXServiceId = dxServiceId,
                    MACAddress = p_macAddress,
                    userId = userId,
                    updateTime = DateTime.Now
                };
                
                // The device is put in the cache before the sync, so the next heartbeat finds it
                // and takes the refresh branch.
                DataCache.UpdateItem<Elleza.IXRORIO.Service.DXDB.Entities.Device>(DataCache.CachedType.Device, device);
                SyncDeviceEquipmentAssignment(device, "ProxyHeartbeat");
            }
            
        }

        /// <summary>
        /// Builds the layout from the raw value of the DisplayAs setting; the result of
        /// GetSettingByKey is dereferenced directly, so that setting must exist.
        /// </summary>
        public ODILayout GetODILayout()
        {
            var oSettingDb = new SettingDB(); 
            var layout = oSettingDb.GetSettingByKey("DisplayAs");

            return new Service.DXCommon.CurrentData.ODILayout(layout.appSettingValue);
        }

        public IList<ODILayout> GetAllEquipmentODILayouts()
        {
            var layoutMgr = new ODILayoutManager();

            // Per-equipment layouts come from ODILayoutManager; this method adds nothing to them.
            return layoutMgr.GetAllEquipmentODILayouts();
        }

        /// <summary>
        /// Returns the first entry for the equipment, or null when the list is null, empty or has
        /// no match; later entries with the same id are ignored.
        /// </summary>
        private ACurrentEquipmentData getCurrentDataForEquipment(int pEquipmentId, IList<ACurrentEquipmentData> pList)
        {
            if (pList == null || pList.Count < 1)
            {
                return null;
            }
            return pList.Where(x => x.EquipmentId == pEquipmentId).FirstOrDefault();
        }

        /// <summary>
        /// Test echo: null becomes an empty string, so null returns a bare appended suffix and abc
        /// returns abc appended.
        /// </summary>
        public string SamplePost(string id)
        {
            id = id ?? string.Empty;
            return (id) + " appended";
        }

        /// <summary>
        /// Echo test returning a new object: the bool is copied and the string gets the appended
        /// suffix.
        /// </summary>
        public CompositeType TestMethod(CompositeType type)
        {
            return new CompositeType()
            {
                BoolValue = type.BoolValue,
                StringValue = type.StringValue + " appended"
            };
        }

        /// <summary>
        /// Returns 0 for a saved Script or SharedScript file and whatever PreProcess returns for
        /// TMAC. It returns 1 for an unknown type, for a name that resolves outside its folder, or
        /// for any exception, which is logged.
        /// </summary>
        public int FileUpload(string fileName, string fileType, Stream fileStream)
        {
            int nRet;
            try
            {

                switch (fileType)
                {
                    case "TMAC":
                        // TMAC uploads are handed whole to DxTMACFileUploadManager, which decides
                        // the result code.
                        var oTMACProcessor = new DxTMACFileUploadManager();
                        nRet = oTMACProcessor.PreProcess(fileName, fileStream);
                        break;

                    case "Script":
                        // The base folder hangs off Environment.CurrentDirectory, so where files
                        // land depends on the process working directory. Example: fileName
                        // sub\a.txt resolves inside Script and its sub folder is created first;
                        // ..\a.txt resolves beside Script, fails the check and returns 1.
                        var strBaseFolder = Environment.CurrentDirectory + "\\Script\\";
                        var strFilePath = strBaseFolder + fileName;
                        if (!IsPathInsideFolder(strBaseFolder, strFilePath))
                        {
                            DXLogger.Debug(string.Format("DxProxyService.FileUpload: FileName [{0}] is not valid", fileName));
                            nRet = 1;
                            break;
                        }
                        // Names may contain sub folders; any missing directory on the path is
                        // created before the write.
                        var strDirectory = Path.GetDirectoryName(strFilePath);
                        if (!Directory.Exists(strDirectory))
                        {
                            Directory.CreateDirectory(strDirectory);
                        }
                        fileStream.WriteStreamToFile(strFilePath);
                        nRet = 0;
                        break;

                    case "SharedScript":
                        // Same rules as Script, with SharedScript as the root folder.
                        var strBaseFolder2 = Environment.CurrentDirectory + "\\SharedScript\\";
                        var strFilePath2 = strBaseFolder2 + fileName;
                        if (!IsPathInsideFolder(strBaseFolder2, strFilePath2))
                        {
                            DXLogger.Debug(string.Format("DxProxyService.FileUpload: FileName [{0}] is not valid", fileName));
                            nRet = 1;
                            break;
                        }
                        var strDirectory2 = Path.GetDirectoryName(strFilePath2);
                        if (!Directory.Exists(strDirectory2))
                        {
                            Directory.CreateDirectory(strDirectory2);
                        }
                        fileStream.WriteStreamToFile(strFilePath2);

                        nRet = 0;
                        break;

                    // Any other fileType, including null, lands here and returns 1 without reading
                    // the stream.
                    default:
                        DXLogger.Debug(string.Format("DxProxyService.FileUpload: FileType [{0}] is not valid", fileType));
                        nRet = 1;
                        break;
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Resolves both paths to absolute form, so any .. segments are applied. It then requires
        /// the file path to begin with the base folder plus a trailing separator, ignoring case.
        /// The strict length test rejects the base folder itself, as when fileName is empty: both
        /// resolve to the same text, and the lengths are equal.
        /// </summary>
        private static bool IsPathInsideFolder(string p_baseFolder, string p_path)
        {
            var strBase = Path.GetFullPath(p_baseFolder);
            // The trailing separator keeps a sibling such as ScriptOld from passing as if it were
            // inside Script.
            if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                strBase += Path.DirectorySeparatorChar;
            }
            var strFull = Path.GetFullPath(p_path);
            return strFull.Length > strBase.Length && strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns the caller's address from the remote endpoint message property. It returns the
        /// text unavailable when there is no operation context, no message properties, no such
        /// property or an empty address, and on any exception, which is logged.
        /// </summary>
        public string GetClientIPAddress()
        {
            string retVal = "unavailable";
            try
            {
                if (OperationContext.Current == null)
                {
                    return retVal;
                }

                MessageProperties messageProperties = OperationContext.Current.IncomingMessageProperties;
                if (messageProperties == null)
                {
                    return retVal;
                }

                var prop = messageProperties[System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                if (prop == null || String.IsNullOrEmpty(prop.Address))
                {
                    return retVal;
                }

                return prop.Address;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                return retVal;
            }
        }

        /// <summary>
        /// Loads users and their group links, then lets FilterHelper.ApplyFilterToUserAndUserGroups
        /// decide the final list; passwords are already null from ToDataContract.
        /// </summary>
        public List<User> GetAllUsers()
        {
            var db = new UserDB();

            List<User> lstData = db.GetAllUsers()
                .ConvertAll<User>(row => ToDataContract(row));
            List<User_UserGroup> lstRelData = db.GetAllUserUserGroups()
                .ConvertAll<User_UserGroup>(row => ToDataContract(row));
            lstData = Elleza.IXRORIO.Service.DXDB.Helpers.FilterHelper.ApplyFilterToUserAndUserGroups(lstData, lstRelData);

            return lstData;
        }

        /// <summary>
        /// The ToDataContract overloads below are chosen by the entity type at each ConvertAll
        /// call; each copies fields one to one unless noted.
        /// </summary>
        private EquipmentStatus ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatus sec)
        {
            return new EquipmentStatus()
            {
                EquipmentStatusColor = sec.equipmentStatusColor,
                EquipmentStatusDescription = sec.equipmentStatusDescription,
                EquipmentStatusId = sec.equipmentStatusID,
                EquipmentStatusIdentifier = sec.equipmentStatusIdentifier,
                EquipmentStatusTypeId = sec.equipmentStatusTypeID,
                NotesRequiredId = sec.notesRequiredId,
                StatusId = sec.statusID,
                equipmentParentStatusId = sec.equipmentParentStatusId

            };
        }

        private EquipmentStatusData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusData sec)
        {
            return new EquipmentStatusData()
            {
                EquipmentId = sec.equipmentId,
                EquipmentStatusColor = sec.equipmentStatusColor,
                EquipmentStatusDescription = sec.equipmentStatusDescription,
                EquipmentStatusId = sec.equipmentStatusId,
                EquipmentStatusIdentifier = sec.equipmentStatusIdentifier,
                EquipmentStatusTypeId = sec.equipmentStatusTypeId,
                NotesRequiredId = sec.notesRequiredId,
                StatusId = sec.statusId,
                EquipmentParentStatusId = sec.equipmentParentStatusId
            };
        }

        private EquipmentStatusType ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusType sec)
        {
            return new EquipmentStatusType()
            {
                EquipmentStatusTypeId = sec.equipmentStatusTypeID,
                EquipmentStatusTypeEnd = sec.equipmentStatusTypeEnd,
                EquipmentStatusTypeNameResourceKey = sec.equipmentStatusTypeName_ResourceKey,
                EquipmentStatusTypeStart = sec.equipmentStatusTypeStart
            };
        }

        /// <summary>
        /// ordinal is cast to short, and in the default unchecked context a value outside the short
        /// range wraps rather than throwing. StatusId is set to 1, not read from the row.
        /// </summary>
        private EquipmentGroup ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.EquipmentGroup sec)
        {
            return new EquipmentGroup()
            {
                EquipmentGroupId = sec.equipmentGroupId,
                EquipmentGroupName = sec.equipmentGroupName,
                Ordinal = (short)sec.ordinal,
                ParentGroupId = sec.parentGroupId,
                PlantId = sec.plantId,
                StatusId = 1
            };
        }

        /// <summary>
        /// StatusId is fixed at 1 rather than taken from the row.
        /// </summary>
        private Plant ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.Plant sec)
        {
            return new Plant()
            {
                PlantId = sec.plantId,
                PlantName = sec.plantName,
                StatusId = 1
            };
        }

        /// <summary>
        /// Reads DXServiceID on every call, with a default of 0, and stamps it into each contract,
        /// so all equipment is reported under this service's id.
        /// </summary>
        private Equipment ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.Equipment sec)
        {
            int dxServiceId = new SettingDB().GetSettingValue<int>("DXServiceID", 0);
            return new Equipment()
            {
                PlantId = sec.plantId,
                EquipmentId = sec.equipmentID,
                EquipmentGroupId = sec.equipmentGroupId,
                EquipmentName = sec.equipmentName,
                DxServiceHostName = sec.dxServiceHostName,
                DxServiceHostPort = sec.dxServiceHostPort,
                LicenseLevel = sec.licenseLevel,
                activePartNumberHistID = sec.activePartNumberID,
                startup = sec.startup,
                StatusId = 1,
                DxServiceId = dxServiceId,
                deSettingTimeFrame = sec.deSettingTimeFrame,
                deSettingExcludeLessThan = (decimal?)sec.deSettingExcludeLessThan
            };
        }

        private CustomCommandData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.CustomCommandData sec)
        {
            return new CustomCommandData()
            {
                EquipmentId = sec.equipmentId,
                CustomCommandId = sec.customCommandId,
                CommandIdentifier = sec.commandIdentifier,
                CommandDescription = sec.commandDescription
            };
        }

        /// <summary>
        /// partCountTypeID is cast to int; the PartCountTypeData overload below does the same and
        /// also copies the color.
        /// </summary>
        private PartCountType ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.PartCountType sec)
        {
            return new PartCountType()
            {
                partCountTypeID = (int)sec.partCountTypeID,
                partCountTypeName_resourceKey = sec.partCountTypeName_resourceKey,                
                incrementIdentifier = sec.incrementIdentifier,
                decrementIdentifier = sec.decrementIdentifier
            };
        }

        private PartCountTypeData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.PartCountTypeData sec)
        {
            return new PartCountTypeData()
            {
                partCountTypeId = (int)sec.partCountTypeID,
                partCountTypeName_resourceKey = sec.partCountTypeName_resourceKey,
                incrementIdentifier = sec.incrementIdentifier,
                decrementIdentifier = sec.decrementIdentifier,
                color = sec.color
            };
        }

        /// <summary>
        /// The entity's parentPartCountId is stored in the contract's parentPartCountTypeId field,
        /// which the scrap-reason filter and the EquipmentPartCountData mapping read.
        /// </summary>
        private PartCountData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.PartCountData sec)
        {
            return new PartCountData()
            {
                equipmentId = sec.equipmentId,
                partCountId = sec.partCountId,
                partCountTypeId = sec.partCountTypeId,
                partCountIdentifier = sec.partCountIdentifier,
                partCountDescription = sec.partCountDescription,
                partCountColor = sec.partCountColor,
                parentPartCountTypeId = sec.parentPartCountId
            };
        }

        private PartNumberData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.PartNumber sec)
        {
            return new PartNumberData()
            {
                partNumber = sec.partNumber,
                partDescription = sec.partDescription
            };
        }

        /// <summary>
        /// itemType is cast to byte, matching the byte comparison with ItemTypes.Part in
        /// GetAllPartNumberIdentifiers.
        /// </summary>
        private ItemIdentifier ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.ItemIdentifier sec)
        {
            return new ItemIdentifier()
            {
                itemIdentifierId = (int)sec.itemIdentifierId,
                itemType = (byte)sec.itemType,
                identifierStart = sec.identifierStart,
                identifierEnd = sec.identifierEnd
            };
        }

        /// <summary>
        /// The legacy and new part-number overloads copy the same five fields; they differ only in
        /// target type and the casing of the equipment id property.
        /// </summary>
        private EquipmentCurrentPartNumberDataLegacy ToDataContractLegacy(Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCurrentPartNumberData sec)
        {
            return new EquipmentCurrentPartNumberDataLegacy()
            {
                equipmentId = sec.equipmentId,
                partNumber = sec.partNumber,
                StartTime = sec.startTime,
                Duration = sec.duration,
                CurrentlyActive = sec.currentlyActive
            };
        }

        private EquipmentCurrentPartNumberData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCurrentPartNumberData sec)
        {
            return new EquipmentCurrentPartNumberData()
            {
                EquipmentId = sec.equipmentId,
                partNumber = sec.partNumber,
                StartTime = sec.startTime,
                Duration = sec.duration,
                CurrentlyActive = sec.currentlyActive
            };
        }

        private PartCountGroupAssignment ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroupAssignment sec)
        {
            return new PartCountGroupAssignment()
            {
                equipmentId = sec.equipmentId,
                partCountGroupId = sec.partCountGroupId
            };
        }

        private PartCountGroup_PartCount ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroup_PartCount sec)
        {
            return new PartCountGroup_PartCount()
            {
                partCountGroupId = sec.partCountGroupId,
                partCountId = sec.partCountId
            };
        }

        private CustomCommandAssignment ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.CustomCommandAssignment sec)
        {
            return new CustomCommandAssignment()
            {
                customCommandId = sec.customCommandId,
                equipmentId = sec.equipmentId
            };
        }

        /// <summary>
        /// Reverse mapping for UpdateEquipments; fields not listed keep their defaults on the new
        /// entity.
        /// </summary>
        private Elleza.IXRORIO.Service.DXDB.Entities.Equipment ToDXEntity(Equipment item)
        {
            return new Elleza.IXRORIO.Service.DXDB.Entities.Equipment()
            {
                equipmentID = item.EquipmentId,
                licenseLevel = item.LicenseLevel,
                equipmentGroupId = item.EquipmentGroupId,
                equipmentName = item.EquipmentName,                
                plantId = item.PlantId,
                activePartNumberID = item.activePartNumberHistID,
                startup = item.startup               
            };


        }

        /// <summary>
        /// UserPassword is always null in the contract, whatever the entity holds.
        /// </summary>
        private User ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.User instance)
        {
            return new User()
            {
                UserId = instance.userId,
                UserTypeId = instance.userTypeId,
                UserName = instance.userName,
                UserFirstName = instance.userFirstName,
                UserLastName = instance.userLastName,
                UserPassword = null,
                PlantId = instance.plantId,
                CompanyEmail = instance.companyEmail,
                ExternalEmail = instance.externalEmail,
                MobilePhone = instance.mobilePhone,
                TranslationId = instance.translationId,
                StatusId = instance.statusId,
                IsTempPassword = instance.isTempPassword
            };
        }

        private Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommunicationSetting ToDXEntity(EquipmentCommunicationSetting item)
        {
            return new Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommunicationSetting()
            {
                equipmentCommunicationId = item.EquipmentCommunicationId,
                equipmentCommunicationSettingId = item.EquipmentCommunicationSettingId,
                settingName = item.SettingName,
                settingValue = item.SettingValue
            };
        }

        private User_UserGroup ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.User_UserGroup sec)
        {
            return new User_UserGroup()
            {
                UserUserGroupId = sec.userUserGroupId,
                UserGroupId = sec.userGroupId,
                UserId = sec.userId
            };
        }

        private WorkOrderIdentifier ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.WorkOrderIdentifier sec)
        {
            return new WorkOrderIdentifier()
            {
                WorkOrderIdentifierId = sec.workOrderIdentifierId,
                Identifier = sec.identifier
            };
        }

        /// <summary>
        /// The timestamp becomes text in a 12-hour month/day/year form with AM/PM. No culture is
        /// passed, so the current culture supplies the date separator and the AM/PM designators.
        /// </summary>
        private NoteHistoryData ToDataContract(Elleza.IXRORIO.Service.DXDB.Entities.NoteHistory sec)
        {
            return new NoteHistoryData()
            {
                noteType = sec.noteType,
                timeStamp = sec.timeStamp.ToString("MM/dd/yyyy hh:mm tt"),
                userFirstName = sec.userFirstName,
                userLastName = sec.userLastName,
                partNumber = sec.partNumber,
                workOrderNumber = sec.workOrderNumber,
                notes = sec.notes
            };
        }

        /// <summary>
        /// equipmentIds is a comma-separated list passed on as strings without trimming, so 1, 2
        /// sends 1 and a space-prefixed 2. A null or empty list returns an empty
        /// EquipmentWorkOrderData. A filterType that is not a number becomes 0 before the cast to
        /// WOFilterType.
        /// </summary>
        public EquipmentWorkOrderData GetEquipmentWorkOrders(string filterType, string equipmentIds)
        {
            var emptyRet = new EquipmentWorkOrderData();
            if (!string.IsNullOrEmpty(equipmentIds))
            {
                var db = new WorkOrderDB();
                var aEqIds = equipmentIds.Split(',');
                var lstEqIds = new List<string>();
                foreach (var item in aEqIds)
                {
                    lstEqIds.Add(item);
                }
                if (lstEqIds.Count > 0)
                {
                    int iFilter = 0;
                    int.TryParse(filterType, out iFilter);
                    var filter = (WOFilterType)iFilter;
                    return db.GetEquipmentWorkOrderData(filter, lstEqIds);
                }
            }
            return emptyRet;
        }

        public List<WorkOrderIdentifier> GetAllWorkOrderIdentifiers()
        {
            return new WorkOrderDB().GetAllWorkOrderIdentifiers()
                .ConvertAll<WorkOrderIdentifier>(row => ToDataContract(row));
        }

        public IList<NoteHistoryData> GetNoteHistoryData(string equipmentId, string currentUserFilter, string currentPartNumberFilter, string currentWorkOrderNumberFilter)
        {
            // The four filter strings go to NoteHistoryDB unchanged; each row's timestamp is
            // formatted by the NoteHistory overload of ToDataContract.
            return new NoteHistoryDB().GetNoteHistoryData(equipmentId, currentUserFilter, currentPartNumberFilter, currentWorkOrderNumberFilter)
                .ConvertAll<NoteHistoryData>(row => ToDataContract(row));
        }

        /// <summary>
        /// Works out which equipment a device should show. A zero or non-numeric user id or an
        /// empty MAC returns an empty result. Otherwise the device is synced first and read back
        /// from the cache. An autoLogin device returns no assignment type or ids; any other type
        /// returns its type plus the equipment ids cached for its MAC.
        /// </summary>
        public DeviceEquipmentAssignmentData GetDeviceEquipment(string userId, string MACAddress)
        {
            var data = new DeviceEquipmentAssignmentData();

            int iUserId = 0;
            int.TryParse(userId, out iUserId);

            if (iUserId == 0)
            {
                return data;
            }

            if (string.IsNullOrEmpty(MACAddress))
            {
                return data;
            }

            var settingDb = new SettingDB();
            var dxServiceId = settingDb.GetSettingValue<int>("DXServiceID", 0);

            var oDB = new DeviceDB();
            // Looks in the cache by service id, user and MAC; null means this device has not been
            // cached yet.
            var device = oDB.GetDeviceByUserAndMacAddressCache(dxServiceId, iUserId, MACAddress);

            // A device not yet cached is asked for as it is; the sync caches it from the reply.
            SyncDeviceEquipmentAssignment(device ?? new Elleza.IXRORIO.Service.DXDB.Entities.Device { DXServiceId = dxServiceId, userId = iUserId, MACAddress = MACAddress }, "Proxy Call");

            //reload with updated sync
            device = oDB.GetDeviceByUserAndMacAddressCache(dxServiceId, iUserId, MACAddress);
            // If the sync did not put the device in the cache, the empty result is returned.
            if (device != null)
            {
                // The assignment type is compared with autoLogin without letter case; devices of
                // that type get no equipment list here.
                if (!device.assignmentType.ToUpperInvariant().Equals(Core.DeviceAssignmentTypes.autoLogin.ToString().ToUpperInvariant()))
                {
                    data.AssignmentType = device.assignmentType;

                    List<Elleza.IXRORIO.Service.DXDB.Entities.Device_Equipment> devEqList = DataCache.GetList<Elleza.IXRORIO.Service.DXDB.Entities.Device_Equipment>(DataCache.CachedType.DeviceEquipment);

                    // With no cached device-equipment rows, EquipmentIds is left at the contract's
                    // default while AssignmentType is still set.
                    if (devEqList != null && devEqList.Count > 0)
                    {
                        // Equipment rows are matched by MAC only, ignoring case, so every
                        // assignment cached for that MAC is returned regardless of user.
                        var lstAssignedPipelines = devEqList.Where(x => x.MACAddress.ToUpperInvariant().Equals(MACAddress.ToUpperInvariant()))
                            .Select(x => (int)x.equipmentId);

                        data.EquipmentIds = lstAssignedPipelines != null ? lstAssignedPipelines.ToArray() : new List<Int32>().ToArray();
                    } 
                } 
            }
                        
            return data;
        }

        public DeviceEquipmentAssignmentData GetDeviceEquipmentLogin(string userId, string MACAddress)
        {
            // Logs the MAC and user id at debug level, then does exactly what GetDeviceEquipment
            // does.
            DXLogger.Debug("DxProxyService.GetDeviceEquipmentLogin: MACAddress=" + MACAddress + ", userId=" + userId + ".");

            return GetDeviceEquipment(userId, MACAddress);            
        }

        /// <summary>
        /// Runs SQLiteSync.SyncDeviceEquipment for the device and returns true whenever that call
        /// does not throw; its outcome is not inspected. MobileLogin, the heartbeat and
        /// GetDeviceEquipment all route through here.
        /// </summary>
        public bool SyncDeviceEquipmentAssignment(Elleza.IXRORIO.Service.DXDB.Entities.Device p_device, string p_source = "DxProxyService.SyncDeviceEquipmentAssignment")
        {
            var sqliteSync = new SQLiteSync();
            sqliteSync.SyncDeviceEquipment(p_device, p_source);
            return true;        
        }
    }
}
