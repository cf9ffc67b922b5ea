/*
 * Logs in to the account service, keeps the returned connection string, user id, license and
 * account status in static fields, and forwards calls to many remote service contracts. Nearly
 * every public method has the same shape: it gets a channel from ServiceContext.GetServiceChannel,
 * opens a ServiceContext scope with ConnectionString and UserID, makes one call, and on failure
 * logs through ProcessException and returns a fallback such as null, false, an empty list or an
 * "Error" sentinel. Reading ConnectionString while it is empty starts a fresh login, so each
 * wrapper call made while login keeps failing first retries authentication. The login used by the
 * desktop client goes through raw HttpWebRequest and DataContractJsonSerializer, and falls back to
 * the local SettingDB and UserDB when the server path fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Elleza.IXRORIO.Core;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.ServiceContracts;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Service.DXService;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System.Text.RegularExpressions;
using Elleza.IXRORIO.Security;
using User = Elleza.IXRORIO.Core.DataContracts.Tenants.User;
using Device = Elleza.IXRORIO.Core.DataContracts.Tenants.Device;
using ActiveAlarms = Elleza.IXRORIO.Core.DataContracts.Generic.ActiveAlarms;
using PPHDowntimeSum = Elleza.IXRORIO.Core.DataContracts.Generic.PPHDowntimeSum;
using WorkOrderProjectedFinishData = Elleza.IXRORIO.Core.DataContracts.Generic.WorkOrderProjectedFinishData;
using AppSetting = Elleza.IXRORIO.Core.DataContracts.Tenants.AppSetting;
using CertificateStore = Elleza.IXRORIO.Core.DataContracts.Tenants.CertificateStore;
using CurrentConnectivityEvent = Elleza.IXRORIO.Core.DataContracts.Tenants.CurrentConnectivityEvent;
using CurrentEquipmentPart = Elleza.IXRORIO.Core.DataContracts.Tenants.CurrentEquipmentPart;
using CurrentEquipmentPartCountEvent = Elleza.IXRORIO.Core.DataContracts.Tenants.CurrentEquipmentPartCountEvent;
using CustomCommand = Elleza.IXRORIO.Core.DataContracts.Tenants.CustomCommand;
using CustomCommandAssignment = Elleza.IXRORIO.Core.DataContracts.Tenants.CustomCommandAssignment;
using CustomVariable = Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariable;
using CustomVariableCurrent = Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariableCurrent;
using DxServiceLogSetting = Elleza.IXRORIO.Core.DataContracts.Tenants.DxServiceLogSetting;
using Equipment = Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment;
using EquipmentCommunication = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentCommunication;
using EquipmentCommunicationSetting = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentCommunicationSetting;
using EquipmentGroup = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentGroup;
using EquipmentProcess = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentProcess;
using EquipmentSetting = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentSetting;
using EquipmentStatus = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatus;
using EquipmentStatusGroup = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatusGroup;
using EquipmentStatusGroupAssignment = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatusGroupAssignment;
using EquipmentStatusGroup_EquipmentStatus = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatusGroup_EquipmentStatus;
using EquipmentStatusType = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatusType;
using Equipment_ODIEquipmentCardLayout = Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment_ODIEquipmentCardLayout;
using Equipment_ShiftGroup = Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment_ShiftGroup;
using IdealTime = Elleza.IXRORIO.Core.DataContracts.Tenants.IdealTime;
using ItemFormat = Elleza.IXRORIO.Core.DataContracts.Tenants.ItemFormat;
using ItemIdentifier = Elleza.IXRORIO.Core.DataContracts.Tenants.ItemIdentifier;
using MessagingTemplate = Elleza.IXRORIO.Core.DataContracts.Tenants.MessagingTemplate;
using ODIEquipmentCardLayoutPosition = Elleza.IXRORIO.Core.DataContracts.Tenants.ODIEquipmentCardLayoutPosition;
using PartCount = Elleza.IXRORIO.Core.DataContracts.Tenants.PartCount;
using PartCountGroup = Elleza.IXRORIO.Core.DataContracts.Tenants.PartCountGroup;
using PartCountGroupAssignment = Elleza.IXRORIO.Core.DataContracts.Tenants.PartCountGroupAssignment;
using PartCountGroup_PartCount = Elleza.IXRORIO.Core.DataContracts.Tenants.PartCountGroup_PartCount;
using PartCountType = Elleza.IXRORIO.Core.DataContracts.Tenants.PartCountType;
using PartNumber = Elleza.IXRORIO.Core.DataContracts.Tenants.PartNumber;
using Plant = Elleza.IXRORIO.Core.DataContracts.Tenants.Plant;
using ScheduledDowntime = Elleza.IXRORIO.Core.DataContracts.Tenants.ScheduledDowntime;
using Shift = Elleza.IXRORIO.Core.DataContracts.Tenants.Shift;
using ShiftBreak = Elleza.IXRORIO.Core.DataContracts.Tenants.ShiftBreak;
using ShiftGroup = Elleza.IXRORIO.Core.DataContracts.Tenants.ShiftGroup;
using ShiftHour = Elleza.IXRORIO.Core.DataContracts.Tenants.ShiftHour;
using TMACCurrentStatus = Elleza.IXRORIO.Core.DataContracts.Tenants.TMACCurrentStatus;
using TMACField = Elleza.IXRORIO.Core.DataContracts.Tenants.TMACField;
using User_Equipment = Elleza.IXRORIO.Core.DataContracts.Tenants.User_Equipment;
using User_UserGroup = Elleza.IXRORIO.Core.DataContracts.Tenants.User_UserGroup;
using WorkOrder = Elleza.IXRORIO.Core.DataContracts.Tenants.WorkOrder;
using WorkOrderOperation = Elleza.IXRORIO.Core.DataContracts.Tenants.WorkOrderOperation;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{


    /// <summary>
    /// Because this is a factory we should always have a ConnectionString and UserID before attempting to 
    /// use a service channel using the ServiceContext class.
    /// </summary>
    public class RestClient
    {
        #region Fields
        /// <summary>
        /// Connection string last written to SettingDB in this process. Each new login result is
        /// compared against it, ignoring case, so the encrypted setting is rewritten only when the
        /// value changes. It starts null, so the first successful login that carries a non-null
        /// connection string always writes the setting.
        /// </summary>
        static string g_prev_connectionString;
        /// <summary>
        /// Connection string from the latest non-null login response. The field is static, so it is
        /// shared process-wide. Null or empty means the ConnectionString getter will attempt a
        /// login on its next read, and ResetConnectionString empties it on purpose to force that.
        /// </summary>
        static string g_connectionString;
        /// <summary>
        /// User id from the latest non-null login response. It stays 0 until one arrives, is passed
        /// to every ServiceContext scope, and is sent as the UserID header by PostWebRequest when
        /// headers are requested.
        /// </summary>
        static int g_userID;
        /// <summary>
        /// License text from the latest non-null login response; only the License property reads
        /// it.
        /// </summary>
        static string g_license;
        /// <summary>
        /// Account status from the latest non-null login response, exposed unchanged through
        /// AccountStatus; this class does not interpret the value.
        /// </summary>
        static int g_accountstatus;
        #endregion

        // Create a generic data entry request.
        public delegate void DataEntryRecievedDelegate(DataEntryRequest data);

        #region singleton: 
        /// <summary>
        /// The Lazy constructor overload that takes only a factory is thread-safe in
        /// execution-and-publication mode. Concurrent first reads of Current therefore build
        /// exactly one RestClient, so the constructor's login work runs once, not once per racing
        /// thread.
        /// </summary>
        static readonly Lazy<RestClient> m_oInstance = new Lazy<RestClient>(() => new RestClient());

        /// <summary>
        /// At this time we only need one communications channel that also supports
        /// multiplexing of requests
        /// </summary>
        private RestClient()
        {
            // Reading ConnectionString here already runs a login when the cached value is empty.
            // If that attempt leaves it empty, the body below makes a second attempt, so an
            // unreachable account service is contacted twice while the singleton is being built.
            // Construction still completes, because login failures are caught and logged inside
            // GetConnectionStringFromAccountService rather than thrown.
            if (string.IsNullOrEmpty(this.ConnectionString))
            {
                this.GetConnectionStringFromAccountService();
            }
        }

        /// <summary>
        /// Returns the RestClient that is the singleton. 
        /// </summary>
        public static RestClient Current => m_oInstance.Value;

        #endregion singleton

        /// <summary>
        /// No one can set the ConnectionString.  They must go through the account service.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // Every read that finds the cached value null or empty makes a full login round
                // trip before returning. While the account service keeps failing, each wrapper
                // below therefore pays for one failed login attempt before its own call, and the
                // value it gets back can still be empty.
                if (string.IsNullOrEmpty(g_connectionString))
                {
                    this.GetConnectionStringFromAccountService();
                }
                return g_connectionString;
            }
        }

        /// <summary>
        /// A plain read of the static field that never triggers a login; it is null until a login
        /// response has arrived.
        /// </summary>
        public string License
        {
            get
            {
                return g_license;
            }
        }

        /// <summary>
        /// Never triggers a login and reads 0 before any login response. The wrappers pass
        /// ConnectionString before UserID in their argument lists, and C# evaluates arguments left
        /// to right, so a lazy login started by the first argument has already updated this value
        /// by the time it is read.
        /// </summary>
        public int UserID
        {
            get
            {
                return g_userID;
            }
        }

        /// <summary>
        /// Same rule as License: a plain read of the static value, 0 before any login response has
        /// been applied.
        /// </summary>
        public int AccountStatus
        {
            get
            {
                return g_accountstatus;
            }
        }

        /// <summary>
        /// Forces a fresh login by emptying the cache before calling the login routine. If the new
        /// login fails, the cache stays empty, so the next ConnectionString read tries again.
        /// g_prev_connectionString is kept, so SettingDB is rewritten only if the server now
        /// returns a string that differs from the last one stored.
        /// </summary>
        public void ResetConnectionString()
        {
            g_connectionString = String.Empty;
            this.GetConnectionStringFromAccountService();
            
        }

        //Modified this method to add logging statements to get more insight into
        //   what is going wrong when DX creates repeated sqlite data files in the ConnectionString field of the SettingDB.
        //   This level of detail will also be very useful for debugging future problems that are sure to come up that relate to
        //   the sqlite data file or Account service retrieval of the ConnectionString.
        private void GetConnectionStringFromAccountService()
        {
            // Performs a refresh login with the stored credentials. On a non-null response it
            // updates the static login state and copies the connection string, account id and
            // translation settings into SettingDB. A debug line brackets each step, so the last
            // line in the log shows how far a failing run got. Exceptions inside the try are
            // caught and logged, so callers such as the ConnectionString getter only see the
            // outcome through the static fields.
            DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Entered method.", "");
            // The SettingDB is created before the try block, so an exception thrown while
            // constructing it is not caught here. It leaves this method and reaches whoever read
            // ConnectionString or constructed the singleton.
            SettingDB db = new SettingDB();
            DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Got SettingDB.", "");
            try
            {
                // Do not remove this, else it will go in an infinite loop.
                IAccountService accountClient = ServiceContext.GetServiceChannel<IAccountService>(false);
                DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Got accountClient service channel.", "");

                // Load runs before the credentials are read, on every refresh. The request
                // therefore uses whatever Load leaves in UserConfiguration.Current, not values
                // captured earlier in the process.
                UserConfiguration.Current.Load();
                DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Loaded Current UserConfiguration.", "");

                // IsRefresh is sent as true. In this class the flag is used only by
                // GetLoginResponseFromAccountServiceForWPFApp, which skips writing an
                // authentication log for refresh requests.
                var request = new LoginRequest
                {
                    AccountNumber = UserConfiguration.Current.AccountNumber,
                    AccountPassword = UserConfiguration.Current.AccountPassword,
                    AppUserName = UserConfiguration.Current.AppUserName,
                    AppPassword = UserConfiguration.Current.AppPassword,
                    IsRefresh = true
                };
                DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Built LoginRequest object.", "");

                var response = accountClient.Login(request);
                DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Got LoginResponse object from Login attempt.", "");

                // A null response leaves every static field unchanged and writes nothing to
                // SettingDB. Any non-null response is applied as is, and its Error member is not
                // consulted here, so the fields take whatever values that response carries.
                if (null != response)
                {
                    g_connectionString = response.ConnectionString;
                    g_userID = response.UserID;
                    g_license = response.License;
                    g_accountstatus = response.AccountStatus;
                    DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - User authenticated successfully.", "");

                    // Case-insensitive comparison with the value stored last. Example: the first
                    // login stores its string, encrypted, and remembers it. A later refresh that
                    // returns the same text in different case skips the write, and one that
                    // returns a different string rewrites the setting.
                    if (!string.Equals(g_connectionString, g_prev_connectionString, StringComparison.OrdinalIgnoreCase))
                    {
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Going to update ConnectionString in SettingDB...", "");
                        // Only the encrypted form is persisted. The in-memory g_connectionString
                        // stays as plain text, because the service scopes and request headers use
                        // it directly.
                        var sEncryptedConnectionString = SecurityHelper.Encrypt(g_connectionString);
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - SettingDB.ConnectionString=ConnectionString.", "");
                        db.UpdateSetting("ConnectionString", sEncryptedConnectionString);
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Updated ConnectionString in SettingDB.", "");
                    }
                    // Updated even when the write was skipped, so the next comparison is always
                    // against the latest server value.
                    g_prev_connectionString = g_connectionString;


                    DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Going to update AccountID in SettingDB...", "");
                    DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - SettingDB.AccountID=" + SettingDB.AccountID + ", response.AccountID=" + response.AccountID + ".", "");
                    // Unlike the connection string, AccountID is written on every non-null
                    // response. validateLoginInfoFromSqlite reads this key back and uses 1 when it
                    // is missing.
                    db.UpdateSetting(SettingDB.AccountID, response.AccountID);
                    DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Updated AccountID in SettingDB.", "");

                    // Both translation settings are written only when a name is present. A
                    // response without a TranslationName leaves the stored name and version as
                    // they were. validateLoginInfoFromSqlite reads them back with defaults of
                    // English and 0.
                    if(response.TranslationName!=null)
                    {
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Going to update TranslationName in SettingDB...", "");
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - SettingDB.TranslationName=" + SettingDB.TranslationName + ", response.TranslationName=" + response.TranslationName + ".", "");
                        db.UpdateSetting(SettingDB.TranslationName, response.TranslationName);
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Updated TranslationVersion in SettingDB.", "");
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Going to update TranslationName in SettingDB...", "");
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - SettingDB.TranslationVersion=" + SettingDB.TranslationVersion + ", response.TranslationVersion=" + response.TranslationVersion + ".", "");
                        db.UpdateSetting(SettingDB.TranslationVersion, response.TranslationVersion);
                        DXLogger.Debug("Defect 8942 - RESTClient.GetConnectionStringFromAccountService() - Updated TranslationVersion in SettingDB.", "");
                    }
                }
            }
            catch (Exception ex)
            {
                // processWebException runs first, so an HTTP error body, if there is one, reaches
                // the log ahead of the general handling in ProcessException. After a failure the
                // static fields keep whatever values they held before this attempt.
                processWebException(ex);
                ProcessException(ex);
                DXLogger.Error("RestClient.GetConnectionStringFromAccountService - Unable to Get the Connection String from Service with following Info " + "AccountNo:[" +
                    UserConfiguration.Current.AccountNumber + "] UserName:[" + UserConfiguration.Current.AppUserName + "]", "");
                DXLogger.Debug("RestClient.GetConnectionStringFromAccountService - Unable to Get the Connection String from Service with following Info " + "AccountNo:[" +
                    UserConfiguration.Current.AccountNumber + "] UserName:[" + UserConfiguration.Current.AppUserName + "]", "");
                DXLogger.Exception(ex, "");
            }
           
        }

        /// <summary>
        /// Logs the body of an HTTP error reply. It looks for a WebException as the exception
        /// itself or as its immediate InnerException only; deeper nesting is not searched, and any
        /// other exception returns without logging. HttpWebRequest.GetResponse throws WebException
        /// for error status codes, so the server's explanation can only be read from the
        /// exception's Response stream.
        /// </summary>
        private void processWebException(Exception ex)
        {
            if (ex == null)
            {
                return;
            }

            var webException = ex as WebException;

            if (webException == null)
            {
                webException = ex.InnerException as WebException;
            }

            if (webException == null)
            {
                return;
            }

            string sErrorMessage = string.Empty;
            try
            {
                // A WebException raised before any reply arrived, such as a connection failure,
                // has no Response and so no body to read. A fixed message is logged in its place.
                if (webException.Response == null)
                {
                    sErrorMessage = "WeException response is null. Unable to get detail...";
                }
                else
                {
                    // The reader uses UTF-8 unless a byte order mark indicates another encoding.
                    // Disposing the reader also closes the response stream.
                    using (var reader = new StreamReader(webException.Response.GetResponseStream(), true))
                    {
                        sErrorMessage = reader.ReadToEnd();
                    }
                }
            }
            catch
            {
            }
     
            // Any failure while reading the body is swallowed, so this line can log an empty
            // detail. It is still written for every exception that got past the two WebException
            // checks.
            DXLogger.Error("WebException Detail: " + sErrorMessage, "");
                
        }



        /// <summary>
        /// Called from DX as first time connection to get the connectionstring for the local Database.
        /// Description: Added so that user has granular control over various settings
        /// </summary>
        /// <param name="request">Parameter values that need to be passed when user requests for login to a DX service request</param>
        /// <returns>Returns error message accordingly as per the passed parameters</returns>
        public LoginResponse GetLoginResponseFromAccountServiceForWPFApp(LoginRequest request)
        {
            try
            {
                // A null request is replaced by one built entirely from UserConfiguration. Its
                // IsRefresh stays false, so that login is recorded with InsertAuthenticationLog
                // below. A supplied request keeps the caller's application user name, password and
                // other fields, but its account number and account password are always overwritten
                // with the configured ones.
                if (null == request)
                {
                    request = new LoginRequest
                    {
                        AccountNumber = UserConfiguration.Current.AccountNumber,
                        AccountPassword = UserConfiguration.Current.AccountPassword,
                        AppUserName = UserConfiguration.Current.AppUserName,
                        AppPassword = UserConfiguration.Current.AppPassword
                    };
                }
                else
                {

                    request.AccountNumber = UserConfiguration.Current.AccountNumber;
                    request.AccountPassword = UserConfiguration.Current.AccountPassword;
                }

                // One timestamp serves both the UpdateTime sent to the server and the updateTime
                // written into the device cache, so both sides hold the same clock time. The
                // format is month/day/year with a 12-hour clock, seven fractional digits and the
                // current culture's AM/PM designator. For example, a local time of
                // 14:05:09.1234567 renders its time part as 02:05:09.1234567 PM.
                DateTimeOffset timestamp = DateTime.Now;
                request.UpdateTime = timestamp.ToString("MM/dd/yyyy hh:mm:ss.fffffff tt");

                // The login is sent as a raw HTTP POST to the account service's login path, with
                // the request serialized to a JSON body. headerVars is false, so PostWebRequest
                // never reads ConnectionString. Reading it while it is empty would itself start a
                // second login through GetConnectionStringFromAccountService.
                var response = PostWebRequest<IAccountService>("login", false, "POST", ToJSONUTF8(request));
                // An empty reply body makes ProcessResponse return null. A later member access on
                // it then throws into the catch and the local fallback. With IsRefresh set and no
                // MAC address, no member is accessed and the null is returned as is.
                var loginResponse = ProcessResponse<LoginResponse>(response);

                // Only non-refresh logins are recorded, and success is judged solely by Error
                // being null. InsertAuthenticationLog does not catch exceptions, so a failure
                // while writing the log also lands in the catch below. The caller then gets the
                // locally validated response instead of the server's.
                if (!request.IsRefresh)
                {
                    var authLog = new AuthenticationLog(request);
                    InsertAuthenticationLog(authLog, loginResponse.Error == null);
                }

                //capture the new update time that login wil update the server with when successful so the 
                //device does not get updated again by MasterDeviceSync
                if (!string.IsNullOrEmpty(request.MACAddress))
                {
                    // DXServiceId must parse as an int. A non-numeric value throws here and is
                    // handled like a failed login, falling back to local validation. The cached
                    // Device takes the user id from the server response and the Default assignment
                    // type.
                    DataCache.UpdateItem(DataCache.CachedType.Device, new Elleza.IXRORIO.Service.DXDB.Entities.Device { DXServiceId = int.Parse(request.DXServiceId), MACAddress = request.MACAddress, userId = loginResponse.UserID, assignmentType = DeviceAssignmentTypes.Default.ToString(), updateTime = timestamp.DateTime });
                }

                return loginResponse;
            }
            catch (Exception ex)
            {
                // Reached when the server login fails or when handling its reply throws. The
                // result is then built from locally stored settings and users, and any exception
                // from that fallback leaves this method.
                ProcessException(ex);

                DXLogger.Error("RestClient.GetConnectionStringFromAccountService - Unable to Get the Connection String from Service. with following Info " + "AccountNo:[" +
                    UserConfiguration.Current.AccountNumber + "] UserName:[" + UserConfiguration.Current.AppUserName + "]", "");
                DXLogger.Exception(ex, "");
                return validateLoginInfoFromSqlite(request);
            }
        }

        /// <summary>
        /// This method logs the authentication attempt to the account service every time user tries to login from DX, either successful or unsucessful.
        /// </summary>
        /// <param name="p_oAuthenticationLog">AuthenticationLog Object</param>
        /// <param name="p_bSuccess">bSucess Flag: Definition as per description</param>
        public void InsertAuthenticationLog(AuthenticationLog p_oAuthenticationLog, bool p_bSuccess)
        {
            // Unlike most wrappers further down, this call has neither a ServiceContext scope nor
            // a try block. Exceptions go straight to the caller; in
            // GetLoginResponseFromAccountServiceForWPFApp they turn into the local fallback.
            IAccountService accountClient = ServiceContext.GetServiceChannel<IAccountService>(false);
            accountClient.InsertAuthenticationLog(p_oAuthenticationLog, p_bSuccess);
        }

        /// <summary>
        /// This method records app usage with the account service.
        /// </summary>
        /// <param name="p_appUsageRequest">App Usage Request values.</param>
        public void InsertAppUsage(AppUsageRequest p_appUsageRequest)
        {
            try
            {
                // Failures are logged with the configured account number and user name and then
                // dropped. The caller gets no signal that the usage record was not stored.
                IAccountService accountClient = ServiceContext.GetServiceChannel<IAccountService>(false);
                accountClient.InsertAppUsage(p_appUsageRequest);
            }
            catch (Exception ex)
            {
                ProcessException(ex);

                DXLogger.Error("RestClient.InsertAppUsage - Unsuccessful for AccountNo:[" + UserConfiguration.Current.AccountNumber + "] UserName:[" + UserConfiguration.Current.AppUserName + "]", "");
                DXLogger.Exception(ex, "");
            }
        }


        /// <summary>
        /// Returns 0 when anything in the try block throws, so a caller cannot tell a failed call
        /// from a service answer of 0.
        /// </summary>
        public int FindAccountId(string p_accountNumber)
        {
            try
            {
                IAccountService accountClient = ServiceContext.GetServiceChannel<IAccountService>(false);
                return accountClient.FindAccountId(p_accountNumber);

            }
            catch (Exception ex)
            {
                ProcessException(ex);

                DXLogger.Error("RestClient.InsertAppUsage - Unsuccessful for AccountNo:[" + UserConfiguration.Current.AccountNumber + "] UserName:[" + UserConfiguration.Current.AppUserName + "]", "");
                DXLogger.Exception(ex, "");
                return 0;
            }
        }

        /// <summary>
        /// Inserts a colon after every two characters of each twelve-character run. Example:
        /// "A1B2C3D4E5F6" becomes "A1:B2:C3:D4:E5:F6", and a null or empty input becomes
        /// "00:00:00:00:00:00". Input shorter than twelve characters has no match and comes back
        /// unchanged. In longer input a leftover of fewer than twelve characters is appended
        /// without colons, and 24 characters become two formatted blocks with no separator between
        /// them.
        /// </summary>
        public string FormatMACAddress(string p_macAddress)
        {
            var macAddress = string.IsNullOrEmpty(p_macAddress) ? "000000000000" : p_macAddress;
            string pattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
            string replacement = "$1:$2:$3:$4:$5:$6";

            return Regex.Replace(macAddress, pattern, replacement).ToString();
        }

        /// <summary>
        /// This is just so we can validate that the Tenant Name is correct. 
        /// If the account number is not found then we will need to update the DxService to flag that we can't find the account number.
        /// </summary>
        /// <returns></returns>
        public string ValidateTenantAccountInfo()
        {
            // Returns one of three results: an empty string when the account check reports no
            // error code above zero, the service's error message when it does, and null when
            // anything in the try block throws. Only the account number and password are sent, so
            // application user credentials play no part in this check.
            try
            {
                IAccountService accountClient = ServiceContext.GetServiceChannel<IAccountService>(false);
                UserConfiguration.Current.Load();


                var request = new LoginRequest
                {
                    AccountNumber = UserConfiguration.Current.AccountNumber,
                    AccountPassword = UserConfiguration.Current.AccountPassword,
                };

                var response = accountClient.ValidateAccount(request);
                string message = string.Empty;
                // A null response, a null Error or an error code of 0 or below all count as valid
                // and produce the empty string.
                if (null != response &&
                    null != response.Error &&
                    response.Error.ErrorCode > 0)
                {
                    message = response.Error.Message;
                    DXLogger.Error("RestClient.ValidateTenantAccountInfo - " + response.Error.Message + " AccountNo:[" + UserConfiguration.Current.AccountNumber + "]", "");
                }
                return message;
            }
            catch (Exception ex)
            {
                ProcessException(ex);

                DXLogger.Error("Unable to Get the Connection String from Service with following Info " + "AccountNo:[" +
                    UserConfiguration.Current.AccountNumber + "] UserName:[" + UserConfiguration.Current.AppUserName + "]", "");
                DXLogger.Exception(ex, "");
                return null;

            }
        }

        /// <summary>
        /// Builds a LoginResponse from locally stored data. Missing settings fall back to account
        /// id 1, a null license, translation version 0 and translation name English.
        /// ConnectionString is read through the singleton, so if the cached value is empty this
        /// makes one more attempt at the account service before the local data is used.
        /// </summary>
        private LoginResponse validateLoginInfoFromSqlite(LoginRequest request)
        {
            try
            {
                var accountDb = new SettingDB();
                var loginResponse = new LoginResponse
                {
                    AccountID = accountDb.GetSettingValue<int>(SettingDB.AccountID, 1),
                    ConnectionString = Current.ConnectionString,
                    License = accountDb.GetSettingValue<string>("AccountLicense", null),
                    TranslationVersion = accountDb.GetSettingValue<int>(SettingDB.TranslationVersion, 0),
                    TranslationName = accountDb.GetSettingValue<string>(SettingDB.TranslationName, "English")
                };

                var userDb = new UserDB();
                var users = userDb.GetAllUsers();
                string UserPassword = "";
                // Stored passwords are compared as the SHA1 hash of the decrypted password with
                // the user name appended. Example: user op1 with password pw is matched against
                // the hash of pwop1. An empty AppPassword skips hashing and compares against an
                // empty string, so it only matches a user whose stored password is also empty.
                if (!string.IsNullOrEmpty(request.AppPassword))
                {
                    UserPassword = SecurityHelper.ToSHA1Hash(SecurityHelper.Decrypt(request.AppPassword) + request.AppUserName);
                }
                // Name and hash are compared with ordinal, case-sensitive equality, and the first
                // matching user wins.
                var user = users.FirstOrDefault(t => t.userName == request.AppUserName && t.userPassword == UserPassword);
                if (null != user)
                {
                    loginResponse.UserID = user.userId;
                }
                else{
                    // Without a match UserID stays 0 and error code 1002 is set. The account and
                    // translation values above are still filled in, so Error is the only sign that
                    // the credentials failed.
                    loginResponse.Error = new ErrorData
                    {
                        ErrorCode = 1002,
                        Message = "The Application credentials are incorrect"
                    };
                }
                return loginResponse;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
                // The exception is logged here and rethrown.
                // GetLoginResponseFromAccountServiceForWPFApp calls this method from its catch
                // block, so the exception continues to that method's caller.
                throw;
            }
        }

        #region IDXService
        /// <summary>
        /// Shows the shape most wrappers below share: get a channel, open a ServiceContext scope
        /// that carries the current connection string and user id for the duration of one call, and
        /// return the result. Here any failure is logged by ProcessException and becomes null.
        /// </summary>
        public DxService FindDxService(FindDxService query)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.FindDxService(query);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns false on failure, so a caller cannot tell a failed call from the service
        /// returning false.
        /// </summary>
        public bool UpdateDxService(DxService p_dxService)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.UpdateDxService(p_dxService);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the service's DxService on success and null when anything in the try block
        /// throws.
        /// </summary>
        public DxService CreateDxService(DxService p_dxService)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.CreateDxService(p_dxService);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the id and the three version strings in one call. Failures are logged and dropped,
        /// so a missed heartbeat shows only in the log.
        /// </summary>
        public void UpdateHeartBeat(string id, string installedVersion, string updateServiceInstalledVersion, string framework)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    endpoint.UpdateHeartBeat(id, installedVersion, updateServiceInstalledVersion, framework);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// Same log-and-drop failure handling as UpdateHeartBeat, sending only the id.
        /// </summary>
        public void UpdateConnectivityHeartBeat(string id)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    endpoint.UpdateConnectivityHeartBeat(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// One of only two methods in this class that ask GetServiceChannel for a channel with true
        /// instead of false. Failures are rethrown as a new Exception whose message is the text
        /// returned by ProcessException. The original exception is logged there but is not attached
        /// as InnerException.
        /// </summary>
        public Stream DownloadLatestVersion()
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(true);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.DownloadLatestVersion();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ProcessException(ex));
            }
        }

        //new method DownloadUpdateServiceLatestVersion to handle the updating of the update service separate from
        //   DX service to not allow ixrorioDX to auto install an update to the ixrorioDXUpdateService.
        public Stream DownloadUpdateServiceLatestVersion()
        {
            // Same channel argument, scope and rethrow handling as DownloadLatestVersion, but it
            // calls DownloadUpdateServiceLatestVersion on the endpoint.
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(true);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.DownloadUpdateServiceLatestVersion();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ProcessException(ex));
            }
        }
        #endregion IDXService




        #region IDXEventService

        /// <summary>
        /// Sends the whole batch in one BatchCreateAny call and returns the service's list of
        /// strings. On failure it returns a one-element list containing "Error", which is the only
        /// failure signal, so callers have to test for that value rather than for null or an empty
        /// list.
        /// </summary>
        public List<string> BatchCreateADxEvents(List<ADxEvent> messages)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.BatchCreateAny(messages);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return new List<string>() { "Error" };
            }
        }

        #endregion

        #region IDCIService

        /// <summary>
        /// Same batch contract as BatchCreateADxEvents but through the DCI service contract. It
        /// takes and returns IEnumerable, and a failure again returns a single "Error" entry.
        /// </summary>
        public IEnumerable<string> BatchCreateADxDCIEvents(IEnumerable<ADxDCIEvent> messages)
        {
            try
            {
                IDCIService endpoint = ServiceContext.GetServiceChannel<IDCIService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.BatchCreateAny(messages);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return new List<string>() { "Error" };
            }
        }

        /// <summary>
        /// Fetches DCI events for the filters in parameters. The reply is a JSON object whose data
        /// field holds base64 text of a compressed, BinaryFormatter-serialized
        /// List&lt;ADxDCIEvent&gt;. An index field, when present, is returned through sIndex and
        /// also written into parameters["Index"], so reusing the same dictionary carries it into
        /// the next call. On failure the result is an empty list, since events are only added as
        /// the final step.
        /// </summary>
        public IEnumerable<ADxDCIEvent> GetDCIEventsByEquipmentIdInTimeRange(Dictionary<string, List<string>> parameters, out string sIndex)
        {
            List<ADxDCIEvent> message = new List<ADxDCIEvent>();
            sIndex = null;
            try
            {
                IDCIService endpoint = ServiceContext.GetServiceChannel<IDCIService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    IEnumerable<ADxDCIEvent> data = new List<ADxDCIEvent>();
                    var stream = endpoint.GetManyByEquipmentIdInTimeRange(parameters);
                    using (var ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        byte[] buffer = ms.ToArray();
                        string responseString = UTF8Encoding.UTF8.GetString(buffer);
                        // An empty body is not treated as an error: the method returns an empty
                        // list with sIndex still null.
                        if (!string.IsNullOrEmpty(responseString))
                        {
                            var obj = Newtonsoft.Json.Linq.JObject.Parse(responseString);
                            // A reply with no data field makes this indexer return null, and the
                            // ToString call throws into the catch, giving an empty result.
                            var bytearray = Convert.FromBase64String(obj["data"].ToString());
                            // sIndex is reset only after the data field has decoded, and it is set
                            // before decompression. If decompression or deserialization then
                            // throws, the caller gets an empty list while sIndex and
                            // parameters["Index"] already hold the new index.
                            sIndex = null;
                            if (obj.ContainsKey("index"))
                            {
                                sIndex = obj["index"].ToString();
                                parameters["Index"] = new List<string> { sIndex };
                            }
                            using (var mstream = new MemoryStream(bytearray))
                            {
                                var oMemoryStream = Elleza.IXRORIO.Core.ExtensionMethods.ToDecompressedStream<MemoryStream>(mstream);
                                oMemoryStream.Position = 0;
                                BinaryFormatter binaryFormatter = new BinaryFormatter();
                                // With PayloadBinder set as the formatter's Binder, type
                                // resolution during deserialization goes through it instead of the
                                // formatter's default lookup.
                                binaryFormatter.Binder = new Elleza.IXRORIO.Core.Serialization.PayloadBinder();
                                // The as cast yields null for any payload that is not a
                                // List<ADxDCIEvent>. data?.Count() > 0 is then false and nothing
                                // is added, so the result is empty and no error is logged.
                                data = binaryFormatter.Deserialize(oMemoryStream) as List<ADxDCIEvent>;
                                if (data?.Count() > 0)
                                {
                                    message.AddRange(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            return message;
        }

        /// <summary>
        /// Unlike most list wrappers here, a failure returns an empty list rather than null. A null
        /// result from the service itself is passed through unchanged.
        /// </summary>
        public IEnumerable<DCIKeyEvent> GetKeyEventList(DCIDataFilter p_filter)
        {
            IEnumerable<DCIKeyEvent> message = new List<DCIKeyEvent>();
            try
            {
                IDCIService endpoint = ServiceContext.GetServiceChannel<IDCIService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    message = endpoint.GetKeyEventList(p_filter);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            return message;
        }

        #endregion
        #region IFileUploadService


        /// <summary>
        /// Returns the service's string on success and the literal "Error" on failure. The caller's
        /// stream is handed to the service as is; this method neither rewinds nor disposes it.
        /// </summary>
        public string FileUpload(string p_sFileName, string p_sFileType, Stream p_FileStream)
        {
            try
            {
                IFileUploadService endpoint = ServiceContext.GetServiceChannel<IFileUploadService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.FileUpload(p_sFileName, p_sFileType, p_FileStream);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return "Error";
            }
        }



        #endregion IFileUploadService

        #region Sync Services

        /// <summary>
        /// Callers get null on any failure, including failure to create the channel, and have to
        /// tell that apart from an empty list returned by the service.
        /// </summary>
        public List<AppSetting> GetAllSettings()
        {
            try
            {
                ISettingsService endpoint = ServiceContext.GetServiceChannel<ISettingsService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {

                    return endpoint.GetAllSettings();

                }
            }
            catch (Exception ex)
            {
                //let caller handle
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the service's user list, or null on failure, which keeps a failed call distinct
        /// from an empty list.
        /// </summary>
        public List<User> GetAllDXUsers()
        {
            try
            {
                IUserService endpoint = ServiceContext.GetServiceChannel<IUserService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    
                        return endpoint.GetAllDXUsers();
                        
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllDXUserUserGroups on the user service contract; null on failure.
        /// </summary>
        public List<User_UserGroup> GetAllDXUserUserGroups()
        {
            try
            {
                IUserService endpoint = ServiceContext.GetServiceChannel<IUserService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllDXUserUserGroups();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// The endpoint method is GetUser_Equipment, without the All in this wrapper's name; null
        /// on failure.
        /// </summary>
        public List<User_Equipment> GetAllUser_Equipment()
        {
            try
            {
                IUserService endpoint = ServiceContext.GetServiceChannel<IUserService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetUser_Equipment();

                }

            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllEquipments on the equipment service contract; null on failure.
        /// </summary>
        public List<Equipment> GetAllEquipments()
        {
            try
            {
                IEquipmentService endpoint = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllEquipments();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Uses the messaging template service's sync-specific GetAllMessagingTemplatesSync; null
        /// on failure.
        /// </summary>
        public List<MessagingTemplate> GetAllMessagingTemplatesSync()
        {
            try
            {
                IMessagingTemplateService endpoint = ServiceContext.GetServiceChannel<IMessagingTemplateService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllMessagingTemplatesSync();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// The endpoint method is GetAllEquipmentsGroups on the equipment service contract; null on
        /// failure.
        /// </summary>
        public List<EquipmentGroup> GetAllEquipmentGroups()
        {
            try
            {
                IEquipmentService endpoint = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllEquipmentsGroups();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllPlants on the plant service contract; null on failure.
        /// </summary>
        public List<Plant> GetAllPlants()
        {
            try
            {
                IPlantService endpoint = ServiceContext.GetServiceChannel<IPlantService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllPlants();

                }
            }
            catch (Exception ex)
            {
                //let caller handle
                ProcessException(ex);
                return null;
            }
        }

        /// <returns></returns>
        public List<EquipmentStatus> GetAllEquipmentsStatuses()
        {
            // Calls GetAllEquipmentsStatuses on the equipment service contract; null on failure.
            try
            {
                IEquipmentService endpoint = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllEquipmentsStatuses();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        // temporary used for PPH Calculation in CurrentStatus 
        public List<PPHDowntimeSum> GetPPHDowntimeSum()
        {
            // Calls GetPPHDowntimeSum on the equipment service contract; null on failure.
            try
            {
                IEquipmentService endpoint = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetPPHDowntimeSum();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Temporary used GetMetrics
        /// </summary>
        /// <returns></returns>
        public List<MetricDefinition> GetMetrics()
        {
            // Uses the metric service's GetAllMetrics; null on failure.
            try
            {
                IMetricService endpoint = ServiceContext.GetServiceChannel<IMetricService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllMetrics();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        //added EquipmentStatusType
        public List<EquipmentStatusType> GetAllEquipmentsStatusTypes()
        {
            // Calls GetAllEquipmentsStatusTypes on the equipment service contract; null on
            // failure.
            try
            {
                IEquipmentService endpoint = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllEquipmentsStatusTypes();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// changed return type to EquipmentStatusEvent.
        /// </summary>
        /// <returns></returns>
        public List<EquipmentStatusEvent> GetCurrentEquipmentStatusEvents()
        {
            // Returns EquipmentStatusEvent items straight from GetCurrentEquipmentStatusEvents;
            // null on failure.
            try
            {
                IEquipmentService endpoint = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetCurrentEquipmentStatusEvents();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        
        /// <summary>
        /// On success returns whatever the service sent, which may be null. On failure returns a
        /// fresh DataEntryUnknownDowntimeData whose Id is parsed from the trimmed equipment id; for
        /// example, " 42 " gives Id 42. A null or non-numeric equipmentId makes that parse throw
        /// from inside the catch, so the exception reaches the caller.
        /// </summary>
        public Core.DataContracts.Generic.DataEntryUnknownDowntimeData GetDataEntryUnknownDowntime(string equipmentId)
        {
            var oResult = new Core.DataContracts.Generic.DataEntryUnknownDowntimeData();
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    oResult = endpoint.GetDataEntryUnknownDowntime(equipmentId);
                }
                return oResult;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                oResult = new Core.DataContracts.Generic.DataEntryUnknownDowntimeData();
                oResult.Id = int.Parse(equipmentId.Trim());
                return oResult;
            }
        }

        /// <summary>
        /// The scope uses the userID argument, parsed as an int, instead of the cached UserID. A
        /// non-numeric argument throws inside the try, so it surfaces like a service failure: as a
        /// new Exception that carries ProcessException's message.
        /// </summary>
        public ResourceStringFile GetResourceStrings(string userID)
        {
            try
            {
                ITranslationService endpoint = ServiceContext.GetServiceChannel<ITranslationService>(false);

                using (new ServiceContext(endpoint, ConnectionString, int.Parse(userID)))
                {
                    return endpoint.GetResourceStrings();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ProcessException(ex));
            }
        }

        /// <summary>
        /// Reduces raw status detail rows to one current-status entry per equipment. Rows are
        /// grouped by equipment and currentlyActive flag, and the row with the newest timestamp in
        /// each group is kept. For each equipment the first kept row in input order is used. When
        /// that row is inactive and the equipment has no active group at all, its status is
        /// replaced by Unknown Downtime.
        /// </summary>
        private List<EquipmentCurrentStatusData> ProcessListForDE(List<DEEquipmentStatusDetail> input)
        {
            var distinctEquipmentIDs = input.Select(t => t.equipmentID).Distinct();
            var result = input
                .GroupBy(item => new { obj1 = item.equipmentID, obj2 = item.currentlyActive })
                .Select(grp => grp.Aggregate((max, cur) => max == null || cur.timeStamp > max.timeStamp ? cur : max)).ToList();
            EquipmentDB _db = new EquipmentDB();
            var finalresult = new List<EquipmentCurrentStatusData>();

            foreach (var equipmentID in distinctEquipmentIDs)
            {
                // result follows GroupBy's first-appearance order. If an equipment's first input
                // row is inactive, the inactive group's newest row is chosen here even when an
                // active group exists, the Unknown Downtime override below does not apply, and the
                // inactive row's own description is kept.
                var detail = result.Where(t => (t.equipmentID == equipmentID)).FirstOrDefault() ?? input.Where(t => (t.equipmentID == equipmentID)).First();
                string SpecificStatusDescription = detail.equipmentStatusDescription;
                string SpecificStatusResourceKey = detail.equipmentStatusTypeName_ResourceKey;
                int tempequipmentStatusId = detail.equipmentStatusID;
                if (detail.currentlyActive == 0)
                {
                    if (result.Count(t => (t.equipmentID == equipmentID) && t.currentlyActive==1) == 0)
                    {
                        SpecificStatusDescription = "Unknown Downtime";
                        SpecificStatusResourceKey = "EquipmentStatusTypeName.UnknownDowntime";
                        tempequipmentStatusId= (int)EquipmentStatusTypes.UnknownDowntime;

                    }
                }

                var tsDuration = string.Empty;
                if (detail != null)
                {
                    TimeSpan tsTotalResult = DateTime.Now.Subtract(detail.timeStamp);
                    // Uses total minutes, not wrapped at 60. Example: a row timestamped 3,725
                    // seconds before now gives 62 minutes and 5 seconds, formatted as 62:05, while
                    // 125 seconds gives 02:05.
                    tsDuration = string.Format("{0:00}:{1:00}", (int)tsTotalResult.TotalMinutes, tsTotalResult.Seconds);
                }
                // The same description fills both SpecificStatus and EquipmentStatusDescription.
                // GeneralStatus carries the resource key, which is
                // EquipmentStatusTypeName.UnknownDowntime in the override case.
                finalresult.Add(new EquipmentCurrentStatusData
                {
                    EquipmentId = detail.equipmentID,
                    EquipmentStatusId = tempequipmentStatusId,
                    Duration = tsDuration,
                    StartTime = detail.timeStamp,
                    SpecificStatus = SpecificStatusDescription,
                    EquipmentStatusDescription = SpecificStatusDescription,
                    GeneralStatus = SpecificStatusResourceKey,
                    SpecificStatusColor = detail.statusColor.ToString()
                });
            }
            return finalresult;
        }
        #endregion Sync Services

        #region Post Services
        /// <summary>
        /// Answers from DataCache only and makes no service call. An entry matches when its UserId,
        /// turned into a string, equals id after both are lower-cased with the invariant culture. A
        /// missing cached list gives an empty result, and a null id throws inside the try and is
        /// rethrown as a new Exception with ProcessException's message.
        /// </summary>
        public List<AppSection> GetAppSectionsByUserID(string id)
        {
            try
            {
                List<AppSection> finalresult = new List<AppSection>();

                var appsectionlist = DataCache.GetList<AppSectionUserData>(DataCache.CachedType.AppSectionUserDataList);
                if (appsectionlist != null)
                {
                    var temp = appsectionlist.Where(x => x.UserId.ToString().ToLowerInvariant().Equals(id.ToLowerInvariant())).ToList();
                    foreach (var item in temp)
                    {
                        AppSection app = new AppSection();
                        app.AppSectionId = item.AppSectionId;
                        app.AppSectionNameResourceKey = item.AppSectionName_ResourceKey;
                        app.ParentAppSectionID = item.ParentAppSectionID;
                        app.Ordinal = item.Ordinal;
                        finalresult.Add(app);
                    }
                }
                return finalresult;
            }
            catch (Exception ex)
            {
                throw new Exception(ProcessException(ex));
            }


        }
        /// <summary>
        /// Fetches the data-entry app sections for every user in one call to the user service
        /// contract; null on failure.
        /// </summary>
        public List<AppSectionUserData> GetAppSectionsForAllUsers()
        {
            try
            {
                IUserService endpoint = ServiceContext.GetServiceChannel<IUserService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetDataEntryAppSectionsForAllUsers();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Method by which both DX and the DX Service will find a current DxService in the DB.
        /// </summary>
        /// <returns></returns>
        public List<DxService> GetAllActiveDxServices()
        {
            // A failure returns an empty list rather than null. Callers can iterate the result
            // without a null check but cannot tell a failed call from a reply with no active
            // services.
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetAllActiveDxServices();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return new List<DxService>();
            }
        }

        /// <summary>
        /// Looks up one DxService by id through the IDxService contract; null on failure.
        /// </summary>
        public  DxService GetDxService(string id)
        {
            try
            {
                IDxService endpoint = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetDxService(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Raises DataEntryRecievedEvent synchronously on the calling thread, passing the
        /// DataEntryRequest as sender and null as EventArgs, so handlers have to cast sender to
        /// read the request. With no subscribers the request is dropped.
        /// </summary>
        public void ProcessDataEntryRequest(DataEntryRequest request)
        {
            if (m_dataEntryRecievedEvent != null)
                m_dataEntryRecievedEvent(request, null);
        }

        /// <summary>
        /// Backing field for DataEntryRecievedEvent; ProcessDataEntryRequest invokes it directly.
        /// </summary>
        private EventHandler m_dataEntryRecievedEvent;
        public event EventHandler DataEntryRecievedEvent
        {
            add {
                // Delegate equality means the same method on the same target. A handler added
                // twice is stored once and runs once per request, so a single remove unsubscribes
                // it completely.
                if (m_dataEntryRecievedEvent == null || !m_dataEntryRecievedEvent.GetInvocationList().Contains(value))
                {
                    // add only if the handler is not already subscribed
                    m_dataEntryRecievedEvent += value;
                }
            }
            remove {
                m_dataEntryRecievedEvent -= value;
            }
        }
        #endregion Post Services


        /// <summary>
        /// Changes the password locally first and then on the server. If the local update throws,
        /// the server is not contacted. If the server call throws after the local change, the local
        /// copy keeps the new password and the exception is rethrown with ProcessException's
        /// message. The result is the server's answer.
        /// </summary>
        public bool ChangePassword(User instance)
        {
            try
            {
                UserDB _db = new UserDB();
                _db.ChangePassword(ToDxEntity(instance));
                IUserService _instance = ServiceContext.GetServiceChannel<IUserService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.ChangePassword(instance);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ProcessException(ex));
            }
        }

        /// <summary>
        /// Field-by-field copy from the data contract User to the local entity. It and ToEntity map
        /// the same thirteen fields in opposite directions, so a new user field has to be added to
        /// both.
        /// </summary>
        private Elleza.IXRORIO.Service.DXDB.Entities.User ToDxEntity(Core.DataContracts.Tenants.User instance)
        {
            return new Elleza.IXRORIO.Service.DXDB.Entities.User()
            {
                userId = instance.UserId,
                userTypeId = instance.UserTypeId,
                userName = instance.UserName,
                userFirstName = instance.UserFirstName,
                userLastName = instance.UserLastName,
                userPassword = instance.UserPassword,
                plantId = instance.PlantId,
                companyEmail = instance.CompanyEmail,
                externalEmail = instance.ExternalEmail,
                mobilePhone = instance.MobilePhone,
                translationId = instance.TranslationId,
                statusId = instance.StatusId,
                isTempPassword = instance.IsTempPassword
            };
        }

        /// <summary>
        /// Falls back to the local UserDB when the service call fails, parsing id as an int.
        /// Exceptions in that fallback, such as a non-numeric id, are not caught and reach the
        /// caller.
        /// </summary>
        public User GetUser(string id)
        {
            try
            {
                IUserService _instance = ServiceContext.GetServiceChannel<IUserService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetUser(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                UserDB db = new UserDB();
                return ToEntity(db.GetUserByID(int.Parse(id)));
            }
        }

        /// <summary>
        /// Reverse of ToDxEntity, building the data contract from a local entity. A null entity
        /// throws on the first member access.
        /// </summary>
        private User ToEntity(Elleza.IXRORIO.Service.DXDB.Entities.User instance)
        {
            return new User()
            {
                UserId = instance.userId,
                UserTypeId = instance.userTypeId,
                UserName = instance.userName,
                UserFirstName = instance.userFirstName,
                UserLastName = instance.userLastName,
                UserPassword = instance.userPassword,
                PlantId = instance.plantId,
                CompanyEmail = instance.companyEmail,
                ExternalEmail = instance.externalEmail,
                MobilePhone = instance.mobilePhone,
                TranslationId = instance.translationId,
                StatusId = instance.statusId,
                IsTempPassword = instance.isTempPassword
            };
        }

        #region Const Services

        /// <summary>
        /// Uses the custom variable service's sync-specific GetAllCustomVariablesForSync; null on
        /// failure.
        /// </summary>
        public List<CustomVariable> GetAllCustomVariables()
        {
            try
            {
                ICustomVariableService _instance = ServiceContext.GetServiceChannel<ICustomVariableService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllCustomVariablesForSync();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        #endregion

        #region CustomVariableCurrent

        /// <summary>
        /// Sync call for current custom variable values on the same service contract; null on
        /// failure.
        /// </summary>
        public List<CustomVariableCurrent> GetAllCustomVariableCurrentForSync()
        {
            try
            {
                ICustomVariableService _instance = ServiceContext.GetServiceChannel<ICustomVariableService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllCustomVariableCurrentForSync();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        #endregion CustomVariableCurrent

        #region CardLayout
        /// <summary>
        /// The endpoint method is GetAllEquipmentWithCardLayouts on the ODI service contract; null
        /// on failure.
        /// </summary>
        public List<Equipment_ODIEquipmentCardLayout> GetAllDXODIEquipmentCardLayoutAssignments()
        {
            try
            {
                IODIService _instance = ServiceContext.GetServiceChannel<IODIService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                     return _instance.GetAllEquipmentWithCardLayouts();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// The endpoint method is GetAllODIEquipmentCardPositions on the ODI service contract; null
        /// on failure.
        /// </summary>
        public List<ODIEquipmentCardLayoutPosition> GetAllDXODIEquipmentCardLayoutPositions()
        {
            try
            {
                IODIService _instance = ServiceContext.GetServiceChannel<IODIService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllODIEquipmentCardPositions();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllEquipmentsStatusGroups on the equipment service contract; null on failure.
        /// </summary>
        public List<EquipmentStatusGroup> GetAllEquipmentsStatusGroups(){
            try
            {
                 IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllEquipmentsStatusGroups();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Returns EquipmentStatusGroup_EquipmentStatus rows from
        /// GetAllEquipmentsStatusAndStatusGroups; null on failure.
        /// </summary>
        public List<EquipmentStatusGroup_EquipmentStatus> GetAllEquipmentsStatusGroupsAndStatuses()
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllEquipmentsStatusAndStatusGroups();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Calls GetAllEquipmentStatusGroupAssignments on the equipment service contract; null on
        /// failure.
        /// </summary>
        public  List<EquipmentStatusGroupAssignment> GetAllEquipmentStatusGroupAssignments()
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {                   
                    
                    return _instance.GetAllEquipmentStatusGroupAssignments();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region ItemIdentifiers
        /// <summary>
        /// Calls GetAllItemIdentifiers on the item service contract; null on failure.
        /// </summary>
        public List<ItemIdentifier> GetAllItemIdentifiers()
        {
            try
            {
                IItemService _instance = ServiceContext.GetServiceChannel<IItemService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllItemIdentifiers();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Calls GetAllItemFormats on the item service contract; null on failure.
        /// </summary>
        public List<ItemFormat> GetAllItemFormats()
        {
            try
            {
                IItemService _instance = ServiceContext.GetServiceChannel<IItemService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllItemFormats();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Part Services
        /// <summary>
        /// Calls GetAllPartCountTypes on the part service contract; null on failure.
        /// </summary>
        public List<PartCountType> GetAllPartCountTypes()
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {

                    return _instance.GetAllPartCountTypes();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the part numbers to sync down for the given DX service.
        /// </summary>
        /// <returns></returns>
        public List<PartNumber> GetPartsForSync(string dxServiceID, bool isForced)
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    // isForced is sent as the text True or False produced by bool.ToString. The
                    // service answers with a compressed stream that ToDecompressedStream turns
                    // back into List<PartNumber>. UpdatePartNumberSyncTable sends data the other
                    // way with ToCompressedStream.
                    return _instance.GetPartsForSync(dxServiceID, isForced.ToString()).ToDecompressedStream<List<PartNumber>>();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Compresses the part number list into a stream and sends it with the service id; false on
        /// failure.
        /// </summary>
        public bool UpdatePartNumberSyncTable (string dxServiceID, List<string> partNumbers)
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    var memStream = partNumbers.ToCompressedStream();
                    return _instance.UpdatePartNumberSyncTable(dxServiceID, memStream);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }
        /// <summary>
        /// Calls GetCurrentEquipmentPartsIncludeWO on the part service contract for the given
        /// service id; null on failure.
        /// </summary>
        public List<CurrentEquipmentPart> GetCurrentEquipmentPartSync(string dxServiceID)
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetCurrentEquipmentPartsIncludeWO(dxServiceID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Calls GetCurrentEquipmentPartCountEvents for the given service id; null on failure.
        /// </summary>
        public List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEventSync(string dxServiceID)
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetCurrentEquipmentPartCountEvents(dxServiceID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// The work order number, operation and equipment name are passed through unchanged; null
        /// on failure.
        /// </summary>
        public List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEventWO(string p_workOrderNumber,string p_workOrderOperation,string p_equipmentName)
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetCurrentEquipmentPartCountEventsWO(p_workOrderNumber,p_workOrderOperation,p_equipmentName);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Calls GetAllPartCounts on the part service contract; null on failure.
        /// </summary>
        public List<PartCount> GetAllPartCounts()
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllPartCounts();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllPartCountGroups on the part service contract; null on failure.
        /// </summary>
        public List<PartCountGroup> GetAllPartCountGroups()
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllPartCountGroups();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        
        /// <summary>
        /// Calls GetAllPartCountGroupsPerPartCounts on the part service contract; null on failure.
        /// </summary>
        public List<PartCountGroup_PartCount> GetAllPartCountGroupsPerPartCounts()
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllPartCountGroupsPerPartCounts();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Calls GetAllPartCountGroupAssignments on the part service contract; null on failure.
        /// </summary>
        public List<PartCountGroupAssignment> GetAllPartCountGroupAssignments()
        {
            try
            {
                IPartService _instance = ServiceContext.GetServiceChannel<IPartService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllPartCountGroupAssignments();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion
        #region Implementation

        //create webrequest
        public HttpWebResponse PostWebRequest<T>(string methodURL, bool headerVars = true, string method = "GET", string xmlData = "")
        {
            // The URL is the base URL for contract T with methodURL appended as is; no separator
            // is added, so any slash has to come from one of the two parts. With headerVars true,
            // reading ConnectionString here can start a lazy login before this request is sent.
            HttpWebRequest httpWebRequest = WebRequest.Create(new Uri(ServiceContext.GetServiceURL<T>() + methodURL)) as HttpWebRequest;
            if (headerVars && null != httpWebRequest)
            {
                httpWebRequest.Headers.Add("ConnectionString", ConnectionString);
                httpWebRequest.Headers.Add("UserID", UserID.ToString());
            }
            return CreateWebRequest(method, xmlData, httpWebRequest);
        }

        //create webrequest objects
        private HttpWebResponse CreateWebRequest(string method, string xmlData, HttpWebRequest req)
        {
            // The content type is always JSON, even for GET. A body is written only when xmlData
            // is non-empty. ContentLength is the UTF-8 byte count, not the character count, so a
            // one-character string such as é gives 2. GetResponse throws WebException for error
            // status codes, so error replies arrive as exceptions rather than as a returned
            // response.
            req.Method = method;
            req.ContentType = "application/json; charset=utf-8";
            if (!string.IsNullOrEmpty(xmlData))
            {
                byte[] bytes = UTF8Encoding.UTF8.GetBytes(xmlData);
                req.ContentLength = bytes.Length;
                Stream outputStream = req.GetRequestStream();
                outputStream.Write(bytes, 0, bytes.Length);
                outputStream.Close();
            }
            return req.GetResponse() as HttpWebResponse;
        }

        //post webrequest so that we can process the response and return json object
        public T ProcessResponse<T>(HttpWebResponse resp) where T : class
        {

            // Reads the whole body as text, using UTF-8 unless a byte order mark indicates
            // otherwise, and deserializes it with FromJSON; an empty body yields null. Disposing
            // the reader closes the response stream.
            using (StreamReader streamReader = new StreamReader(resp.GetResponseStream()))
            {
                string data = streamReader.ReadToEnd();
                streamReader.Close();
                return FromJSON<T>(data);
            }

        }

        /// <summary>
        /// The text is re-encoded as UTF-16 bytes before deserialization.
        /// DataContractJsonSerializer's reader detects UTF-8 and UTF-16 input, so this works
        /// whatever the wire encoding was. Null or empty text returns null, and malformed JSON
        /// throws from ReadObject to the caller.
        /// </summary>
        public static T FromJSON<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            MemoryStream stream = new MemoryStream((UnicodeEncoding.Unicode.GetBytes(json)));
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            var obj = ser.ReadObject(stream) as T;
            stream.Close();
            return obj;
        }

        /// <summary>
        /// Serializes with DataContractJsonSerializer and decodes the UTF-8 bytes back to a string.
        /// A null object becomes an empty string, which CreateWebRequest treats as no body.
        /// </summary>
        public static string ToJSON<T>(T obj) where T : class
        {
            if (obj == null)
                return "";
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, obj);
            string sJSON = UTF8Encoding.UTF8.GetString(stream.ToArray());
            stream.Close();
            return sJSON;
        }

        /// <summary>
        /// Performs the same steps as ToJSON and returns the same text. The login request in
        /// GetLoginResponseFromAccountServiceForWPFApp is serialized with this one.
        /// </summary>
        public static string ToJSONUTF8<T>(T obj) where T : class
        {
            if (obj == null)
                return "";
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, obj);
            string sJSON = UTF8Encoding.UTF8.GetString(stream.ToArray());
            stream.Close();
            return sJSON;
        }

        // This exists in the Service layer also - this prevents the DX Service application from requiring
        // a dependency on the WcfRestExceptionHelper from Service layer.

        public static string ProcessException(Exception ex)
        {

             // Passes the exception to WcfRestExceptionHelper with two callbacks and returns the
             // message set by whichever one runs: the Message of an ErrorData service fault, or
             // the full ToString of any other exception, depending on how the helper classifies
             // it. If neither callback runs, the result is an empty string. This returned text
             // becomes the message of the new Exception thrown by the rethrowing wrappers.
             string message = "";
             WcfRestExceptionHelper<ErrorData>.HandleRestServiceError(
                 ex,
                 serviceFault =>
                 {
                     message = serviceFault.Message;
                         DXLogger.Error(message, "");
                     DXLogger.Exception(ex, "");
                     //handle soap service faulty exceptions
                     return;
                 },
                 exception =>
                 {
                     message = exception.ToString();
                     DXLogger.Exception(exception, "");
                     //handle other exceptions.
                     return;
                 });
            //handle exceptions raised on the client side - timeouts, connectivity issues.
            return message;
         
        }


        #endregion

        #region ConfigurableDispatcher


        #region ShiftGroup Service

        /// <summary>
        /// Calls GetAllShiftGroups on the shift service contract; null on failure.
        /// </summary>
        public List<ShiftGroup> GetAllShiftGroups()
        {
            try
            {
                IShiftService _instance = ServiceContext.GetServiceChannel<IShiftService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllShiftGroups();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Shift Service

        /// <summary>
        /// Calls GetAllShifts on the shift service contract; null on failure.
        /// </summary>
        public List<Shift> GetAllShifts()
        {
            try
            {
                IShiftService _instance = ServiceContext.GetServiceChannel<IShiftService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllShifts();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Equipment _ ShiftGroup
        /// <summary>
        /// The endpoint method is GetAllEquipmentByShiftGroups; null on failure.
        /// </summary>
        public List<Equipment_ShiftGroup> GetAllEquipment_ShiftGroup()
        {
            try
            {
                IShiftService _instance = ServiceContext.GetServiceChannel<IShiftService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllEquipmentByShiftGroups();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Shift Breaks
        /// <summary>
        /// The endpoint method is GetAllShiftBreaksWithShiftHours, which differs from this
        /// wrapper's name; null on failure.
        /// </summary>
        public List<ShiftBreak> GetAllShiftBreaks()
        {
            try
            {
                IShiftService _instance = ServiceContext.GetServiceChannel<IShiftService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllShiftBreaksWithShiftHours();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        #endregion

        #region Shift Hour
        /// <summary>
        /// Calls GetAllShiftHours on the shift service contract; null on failure.
        /// </summary>
        public List<ShiftHour> GetAllShiftHours()
        {
            try
            {
                IShiftService _instance = ServiceContext.GetServiceChannel<IShiftService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllShiftHours();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        #endregion


        #endregion

        #region CustomCommand Definition
        /// <summary>
        /// Calls GetAllCustomCommands on the custom command service contract; null on failure.
        /// </summary>
        public List<CustomCommand> GetAllCustomCommands()
        {
            try
            {
                ICustomCommandService _instance = ServiceContext.GetServiceChannel<ICustomCommandService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllCustomCommands();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllCustomCommandAssignments on the same contract; null on failure.
        /// </summary>
        public List<CustomCommandAssignment> GetAllCustomCommandAssignments()
        {
            try
            {
                ICustomCommandService _instance = ServiceContext.GetServiceChannel<ICustomCommandService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllCustomCommandAssignments();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Passes the DX service id through to the custom command service unchanged; null on
        /// failure.
        /// </summary>
        public List<CustomCommandNotes> GetAllCurrentCustomCommandNotes(string p_dxServiceId)
        {
            try
            {
                ICustomCommandService _instance = ServiceContext.GetServiceChannel<ICustomCommandService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllCurrentCustomCommandNotes(p_dxServiceId);

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region TMAC Fields
        /// <summary>
        /// Calls GetAllTMACFields on the TMAC field service contract; null on failure.
        /// </summary>
        public List<TMACField> GetAllTMACFields()
        {
            try
            {
                ITMACFieldService _instance = ServiceContext.GetServiceChannel<ITMACFieldService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllTMACFields();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region TMAC Current Status_
        /// <summary>
        /// Calls GetAllTMACCurrentStatuses on the TMAC current status service contract; null on
        /// failure.
        /// </summary>
        public List<TMACCurrentStatus> GetAllTMACCurrentStatuses()
        {
            try
            {
               ITMACCurrentStatusService _instance = ServiceContext.GetServiceChannel<ITMACCurrentStatusService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllTMACCurrentStatuses();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion



        #region Equipment Process_

        /// <summary>
        /// The endpoint method is GetDxAllEquipmentProcesses on the equipment process service
        /// contract; null on failure.
        /// </summary>
        public List<EquipmentProcess> GetAllEquipmentProcesses()
        {
            try
            {
                IEquipmentProcessService _instance = ServiceContext.GetServiceChannel<IEquipmentProcessService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetDxAllEquipmentProcesses();

                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion
        #region DX Service

        //so that we wait until our last transactional database write is committed in the service, then return true.
        //ixrorioDX has to wait for this action to complete before it proceeds or it can get the wrong true/false answer based on 
        //the race condition of whether the service has updated the activating server's db.
        public bool CheckRequestLogs(string id)
        {
            // Returns false both when the service answers false and when the call fails, so a
            // connectivity problem looks the same as a negative answer.
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {                  
                    return _instance.CheckRequestLogs(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Same false-on-failure handling; the id is passed through unchanged.
        /// </summary>
        public bool UpdateRequestLogs(string id)
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.UpdateRequestLogs(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends all equipment ids in one call; false on failure.
        /// </summary>
        public bool UpdateEquipmentRequestLogs(List<string> ids)
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.UpdateEquipmentRequestLogs(ids);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// The DX service id defaults to an empty string when omitted and is passed to the service
        /// as is; failures are logged and dropped.
        /// </summary>
        public void ClearMTCRequest(ICollection<int> p_equipmentIDs, string p_DXServiceID = "")
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    _instance.ClearMTCRequest(p_equipmentIDs, p_DXServiceID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// Returns false on failure, the same value as a negative answer from the service.
        /// </summary>
        public bool CheckRestartDxServices(string id)
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {           
                    return _instance.CheckRestartDxServices(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Calls UpdateRestartDxServices for the id; false on failure.
        /// </summary>
        public bool UpdateRestartDxServices(string id)
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.UpdateRestartDxServices(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends the restart value as a string exactly as supplied; false on failure.
        /// </summary>
        public bool UpdateRestartDxServicesToValue(string id, string restartDxServicesValue)
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.UpdateRestartDxServicesToValue(id, restartDxServicesValue);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Calls ClearDxServiceLogFlags for the id; false on failure.
        /// </summary>
        public bool ClearDxServiceLogFlags(string id)
        {
            try
            {
                IDxService _instance = ServiceContext.GetServiceChannel<IDxService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.ClearDxServiceLogFlags(id);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }
        #endregion

        #region Ideal Time Services

        /// <summary>
        /// Same pattern as GetPartsForSync for ideal times: isForced is sent as True or False text,
        /// and the compressed reply is decompressed into List&lt;IdealTime&gt;.
        /// </summary>
        public List<IdealTime> GetIdealTimesForSync(string dxServiceID, bool isForced)
        {
            try
            {
                IIdealTimeService _instance = ServiceContext.GetServiceChannel<IIdealTimeService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                   return _instance.GetIdealTimesForSync(dxServiceID, isForced.ToString()).ToDecompressedStream<List<IdealTime>>();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Counterpart of GetIdealTimesForSync: compresses the list of strings into a stream and
        /// uploads it with the service id; false on failure.
        /// </summary>
        public bool UpdateIdealTimeSyncTable(string dxServiceID, List<string> idealTimes)
        {
            try
            {
                IIdealTimeService _instance = ServiceContext.GetServiceChannel<IIdealTimeService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    var memStream = idealTimes.ToCompressedStream();
                    return _instance.UpdateIdealTimeSyncTable(dxServiceID, memStream);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }

        /// <summary>
        /// Asks the service to populate default ideal times. Nothing is returned, and failures are
        /// only logged.
        /// </summary>
        public void PopulateDefaultIdealTimes()
        {
            try
            {
                IIdealTimeService _instance = ServiceContext.GetServiceChannel<IIdealTimeService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    _instance.PopulateDefaultIdealTimes();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        #endregion

        #region Communication
        /// <summary>
        /// The return type is written in full because this file has no alias for Communication;
        /// null on failure.
        /// </summary>
        public List<Core.DataContracts.Tenants.Communication> GetAllCommunication()
        {
            try
            {
                ICommunicationService _instance = ServiceContext.GetServiceChannel<ICommunicationService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllCommunication();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region EquipmentCommunication
        /// <summary>
        /// Calls GetAllEquipmentCommunication on the communication service contract; null on
        /// failure.
        /// </summary>
        public List<EquipmentCommunication> GetAllEquipmentCommunication()
        {
            try
            {
                ICommunicationService _instance = ServiceContext.GetServiceChannel<ICommunicationService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllEquipmentCommunication();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region EquipmentCommunicationSetting
        /// <summary>
        /// Calls GetAllEquipmentCommunicationSettings on the same contract; null on failure.
        /// </summary>
        public List<EquipmentCommunicationSetting> GetAllEquipmentCommunicationSettings()
        {
            try
            {
                ICommunicationService _instance = ServiceContext.GetServiceChannel<ICommunicationService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllEquipmentCommunicationSettings();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Passes the numeric service id to GetEquipCommSettingsForScriptMigration; null on
        /// failure.
        /// </summary>
        public List<EquipmentCommunicationSetting> GetEquipCommSettingsForScriptMigration(int p_serviceID)
        {
            try
            {
                ICommunicationService _instance = ServiceContext.GetServiceChannel<ICommunicationService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetEquipCommSettingsForScriptMigration(p_serviceID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion 

        #region CertificateStore
        /// <summary>
        /// The service result is copied with ToList. A null result makes ToList throw inside the
        /// try, which also ends in null.
        /// </summary>
        public List<CertificateStore> GetCertificateStore()
        {
            try
            {
                ISecurityService _instance = ServiceContext.GetServiceChannel<ISecurityService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllCertificates().ToList();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the CertificateStore sent back by the service; null on failure.
        /// </summary>
        public CertificateStore CreateCertificate(CertificateStore p_oInstance)
        {
            try
            {
                ISecurityService _instance = ServiceContext.GetServiceChannel<ISecurityService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                return _instance.CreateCertificate(p_oInstance);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        #endregion

        #region File 
        /// <summary>
        /// Treats both an empty connection string and any failure as true, so when the account
        /// service or this call is unavailable the caller sees the scripts as already migrated.
        /// Reading ConnectionString for the check can itself start a login first.
        /// </summary>
        public bool HasSvcMigratedScripts(int p_svcID)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ConnectionString))
                {
                    DXLogger.Error("Empty connection string in HasSvcMigratedScripts. Will not migrate scripts.", "");
                    DXLogger.Debug("Empty connection string in HasSvcMigratedScripts. Will not migrate scripts.", "");
                    return true;
                }

                IDXFileService _instance = ServiceContext.GetServiceChannel<IDXFileService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.HasSvcMigratedScripts(p_svcID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return true;
            }
        }

        /// <summary>
        /// Calls GetFilesByType with the type string unchanged; null on failure.
        /// </summary>
        public List<DxFile> GetFilesByType(string p_fileType)
        {
            try
            {
                IDXFileService _instance = ServiceContext.GetServiceChannel<IDXFileService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetFilesByType(p_fileType);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Equipment Setting
        /// <summary>
        /// Sends the setting to the communication service; failures are logged and dropped.
        /// </summary>
        public void UpdateEquipmentCommunicationSetting(EquipmentCommunicationSetting p_ecs)
        {
            try
            {
                ICommunicationService _instance = ServiceContext.GetServiceChannel<ICommunicationService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    _instance.UpdateEquipmentCommunicationSetting(p_ecs);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        #endregion

        #region File
        /// <summary>
        /// Returns the service's integer result, or 0 on failure.
        /// </summary>
        public int UpdateFile(DxFile p_dxfile)
        {
            try
            {
                IDXFileService _instance = ServiceContext.GetServiceChannel<IDXFileService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.UpdateFile(p_dxfile);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return 0;
            }
        }

        /// <summary>
        /// Sends the service id and state string; failures are logged and dropped.
        /// </summary>
        public void UpdateScriptMigration(int p_svcID, string p_state)
        {
            try
            {
                IDXFileService _instance = ServiceContext.GetServiceChannel<IDXFileService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                     _instance.UpdateScriptMigration(p_svcID, p_state);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        #endregion

        #region OEE Expression Engine 
        /// <summary>
        /// The equipment id list goes out as is, and the reply is a compressed stream decompressed
        /// into List&lt;EquipmentCommandConfiguration&gt;; null on failure.
        /// </summary>
        public List<EquipmentCommandConfiguration> GetEquipmentCommandConfigurations(List<int> p_equipmentIds)
        {
            try
            {
                IExpressionService _instance = ServiceContext.GetServiceChannel<IExpressionService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetEquipmentConfigurationStream(p_equipmentIds).ToDecompressedStream< List<EquipmentCommandConfiguration>>();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetAllExpressions on the expression service contract; null on failure.
        /// </summary>
        public List<Expression> GetAllExpressions()
        {
            try
            {
                IExpressionService _instance = ServiceContext.GetServiceChannel<IExpressionService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllExpressions();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Security POC
        /// <summary>
        /// This and the next two account-service calls use the channel without opening a
        /// ServiceContext scope; the account is identified only by the argument. A null service
        /// result makes ToList throw, which also ends in null.
        /// </summary>
        public List<AccountBinarySetting> GetAccountBinarySecSettings(string p_sAccountNumber)
        {
            try
            {
                IAccountService _instance = ServiceContext.GetServiceChannel<IAccountService>(false);

                return _instance.GetSecuritySettingsForAccountNumber(p_sAccountNumber).ToList();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// No ServiceContext scope and no account argument; the result is copied with ToList, and
        /// null is returned on failure.
        /// </summary>
        public List<GlobalBinarySetting> GetGlobalSecBinarySettings()
        {
            try
            {
                IAccountService _instance = ServiceContext.GetServiceChannel<IAccountService>(false);
                return _instance.GetGlobalSecuritySettings().ToList();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Passes the account id and settings list through without a ServiceContext scope; false on
        /// failure.
        /// </summary>
        public bool ReplaceSecuritySettingsForAccount(string p_sAccountId, IList<AccountBinarySetting> p_lstSettings)
        {
            try
            {
                IAccountService _instance = ServiceContext.GetServiceChannel<IAccountService>(false);
                return _instance.ReplaceSecuritySettingsForAccount(p_sAccountId,p_lstSettings);
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }
        #endregion

        #region File
        /// <summary>
        /// Calls GetFileByID with the numeric id; null on failure.
        /// </summary>
        public DxFile GetFileByID(int p_fileID)
        {
            try
            {
                IDXFileService _instance = ServiceContext.GetServiceChannel<IDXFileService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetFileByID(p_fileID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion File

        #region TableSync

        /// <summary>
        /// Returns an empty list on failure, like GetAllActiveDxServices, so a failed call looks
        /// like an empty result.
        /// </summary>
        public  List<TableSync> GetTableSyncByServiceId(string serviceId)
        {
            try
            {
                ITableSyncService endpoint = ServiceContext.GetServiceChannel<ITableSyncService>(false);

                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.GetTableSyncByServiceId(serviceId);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return new List<TableSync>();
            }
        }

        /// <summary>
        /// Sends the items to delete in one call; false on failure.
        /// </summary>
        public  bool DeleteTableSync(List<TableSync> items)
        {
            try
            {
                ITableSyncService endpoint = ServiceContext.GetServiceChannel<ITableSyncService>(false);

                using (new ServiceContext(endpoint, ConnectionString, UserID))
                {
                    return endpoint.DeleteTableSync(items);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return false;
            }
        }
        #endregion

        #region WorkOrders
        /// <summary>
        /// Calls GetWorkOrdersForSync for the service id; null on failure.
        /// </summary>
        public List<WorkOrder> GetWorkOrdersForSync(string dxServiceID)
        {
            try
            {
                IWorkOrderService _instance = ServiceContext.GetServiceChannel<IWorkOrderService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetWorkOrdersForSync(dxServiceID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetWorkOrdersProjectedFinishForSync for the service id; null on failure.
        /// </summary>
        public List<WorkOrderProjectedFinishData> GetWorkOrdersProjectedFinishForSync(string dxServiceID)
        {
            try
            {
                IWorkOrderService _instance = ServiceContext.GetServiceChannel<IWorkOrderService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetWorkOrdersProjectedFinishForSync(dxServiceID);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls GetWorkOrderToValidate with the number unchanged; null on failure.
        /// </summary>
        public WorkOrder GetWorkOrderToValidate(string p_workOrderNumber)
        {
            try
            {
                IWorkOrderService _instance = ServiceContext.GetServiceChannel<IWorkOrderService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetWorkOrderToValidate(p_workOrderNumber);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// The number, operation and equipment name are passed through unchanged; null on failure.
        /// </summary>
        public WorkOrderOperation GetWorkOrderOperationToValidate(string p_workOrderNumber, string p_workOrderOperation, string p_equipmentName)
        {
            try
            {
                IWorkOrderService _instance = ServiceContext.GetServiceChannel<IWorkOrderService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetWorkOrderOperationToValidate(p_workOrderNumber,p_workOrderOperation,p_equipmentName);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        
        #endregion

        #region Logging - Connectivity Event

        /// <returns></returns>
        public List<DxServiceLogSetting> GetDxServiceLogSettingsForSync()
        {
            // The endpoint method is GetAllDxServiceLogSettings on the equipment service contract;
            // null on failure.
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);

                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllDxServiceLogSettings();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        /// <summary>
        /// The int service id is sent as its decimal string form; null on failure.
        /// </summary>
        public List<ConnectivityEvent> GetMostRecentConnectivityEvents(int dxServiceId)
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);

                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetMostRecentConnectivityEvents(dxServiceId.ToString());
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <param name="dxServiceId"></param>
        /// <returns></returns>
        public List<CurrentConnectivityEvent> GetCurrentConnectivityEvents(int dxServiceId)
        {
            // Same string conversion of the service id as GetMostRecentConnectivityEvents; null on
            // failure.
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);

                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetCurrentConnectivityEvents(dxServiceId.ToString());
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }


        /// <summary>
        /// The connectivity type is sent as its decimal string form; null on failure.
        /// </summary>
        public List<ConnectivityEvent> GetMostRecentConnectivityEventsByType(int p_connectivityType)
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);

                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetMostRecentConnectivityEventsByType(p_connectivityType.ToString());
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Scheduled Downtime

        /// <summary>
        /// The endpoint method is GetAvailableScheduledDowntimesForSync; null on failure.
        /// </summary>
        public List<ScheduledDowntime> GetScheduledDowntimesForSync()
        {
            try
            {
                IScheduledDowntimeService _instance = ServiceContext.GetServiceChannel<IScheduledDowntimeService>(false);

                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAvailableScheduledDowntimesForSync();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Constants
        /// <summary>
        /// Calls GetAllConstants on the constants service contract; null on failure.
        /// </summary>
        public List<Constant> GetConstants()
        {
            try
            {
                IConstantsService _instance = ServiceContext.GetServiceChannel<IConstantsService>(false);

                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllConstants();
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Equipment
        /// <summary>
        /// Calls GetAllDxEquipmentSetting for the service id; null on failure.
        /// </summary>
        public List<EquipmentSetting> GetAllDxEquipmentSetting(string p_serviceId)
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllDxEquipmentSetting(p_serviceId);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        /// <summary>
        /// Returns the option string from the service, or null on failure.
        /// </summary>
        public string GetToolOffsetOption(string p_equipmentId)
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetToolOffsetOption(p_equipmentId);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Note
        /// <summary>
        /// Calls GetAllDxNoteHistory for the service id; null on failure.
        /// </summary>
        public List<NoteHistoryData> GetAllDxNoteHistory(string p_serviceId)
        {
            try
            {
                IEquipmentService _instance = ServiceContext.GetServiceChannel<IEquipmentService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllDxNoteHistory(p_serviceId);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region AlarmHistory
        /// <summary>
        /// Calls GetAllDxActiveAlarms on the alarm service contract for the service id; null on
        /// failure.
        /// </summary>
        public List<ActiveAlarms> GetAllDxActiveAlarms(string p_serviceId)
        {
            try
            {
                IAlarmService _instance = ServiceContext.GetServiceChannel<IAlarmService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetAllDxActiveAlarms(p_serviceId);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }
        #endregion

        #region Device Heartbeat

        /// <summary>
        /// Sends all device heartbeats in one call; failures are logged and dropped.
        /// </summary>
        public void UpdateDevicesHeartBeat(List<Device> p_devices)
        {
            try
            {
                IDeviceService _instance = ServiceContext.GetServiceChannel<IDeviceService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                     _instance.UpdateDevicesHeartBeat(p_devices);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// The endpoint method is GetDxDeviceEquipmentData; null on failure.
        /// </summary>
        public List<DeviceEquipmentData> GetDeviceEquipmentData(List<Device> p_devices)
        {
            try
            {
                IDeviceService _instance = ServiceContext.GetServiceChannel<IDeviceService>(false);
                using (new ServiceContext(_instance, ConnectionString, UserID))
                {
                    return _instance.GetDxDeviceEquipmentData(p_devices);
                }
            }
            catch(Exception ex)
            {
                ProcessException(ex);
                return null;
            }
        }

        #endregion
    }

}
