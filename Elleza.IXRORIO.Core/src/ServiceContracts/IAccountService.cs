/*
 * Defines the web-HTTP routes for logins, password resets, account lookups, licenses, per-account
 * and global security settings, usage and authentication logging, global and external settings,
 * active-download tracking and an accounting email. An operation's body style decides how its
 * parameters travel. A single body parameter can be sent bare, while the operations here with two
 * body parameters use a wrapped style. Values named in a URI template come from the path as
 * strings. Only some routes set RequestFormat or ResponseFormat to JSON; the rest use the
 * attribute defaults.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IAccountService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "login", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        LoginResponse Login(LoginRequest request);
        [OperationContract]
        [WebInvoke(UriTemplate = "login/web", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        LoginResponse LoginWeb(LoginRequest request);
        /// <summary>
        /// emailAddress is bound from the path segment, which is why it must be a string. The
        /// LoginRequest is the single Bare body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "passwordreset/web/{emailAddress}", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        PasswordResetResponse PasswordResetWeb(string emailAddress, LoginRequest request);

        /// <summary>
        /// Two body parameters force the Wrapped style, so the body must carry id and
        /// encryptedLicense as named members. The bool result comes back wrapped as well.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "updateLicense", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateLicense( int id, string encryptedLicense);

        /// <summary>
        /// The only input is the path segment. On this GET, Wrapped affects only the response,
        /// which arrives inside an element named for the operation's result.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "getAccountLicense/{accountNumber}", BodyStyle = WebMessageBodyStyle.Wrapped)]
        AccountLicenseData GetAccountLicense( string accountNumber);

        [OperationContract]
        [WebInvoke(UriTemplate = "updateAccountLicense", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        AccountLicenseData UpdateAccountLicense(AccountLicenseData accountLicenseData);

        [OperationContract]
        [WebInvoke(UriTemplate = "validateAccount", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        LoginResponse ValidateAccount(LoginRequest request);

        /// <summary>
        /// The body style defaults to Bare, so the int id is the entire POST body and the caller
        /// sends a bare number rather than an object.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "getAccount", Method = "POST")]
        Elleza.IXRORIO.Core.DataContracts.Main.AccountTable GetAccount(int id);

        /// <summary>
        /// FindAccount and FindAccountId take the same input and return the same type. Their routes
        /// differ, and each result comes back wrapped.
        /// </summary>
        [OperationContract]
        [WebGet( UriTemplate = "findAccount/{accountNumber}", BodyStyle = WebMessageBodyStyle.Wrapped)]
        int FindAccount(string accountNumber);

        [OperationContract]
        [WebGet( UriTemplate = "findAccountId/{accountNumber}", BodyStyle = WebMessageBodyStyle.Wrapped)]
        int FindAccountId(string accountNumber);

        [OperationContract]
        [WebGet( UriTemplate = "/global" )]        
        IList<GlobalBinarySetting> GetGlobalSecuritySettings( );
        
        /// <summary>
        /// Unlike the byacctnum route below, this route takes the numeric account id as a bare int
        /// body.
        /// </summary>
        [OperationContract]
        [ WebInvoke( UriTemplate = "/setting/security", Method = "POST" )]        
        IList<AccountBinarySetting> GetSecuritySettingsForAccount( int p_nAccountId );


        [OperationContract]
        [WebInvoke(UriTemplate = "/setting/security/byacctnum", Method = "POST")]
        IList<AccountBinarySetting> GetSecuritySettingsForAccountNumber(string p_sAccountId);

        /// <summary>
        /// id comes from the URI, so it is a string even though GetSecuritySettingsForAccount takes
        /// an int. The settings list is the Bare body.
        /// </summary>
        [OperationContract]
        [ WebInvoke( UriTemplate = "/setting/security/update/{id}", Method = "POST" ) ]        
        bool ReplaceSecuritySettingsForAccount( string id, IList<AccountBinarySetting> p_lstSettings );


        [OperationContract]
        [WebInvoke( UriTemplate = "insertAppUsage", Method = "POST" )]
        void InsertAppUsage( AppUsageRequest p_appUsageRequest );

        /// <summary>
        /// Two body parameters need WrappedRequest. The request names both members, while the void
        /// response is unaffected. The C# default of true serves only callers compiling against
        /// this interface, not the serializer that reads the HTTP body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "insertAuthenticationLog", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void InsertAuthenticationLog( AuthenticationLog p_authenticationLog, bool p_bSuccess = true );

        [OperationContract]
        [WebInvoke(UriTemplate = "/globalSetting/get", Method = "POST")]
        GlobalSetting GetGlobalSetting(string settingName);

        /// <summary>
        /// WrappedRequest with one parameter means the GlobalSetting must be nested under a member
        /// named p_setting in the request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/globalSetting/set", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        bool SetGlobalSetting( GlobalSetting p_setting );

        /// <summary>
        /// A GET with no inputs that returns a bare int.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/activeDownloadsCount/get")]
        int GetActiveDownloadsCount();

        [OperationContract]
        [WebInvoke(UriTemplate = "/activeDownload/create", Method ="POST")]
        bool InsertActiveDownload( ActiveDownload instance );

        [OperationContract]
        [WebInvoke( UriTemplate = "/activeDownload/delete", Method = "POST" )]
        bool DeleteActiveDownloadByMACType( ActiveDownload instance );

        /// <summary>
        /// The setting key is sent as a bare string body. DeleteExternalSetting below takes its key
        /// the same way.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/externalSettings/get", Method = "POST")]
        ExternalSetting GetExternalSetting(string p_settingKey);

        [OperationContract]
        [WebInvoke(UriTemplate = "/externalSettings/set", Method = "POST")]
        bool SetExternalSetting(ExternalSetting p_setting);

        [OperationContract]
        [WebInvoke(UriTemplate = "/externalSettings/delete", Method = "POST")]
        bool DeleteExternalSetting(string p_settingKey);

        [OperationContract]
        [WebInvoke(UriTemplate = "/SendAccountingEmail", Method = "POST")]
        bool SendAccountingEmail(string accountNumber);
    }
}
