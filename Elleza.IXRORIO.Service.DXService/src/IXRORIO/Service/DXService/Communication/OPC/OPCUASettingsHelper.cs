/*
 * Converts OPC UA connection settings between the key lists stored for an equipment communication
 * and the object dictionary a connection is opened with, and loads the certificates and password
 * that connection needs. LoadOPCConnectionSettings reads the stored list. It either rebuilds the
 * endpoint description from that list or asks a discovery broker for one, then adds the client
 * certificate, the trusted certificates and the decrypted password. When the broker supplied the
 * endpoint, it reports that through an out flag and hands out the global key used for the
 * password. A caller can pass both to SaveOPCUASettings, which flattens the dictionary with
 * FromOPCUASettings or FilterCommunicationSettings and merges it into the stored setting over the
 * REST client. Before any certificate is read, AddCertsAndReturnSettingsIfNecessary creates and
 * uploads account certificate settings when the minimum set is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Elleza.IXRORIO.Service.OPC;
using Elleza.IXRORIO.Service.OPC.UA;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Service.DXDB.Entities;
using CertificateStore = Elleza.IXRORIO.Service.DXDB.Entities.CertificateStore;
using Constants = Elleza.IXRORIO.Service.DXCommon.Constants;
using EquipmentCommunication = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentCommunication;
using EquipmentCommunicationSetting = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentCommunicationSetting;

using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;

using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.DataContracts.Main;

using Elleza.IXRORIO.Security;

using Opc.Ua;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Security.Certificates;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Elleza.IXRORIO.Service.DXCommon;
using System.Threading.Tasks;


namespace Elleza.IXRORIO.Service.DXService.Communication.OPC
{
    /// <summary>
    /// Has only static members and keeps no state between calls; everything it reads or writes goes
    /// through SecurityDB, SettingDB and RestClient.Current.
    /// </summary>
    public class OPCUASettingsHelper
    {
        private static readonly string PRODUCT_NAME = "Elleza DataXchange";

        /// <summary>
        /// Builds the dictionary a connection is opened with, keyed by OPCConnectionSetting names.
        /// A null p_dicEndpoint is allowed: every lookup then gives null, so the broker is asked
        /// with an empty request. p_bUpdateOPCUASettings is true only when the broker answered, and
        /// p_oGPfk is set only when a password was found; both fit the matching parameters of
        /// SaveOPCUASettings.
        /// </summary>
        public static Dictionary<string, object> LoadOPCConnectionSettings(Dictionary<string, string> p_dicEndpoint,
            IOPCDiscoverable p_oBroker, out bool p_bUpdateOPCUASettings, out X509Certificate2 p_oGPfk)
        {
            var dic = new Dictionary<string, object>();
            // desc stays null when there is neither a stored description nor a discovered one, and
            // it is still added to the result under its key.
            EndpointDescriptionString desc = null;
            // Cleared up front, so it stays false on every path except a broker answer with at
            // least one endpoint.
            p_bUpdateOPCUASettings = false;

            //make to connection settings
            var sReqUri = p_dicEndpoint != null ? p_dicEndpoint.FirstOrDefault(x => x.Key.Equals(VPLCConnectionKey.uri.ToString(), StringComparison.CurrentCultureIgnoreCase) ||
                                                                                        x.Key.Equals(OPCUASettings.URI.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value
                                                                : null;

            // Each lookup compares keys ignoring case and takes the first match; with no match,
            // FirstOrDefault yields a default pair whose Value is null. The URI and security mode
            // accept either the VPLCConnectionKey name or the OPCUASettings name, so a key of
            // "uri" or "URI" matches. The policy id and password are looked up under the
            // VPLCConnectionKey name alone.
            var sReqSecMode = p_dicEndpoint != null ? p_dicEndpoint.FirstOrDefault(x => x.Key.Equals(VPLCConnectionKey.PLCSecurityMode.ToString(), StringComparison.CurrentCultureIgnoreCase) ||
                                                                                        x.Key.Equals(OPCUASettings.SecurityMode.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value
                                                                : null;

            var sReqSecProfile = p_dicEndpoint != null ? p_dicEndpoint.FirstOrDefault(x => x.Key.Equals(VPLCConnectionKey.PLCSecurityPolicyId.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value
                                                                       : null;

            var sReqPassword = p_dicEndpoint != null ? p_dicEndpoint.FirstOrDefault(x => x.Key.Equals(VPLCConnectionKey.PLCEndpointPassword.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value
                                                                             : null;

            // A non-empty PLCEndpointDescription value selects the first branch, and then no
            // discovery happens at all; the whole input dictionary is handed to
            // ConvertToEndpointDescriptionString, not just that one value.
            if (!string.IsNullOrEmpty(p_dicEndpoint != null ? p_dicEndpoint.FirstOrDefault(x => x.Key.Equals(VPLCConnectionKey.PLCEndpointDescription.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value
                                                            : null))

            {
                //we use the endpoint description from the configurator to build the connections string
                desc = p_dicEndpoint.ConvertToEndpointDescriptionString();
            }
            else
            {
                //use the settings from the connection's c'tor - backward compatibility!
                var dicReqEndpoint = new Dictionary<string, string>();
                // The request uses OPCUASettings key names and carries only values that are
                // present, so a missing URI or mode leaves its key out instead of sending an empty
                // string.
                if (!string.IsNullOrEmpty(sReqUri))
                {
                    dicReqEndpoint.Add(OPCUASettings.URI.ToString(), sReqUri);
                }

                if (!string.IsNullOrEmpty(sReqSecMode))
                {
                    dicReqEndpoint.Add(OPCUASettings.SecurityMode.ToString(), sReqSecMode);
                }

                if (!string.IsNullOrEmpty(sReqSecProfile))
                {
                    dicReqEndpoint.Add(OPCUASettings.SecurityPolicyId.ToString(), sReqSecProfile);
                }

                if (!string.IsNullOrEmpty(sReqPassword))
                {
                    dicReqEndpoint.Add(OPCUASettings.Password.ToString(), sReqPassword);
                }

                var result = p_oBroker.Discover(dicReqEndpoint);

                // Only the first discovered endpoint is used, and only if it is an
                // EndpointDescriptionString; another type leaves desc null. The flag depends on
                // the count alone, so it is set in that case as well.
                if (result != null && result.Count > 0)
                {
                    desc = result[0] as EndpointDescriptionString;
                    p_bUpdateOPCUASettings = true;
                }
            }

            //append the generated connectionstring to the collection
            dic.Add(OPCConnectionSetting.EndpointDescriptionString.ToString(), desc);

            //load the certificate settings from DB

            Dictionary<string, byte[]> dicGlobalSettings = SecurityDB.GetGlobalSettingsAsDictionary();
            // DecryptPwrd and GetGlobalPfk below both read the global settings, so a missing or
            // empty set stops the load with an ApplicationException before any certificate work.
            if (dicGlobalSettings == null || !dicGlobalSettings.Any())
            {
                throw new System.ApplicationException("No global settings found!");
            }

            var dicAcctSettings = SecurityDB.GetAccountSettingsAsDictionary();
            // Order matters here. Missing certificate settings are created and uploaded first, and
            // the task is waited on synchronously through Result. Only then are the passwords in
            // the returned account settings decrypted with the global settings, before GetCipher
            // and GetPri read them.
            dicAcctSettings = AddCertsAndReturnSettingsIfNecessary(dicAcctSettings, dicGlobalSettings, Constants.PRODUCT_NAME).Result;
            SecurityHelper.DecryptPwrd(dicGlobalSettings, dicAcctSettings);

            // The cipher is passed to GetPri together with the setting name of the client key to
            // read.
            var cipher = SecurityHelper.GetCipher(dicAcctSettings);

            // The client certificate follows the endpoint's policy: ClientPfx256 when the
            // description reports a 256 policy, otherwise ClientPfx.
            X509Certificate2 oCert = desc.Is256Policy ? SecurityHelper.GetPri(dicAcctSettings, cipher, SecurityHelper.SettingName.ClientPfx256) :
                                                        SecurityHelper.GetPri(dicAcctSettings, cipher, SecurityHelper.SettingName.ClientPfx);

            dic.Add(OPCConnectionSetting.X509Certificate2.ToString(), oCert);

            // Each entry of the certificate store becomes an X509Certificate2 through
            // toX509Certificate, and the whole list is added as the trusted certificates.
            var lstStoreCerts = new SecurityDB().GetCertificateStore().ConvertAll(toX509Certificate);
            dic.Add(OPCConnectionSetting.TrustedCertificates.ToString(), lstStoreCerts);

            //backward compatibility
            if (!string.IsNullOrEmpty(sReqSecProfile))
            {
                // The requested policy id is added only when the input held a non-empty one.
                dic.Add(OPCConnectionSetting.RequestedSecurityPolicyId.ToString(), sReqSecProfile);
            }

            // The password is searched under the VPLC key it is stored with and under the
            // OPCUASettings key. The value must be Base64 text, or FromBase64String throws a
            // FormatException.
            var reqPwrd = p_dicEndpoint != null ? p_dicEndpoint.FirstOrDefault(x => x.Key.Equals(VPLCConnectionKey.PLCEndpointPassword.ToString(), StringComparison.CurrentCultureIgnoreCase) ||
                                                                                  x.Key.Equals(OPCUASettings.Password.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value
                                                : null;

            // Stays null unless a password was found, so callers can pass it back to
            // SaveOPCUASettings. FromOPCUASettings then stores no password when it receives null.
            p_oGPfk = null;

            // The stored password is Base64 text of bytes encrypted with the global key. It is
            // decoded, decrypted with that key and wrapped in a read-only SecureString, so the
            // dictionary holds a SecureString and not a plain string. FromOPCUASettings reverses
            // these steps.
            if (!string.IsNullOrEmpty(reqPwrd))
            {
                byte[] cpd = Convert.FromBase64String(reqPwrd);
                p_oGPfk = SecurityHelper.GetGlobalPfk(dicGlobalSettings);
                var dec = SecurityHelper.ToReadOnlySecureString(ScyX509Certificate.DecryptString(cpd, p_oGPfk));

                dic.Add(OPCConnectionSetting.Password.ToString(), dec);
            }

            // On return, EndpointDescriptionString (possibly null), X509Certificate2 and
            // TrustedCertificates are always present, while RequestedSecurityPolicyId and Password
            // are present only when the input supplied them.
            return dic;
        }

        /// <summary>
        /// Renames stored VPLCConnectionKey entries to OPCUASettings names, and drops keys with no
        /// mapping. Keys are compared exactly, case included, unlike the lookups in
        /// LoadOPCConnectionSettings. Both PLCSecurityMode and securitymode map to SecurityMode,
        /// and the first one in the input wins: [PLCSecurityMode=A, securitymode=B] gives
        /// SecurityMode=A. A null input yields an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> ToOPCUASettings(IEnumerable<CStringDictionaryWDC> p_items)
        {
            var dic = new Dictionary<string, string>();

            if (p_items != null)
            {
                foreach (var item in p_items)
                {
                    string sKey = null;

                    if (item.Key == VPLCConnectionKey.uri.ToString())
                    {
                        sKey = OPCUASettings.URI.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.PLCSecurityMode.ToString())
                    {
                        sKey = OPCUASettings.SecurityMode.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.PLCRequestedSecurityPolicy.ToString())
                    {
                        sKey = OPCUASettings.RequestedSecurityPolicy.ToString();
                    }

                    else if (item.Key == VPLCConnectionKey.PLCEndpointDescription.ToString())
                    {
                        sKey = OPCUASettings.EndpointDescription.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.PLCSecurityPolicyId.ToString())
                    {
                        sKey = OPCUASettings.SecurityPolicyId.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.PLCEndpointPassword.ToString())
                    {
                        sKey = OPCUASettings.Password.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.securitylevel.ToString())
                    {
                        sKey = OPCUASettings.SecurityLevel.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.securitymode.ToString())
                    {
                        sKey = OPCUASettings.SecurityMode.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.securitypolicyuri.ToString())
                    {
                        sKey = OPCUASettings.SecurityPolicyUri.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.transportprofileuri.ToString())
                    {
                        sKey = OPCUASettings.TransportProfileUri.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.useridentitytokens.ToString())
                    {
                        sKey = OPCUASettings.UserIdentityTokens.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.servercertificate.ToString())
                    {
                        sKey = OPCUASettings.ServerCertificate.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.applicationname.ToString())
                    {
                        sKey = OPCUASettings.ApplicationName.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.applicationtype.ToString())
                    {
                        sKey = OPCUASettings.ApplicationType.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.applicationuri.ToString())
                    {
                        sKey = OPCUASettings.ApplicationUri.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.gatewayserveruri.ToString())
                    {
                        sKey = OPCUASettings.GatewayServerUri.ToString();
                    }
                    else if (item.Key == VPLCConnectionKey.producturi.ToString())
                    {
                        sKey = OPCUASettings.ProductUri.ToString();
                    }

                    // Values are copied unchanged, so no decryption happens here; a later item
                    // whose key maps to a name already taken is ignored.
                    if (!string.IsNullOrEmpty(sKey) && !dic.ContainsKey(sKey))
                        dic.Add(sKey, item.Value);
                }
            }

            return dic;
        }

        /// <summary>
        /// Flattens a connection dictionary into the key list stored under the ConnectionSettings
        /// name, using VPLCConnectionKey names. An EndpointDescriptionString entry expands into one
        /// entry per endpoint and server field, and the password is encrypted with p_oGfk. Every
        /// other known key is copied as its ToString() text, and unknown keys are dropped. Each key
        /// is added once, so whichever entry is processed first keeps it, and p_sExtendedData is
        /// passed unchanged to every entry.
        /// </summary>
        public static IEnumerable<CStringDictionaryWDC> FromOPCUASettings(Dictionary<string, object> p_dict, X509Certificate2 p_oGfk, string p_sExtendedData = "")
        {
            var lstRet = new List<CStringDictionaryWDC>();

            foreach (var keyValueObject in p_dict)
            {
                string sKey = null;
                string sCipher = null;

                // The endpoint entry is handled here in full and then skipped with continue, so it
                // never reaches the key mapping below; a value of any other type under this key
                // adds nothing.
                if (keyValueObject.Key == OPCConnectionSetting.EndpointDescriptionString.ToString())
                {
                    if (keyValueObject.Value is EndpointDescriptionString)
                    {
                        var endpointDescriptionString = (keyValueObject.Value as EndpointDescriptionString);

                        if (endpointDescriptionString != null)
                        {
                            // Both the wrapper's EndpointURL and the inner EndpointUrl are offered
                            // under PLCEndpointDescription, and the wrapper's is offered first, so
                            // the inner one only matters when the wrapper has none.
                            if (!string.IsNullOrEmpty(endpointDescriptionString.EndpointURL))
                            {
                                lstRet.AddIfNotContainsKey(VPLCConnectionKey.PLCEndpointDescription.ToString(), endpointDescriptionString.EndpointURL, p_sExtendedData);
                            }
                            if (endpointDescriptionString.EndpointDescription != null)
                            {
                                var endpointDescription = endpointDescriptionString.EndpointDescription;

                                if (!string.IsNullOrEmpty(endpointDescription.EndpointUrl))
                                {
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.PLCEndpointDescription.ToString(), endpointDescription.EndpointUrl, p_sExtendedData);
                                }

                                // Security level and mode are written unconditionally as their
                                // ToString() text, since neither has a null or empty case to skip.
                                lstRet.AddIfNotContainsKey(VPLCConnectionKey.securitylevel.ToString(), endpointDescription.SecurityLevel.ToString(), p_sExtendedData);

                                lstRet.AddIfNotContainsKey(VPLCConnectionKey.securitymode.ToString(), endpointDescription.SecurityMode.ToString(), p_sExtendedData);

                                if (!string.IsNullOrEmpty(endpointDescription.SecurityPolicyUri))
                                {
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.securitypolicyuri.ToString(), endpointDescription.SecurityPolicyUri, p_sExtendedData);
                                }

                                if (!string.IsNullOrEmpty(endpointDescription.TransportProfileUri))
                                {
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.transportprofileuri.ToString(), endpointDescription.TransportProfileUri, p_sExtendedData);
                                }

                                // The user identity tokens are joined into one string by
                                // FlattenUserIdentityTokensToString, and they are stored only if
                                // that string is not empty.
                                var sUserIdentityTokens = endpointDescription.UserIdentityTokens.FlattenUserIdentityTokensToString();
                                if (!string.IsNullOrEmpty(sUserIdentityTokens))
                                {
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.useridentitytokens.ToString(), sUserIdentityTokens, p_sExtendedData);
                                }

                                // A missing server certificate becomes the Base64 of an empty
                                // array, which is the empty string, so this key is always present
                                // once an inner description exists.
                                lstRet.AddIfNotContainsKey(VPLCConnectionKey.servercertificate.ToString(), Convert.ToBase64String(endpointDescription.ServerCertificate ?? new byte[0]), p_sExtendedData);

                                if (endpointDescription.Server != null)
                                {
                                    var app = endpointDescription.Server;

                                    if (app.ApplicationName != null)
                                    {
                                        // Server text fields are stored as empty strings when
                                        // unset rather than skipped, while ApplicationName is
                                        // skipped altogether when its LocalizedText is null.
                                        lstRet.AddIfNotContainsKey(VPLCConnectionKey.applicationname.ToString(), string.IsNullOrEmpty(app.ApplicationName.Text) ? string.Empty : app.ApplicationName.Text, p_sExtendedData);
                                    }
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.applicationtype.ToString(), app.ApplicationType.ToString(), p_sExtendedData);
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.applicationuri.ToString(), string.IsNullOrEmpty(app.ApplicationUri) ? string.Empty : app.ApplicationUri, p_sExtendedData);
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.gatewayserveruri.ToString(), string.IsNullOrEmpty(app.GatewayServerUri) ? string.Empty : app.GatewayServerUri, p_sExtendedData);
                                    lstRet.AddIfNotContainsKey(VPLCConnectionKey.producturi.ToString(), string.IsNullOrEmpty(app.ProductUri) ? string.Empty : app.ProductUri, p_sExtendedData);
                                }
                            }
                        }
                    }

                    continue;
                }

                // Plain entries are renamed from OPCUASettings names to VPLCConnectionKey names;
                // an OPCUASettings.SecurityMode key is taken by the first SecurityMode branch and
                // stored as PLCSecurityMode.
                if (keyValueObject.Key == OPCUASettings.URI.ToString())
                {
                    sKey = VPLCConnectionKey.uri.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.SecurityMode.ToString())
                {
                    sKey = VPLCConnectionKey.PLCSecurityMode.ToString();
                }

                else if (keyValueObject.Key == OPCUASettings.RequestedSecurityPolicy.ToString())
                {
                    sKey = VPLCConnectionKey.PLCRequestedSecurityPolicy.ToString();
                }

                else if (keyValueObject.Key == OPCUASettings.EndpointDescription.ToString())
                {
                    sKey = VPLCConnectionKey.PLCEndpointDescription.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.SecurityPolicyId.ToString())
                {
                    sKey = VPLCConnectionKey.PLCSecurityPolicyId.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.Password.ToString())
                {
                    sKey = VPLCConnectionKey.PLCEndpointPassword.ToString();
                    var pwrd = SecurityHelper.ToStringFromSecureString((keyValueObject.Value as SecureString));
                    // When there is no password or no key, nothing is stored for it: the
                    // password is only kept encrypted, and an existing entry stays as it is.
                    if (!string.IsNullOrEmpty(pwrd) && p_oGfk != null)
                    {
                        // The encrypted bytes are stored as Base64, the form
                        // LoadOPCConnectionSettings decodes with FromBase64String before
                        // decrypting with the global key.
                        sCipher = Convert.ToBase64String(ScyX509Certificate.EncryptString(pwrd, p_oGfk));
                    }
                    else
                    {
                        sKey = null;
                    }
                }
                else if (keyValueObject.Key == OPCUASettings.SecurityLevel.ToString())
                {
                    sKey = VPLCConnectionKey.securitylevel.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.SecurityMode.ToString())
                {
                    sKey = VPLCConnectionKey.securitymode.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.SecurityPolicyUri.ToString())
                {
                    sKey = VPLCConnectionKey.securitypolicyuri.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.TransportProfileUri.ToString())
                {
                    sKey = VPLCConnectionKey.transportprofileuri.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.UserIdentityTokens.ToString())
                {
                    sKey = VPLCConnectionKey.useridentitytokens.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.ServerCertificate.ToString())
                {
                    sKey = VPLCConnectionKey.servercertificate.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.ApplicationName.ToString())
                {
                    sKey = VPLCConnectionKey.applicationname.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.ApplicationType.ToString())
                {
                    sKey = VPLCConnectionKey.applicationtype.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.ApplicationUri.ToString())
                {
                    sKey = VPLCConnectionKey.applicationuri.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.GatewayServerUri.ToString())
                {
                    sKey = VPLCConnectionKey.gatewayserveruri.ToString();
                }
                else if (keyValueObject.Key == OPCUASettings.ProductUri.ToString())
                {
                    sKey = VPLCConnectionKey.producturi.ToString();
                }

                // sCipher is set only for the password, so every other value is stored as its
                // ToString() text; an enum value, for example, is stored as its member name. The
                // Any check keeps an entry out when the endpoint expansion already added that key.
                if (!string.IsNullOrEmpty(sKey) && !lstRet.Any(x => sKey == x.Key))
                {
                    lstRet.AddIfNotContainsKey(sKey, sCipher ?? keyValueObject.Value.ToString(), p_sExtendedData);
                }
            }

            return lstRet;
        }

        /// <summary>
        /// Same flattening as FromOPCUASettings, but keys stay in OPCUASettings names. Values are
        /// copied as their ToString() text with no encryption, and only known keys are kept. The
        /// password, a SecureString, is left out, as its text would be the type name.
        /// </summary>
        public static IEnumerable<CStringDictionaryWDC> FilterCommunicationSettings(Dictionary<string, object> p_dict, string p_sExtendedData = "")
        {
            var lstRet = new List<CStringDictionaryWDC>();

            foreach (var keyValueObject in p_dict)
            {
                string sKey = null;
                string sCipher = null;

                // This is the same expansion as in FromOPCUASettings, but with OPCUASettings
                // names; both URL fields go under OPCUASettings.EndpointDescription.
                if (keyValueObject.Key == OPCConnectionSetting.EndpointDescriptionString.ToString())
                {
                    if (keyValueObject.Value is EndpointDescriptionString)
                    {
                        var endpointDescriptionString = (keyValueObject.Value as EndpointDescriptionString);

                        if (endpointDescriptionString != null)
                        {
                            if (!string.IsNullOrEmpty(endpointDescriptionString.EndpointURL))
                            {
                                lstRet.AddIfNotContainsKey(OPCUASettings.EndpointDescription.ToString(), endpointDescriptionString.EndpointURL, p_sExtendedData);
                            }
                            if (endpointDescriptionString.EndpointDescription != null)
                            {
                                var endpointDescription = endpointDescriptionString.EndpointDescription;

                                if (!string.IsNullOrEmpty(endpointDescription.EndpointUrl))
                                {
                                    lstRet.AddIfNotContainsKey(OPCUASettings.EndpointDescription.ToString(), endpointDescription.EndpointUrl, p_sExtendedData);
                                }

                                lstRet.AddIfNotContainsKey(OPCUASettings.SecurityLevel.ToString(), endpointDescription.SecurityLevel.ToString(), p_sExtendedData);

                                lstRet.AddIfNotContainsKey(OPCUASettings.SecurityMode.ToString(), endpointDescription.SecurityMode.ToString(), p_sExtendedData);

                                if (!string.IsNullOrEmpty(endpointDescription.SecurityPolicyUri))
                                {
                                    lstRet.AddIfNotContainsKey(OPCUASettings.SecurityPolicyUri.ToString(), endpointDescription.SecurityPolicyUri, p_sExtendedData);
                                }

                                if (!string.IsNullOrEmpty(endpointDescription.TransportProfileUri))
                                {
                                    lstRet.AddIfNotContainsKey(OPCUASettings.TransportProfileUri.ToString(), endpointDescription.TransportProfileUri, p_sExtendedData);
                                }

                                var sUserIdentityTokens = endpointDescription.UserIdentityTokens.FlattenUserIdentityTokensToString();
                                if (!string.IsNullOrEmpty(sUserIdentityTokens))
                                {
                                    lstRet.AddIfNotContainsKey(OPCUASettings.UserIdentityTokens.ToString(), sUserIdentityTokens, p_sExtendedData);
                                }

                                lstRet.AddIfNotContainsKey(OPCUASettings.ServerCertificate.ToString(), Convert.ToBase64String(endpointDescription.ServerCertificate ?? new byte[0]), p_sExtendedData);

                                if (endpointDescription.Server != null)
                                {
                                    var app = endpointDescription.Server;

                                    if (app.ApplicationName != null)
                                    {
                                        lstRet.AddIfNotContainsKey(OPCUASettings.ApplicationName.ToString(), string.IsNullOrEmpty(app.ApplicationName.Text) ? string.Empty : app.ApplicationName.Text, p_sExtendedData);
                                    }
                                    lstRet.AddIfNotContainsKey(OPCUASettings.ApplicationType.ToString(), app.ApplicationType.ToString(), p_sExtendedData);
                                    lstRet.AddIfNotContainsKey(OPCUASettings.ApplicationUri.ToString(), string.IsNullOrEmpty(app.ApplicationUri) ? string.Empty : app.ApplicationUri, p_sExtendedData);
                                    lstRet.AddIfNotContainsKey(OPCUASettings.GatewayServerUri.ToString(), string.IsNullOrEmpty(app.GatewayServerUri) ? string.Empty : app.GatewayServerUri, p_sExtendedData);
                                    lstRet.AddIfNotContainsKey(OPCUASettings.ProductUri.ToString(), string.IsNullOrEmpty(app.ProductUri) ? string.Empty : app.ProductUri, p_sExtendedData);
                                }
                            }
                        }
                    }

                    continue;
                }

                // A key passes only when it is one of the listed OPCUASettings names, and it is
                // kept with no renaming, so SecurityMode stays SecurityMode here.
                if (keyValueObject.Key == OPCUASettings.URI.ToString() ||
                    keyValueObject.Key == OPCUASettings.SecurityMode.ToString() ||
                    keyValueObject.Key == OPCUASettings.RequestedSecurityPolicy.ToString() ||
                    keyValueObject.Key == OPCUASettings.EndpointDescription.ToString() ||
                    keyValueObject.Key == OPCUASettings.SecurityPolicyId.ToString() ||
                    keyValueObject.Key == OPCUASettings.Password.ToString() ||
                    keyValueObject.Key == OPCUASettings.SecurityLevel.ToString() ||
                    keyValueObject.Key == OPCUASettings.SecurityMode.ToString() ||
                    keyValueObject.Key == OPCUASettings.SecurityPolicyUri.ToString() ||
                    keyValueObject.Key == OPCUASettings.TransportProfileUri.ToString() ||
                    keyValueObject.Key == OPCUASettings.UserIdentityTokens.ToString() ||
                    keyValueObject.Key == OPCUASettings.ServerCertificate.ToString() ||
                    keyValueObject.Key == OPCUASettings.ApplicationName.ToString() ||
                    keyValueObject.Key == OPCUASettings.ApplicationType.ToString() ||
                    keyValueObject.Key == OPCUASettings.ApplicationUri.ToString() ||
                    keyValueObject.Key == OPCUASettings.GatewayServerUri.ToString() ||
                    keyValueObject.Key == OPCUASettings.ProductUri.ToString())
                {
                    sKey = keyValueObject.Key;
                }

                if (!string.IsNullOrEmpty(sKey) && !(keyValueObject.Value is SecureString) && !lstRet.Any(x => sKey == x.Key))
                {
                    lstRet.AddIfNotContainsKey(sKey, sCipher ?? keyValueObject.Value.ToString(), p_sExtendedData);
                }
            }

            return lstRet;
        }

        /// <summary>
        /// Finds the equipment id by exact name match over all equipments from the REST client,
        /// then saves through the id overload. With an unknown name, FirstOrDefault returns null,
        /// and reading EquipmentId then throws.
        /// </summary>
        public static void SaveOPCUASettings(Dictionary<string, object> p_dictOPCConnectionSettings, 
            X509Certificate2 p_oGPfk128, VPLCCommunicationProvider p_eProvider,
            EquipmentCommunicationSettingNames p_settingName, string p_sExtendedData, string p_sEquipmentName)
        {
            int nEquipId = RestClient.Current.GetAllEquipments().FirstOrDefault(x => x.EquipmentName == p_sEquipmentName).EquipmentId;

            SaveOPCUASettings(p_dictOPCConnectionSettings, p_oGPfk128, p_eProvider, p_settingName, p_sExtendedData, nEquipId);
        }

        /// <summary>
        /// Merges a flattened connection dictionary into one stored equipment communication setting
        /// and writes it back over REST. The setting is found in three steps: the Source
        /// communication whose type is the provider name, that communication's link to the
        /// equipment, and the link's setting named p_settingName. If that setting does not exist,
        /// nothing is saved. All communications, links and settings are fetched in full on each
        /// call and filtered in memory.
        /// </summary>
        public static void SaveOPCUASettings(Dictionary<string, object> p_dictOPCConnectionSettings, 
            X509Certificate2 p_oGPfk128, VPLCCommunicationProvider p_eProvider, 
            EquipmentCommunicationSettingNames p_settingName, string p_sExtendedData, int p_sEquipmentId)
        {
            var comms = RestClient.Current.GetAllCommunication();
            var equipComms = RestClient.Current.GetAllEquipmentCommunication();
            var equipCommSettings = RestClient.Current.GetAllEquipmentCommunicationSettings();

            Elleza.IXRORIO.Core.DataContracts.Tenants.Communication oComm = comms.FirstOrDefault(x => x.CommunicationRole == VPLCCommunicationProviderRole.Source.ToString() && x.CommunicationType == p_eProvider.ToString());           
            // Throws when no Source communication of the provider type exists, because oComm is null.
            // The same happens on the next line when the equipment has no such communication.
            EquipmentCommunication oEquipComm = equipComms.FirstOrDefault(x => x.EquipmentId == p_sEquipmentId && x.CommunicationId == oComm.CommunicationId);
            EquipmentCommunicationSetting oEquipCommSetting = equipCommSettings.FirstOrDefault(x => x.EquipmentCommunicationId == oEquipComm.EquipmentCommunicationId && x.SettingName == p_settingName.ToString());

            if (oEquipCommSetting != null)
            {
                CCommObjectWDC oWDC = null;
                List<CStringDictionaryWDC> lstWDC = null;

                // ConnectionSettings stores a plain key list with encrypted passwords. General stores a
                // CCommObjectWDC wrapper with unencrypted, filtered values. Any other setting name
                // leaves lstWDC null.
                bool bIsEquipmentCommSetting = p_settingName == EquipmentCommunicationSettingNames.ConnectionSettings;
                bool bIsEquipCommGeneralSetting = p_settingName == EquipmentCommunicationSettingNames.General;

                // The General value is XML for a CCommObjectWDC whose ConnectionSettings array
                // holds the entries. Any exception while reading it is ignored and leaves lstWDC
                // null.
                if (bIsEquipCommGeneralSetting)
                {
                    try
                    {
                        oWDC = oEquipCommSetting.SettingValue.FromXml<CCommObjectWDC>();
                        lstWDC = oWDC.ConnectionSettings.ToList();
                    }
                    catch { }
                }
                else if(bIsEquipmentCommSetting)
                {
                    lstWDC = oEquipCommSetting.SettingValue.FromXml<List<CStringDictionaryWDC>>();
                }

                // ConnectionSettings gets VPLCConnectionKey names with the password encrypted by
                // p_oGPfk128; any other name gets OPCUASettings names without the password, and
                // p_oGPfk128 is then not used.
                var lstSettings = bIsEquipmentCommSetting ? FromOPCUASettings(p_dictOPCConnectionSettings, p_oGPfk128, p_sExtendedData) : FilterCommunicationSettings(p_dictOPCConnectionSettings, p_sExtendedData);

                // The merge only appends keys that are not stored yet, and an existing entry keeps
                // its value: stored [uri=A] merged with new [uri=B, securitylevel=3] gives [uri=A,
                // securitylevel=3]. When lstWDC is null, nothing is appended.
                foreach (var oSetting in lstSettings)
                {
                    if (lstWDC != null && !lstWDC.Any(x => x.Key == oSetting.Key))
                    {
                        lstWDC.Add(oSetting);
                    }
                }

                // The merged list is written back in the shape it was read: inside the
                // CCommObjectWDC wrapper for General, and as a bare list otherwise.
                if(bIsEquipCommGeneralSetting)
                {
                    oWDC.ConnectionSettings = lstWDC.ToArray();
                    oEquipCommSetting.SettingValue = oWDC.ToXml<CCommObjectWDC>();
                }
                else
                {
                    oEquipCommSetting.SettingValue = lstWDC.ToXml<List<CStringDictionaryWDC>>();
                }

                // One update call writes the whole setting record, carrying its new SettingValue.
                RestClient.Current.UpdateEquipmentCommunicationSetting(oEquipCommSetting);
            }
        }

        /// <summary>
        /// Makes sure the account has certificate settings and returns the settings to use from
        /// then on. If the minimum set already exists, the input is returned as it is and nothing
        /// is uploaded. Otherwise new certificate settings are created, the account's security
        /// settings are replaced on the server, and the new dictionary is returned.
        /// LoadOPCConnectionSettings decrypts the returned passwords itself afterwards.
        /// </summary>
        public static async Task<Dictionary<string,byte[]>> AddCertsAndReturnSettingsIfNecessary(Dictionary<string, byte[]> p_dicAccountSettings, Dictionary<string, byte[]> dicGlobalSettings, 
            string p_sProductName)
        {
            Dictionary<string, byte[]> newDic = null;
            if (SecurityHelper.HasMinimumCertSettings(p_dicAccountSettings, false))
            {
                return p_dicAccountSettings;
            }

            // All work happens on a deep copy, so decrypting passwords below leaves the caller's
            // dictionary untouched; a null input becomes an empty dictionary.
            newDic = p_dicAccountSettings?.DeepClone() ?? new Dictionary<string, byte[]>();

            // True when the account already has settings but not the 256 ones, so its cipher is
            // read and reused. Because a null input gives an empty copy, a true value also means
            // p_dicAccountSettings is not null for the loop further down.
            var bHasCipher = !SecurityHelper.Has256CertSettings(p_dicAccountSettings) && newDic.Count > 0;

            string sCipher = null;
            if (bHasCipher)
            {
                SecurityHelper.DecryptPwrd(dicGlobalSettings, newDic);
                // The raw cipher is read from the copy only after its passwords were decrypted.
                sCipher = SecurityHelper.GetRawCipher(newDic);
            }

            // CreateCertSettings replaces the copy, so the decrypted values from the previous step
            // are not kept; only the raw cipher carries over into the new settings.
            newDic = SecurityHelper.CreateCertSettings(p_sProductName, sCipher, bHasCipher);

            if (bHasCipher)
            {
                // The existing 128 certificate, key and password entries are copied from the
                // caller's original dictionary, not from the decrypted copy, so they keep their
                // stored form.
                foreach (var item in p_dicAccountSettings)
                {
                    if (SecurityHelper.Is128PfkOrCert_OrIsPassword(item.Key))
                    {
                        newDic.Add(item.Key, item.Value);
                    }
                }
            }

            // Without a reused cipher, the passwords in the new set are encrypted with the global
            // settings before the upload and before the dictionary is returned.
            if (!bHasCipher)
            {
                SecurityHelper.EncryptPwrd(dicGlobalSettings, newDic);
            }

            List<AccountBinarySetting> lstNewAcctSettings = new List<AccountBinarySetting>();

            SettingDB settingDB = new SettingDB();
            int nAccountId = settingDB.GetSettingValue<int>("AccountID", 1);
            // With a reused cipher, only the new 256 certificate entries go into the upload list,
            // and the copied 128 entries stay only in the returned dictionary; without one, every
            // entry is uploaded.
            foreach (var item in newDic)
            {
                if (bHasCipher ? SecurityHelper.Is256PfkOrCert(item.Key) : true)
                {
                    lstNewAcctSettings.Add(new AccountBinarySetting { AccountId = nAccountId, SettingName = item.Key, SettingValue = item.Value });
                }
            }

            // The REST call runs on a thread-pool thread and is awaited, so the method completes
            // only after the replace call returns, and an exception from it surfaces through the
            // returned task.
            await Task.Run(() => {
                RestClient.Current.ReplaceSecuritySettingsForAccount(nAccountId.ToString(), lstNewAcctSettings);
            });

            // The returned dictionary holds every entry, including copied 128 entries that were
            // not part of the upload.
            return newDic;
        }

        /// <summary>
        /// Builds a certificate from the raw bytes held in the store entry's certificate field.
        /// </summary>
        private static X509Certificate2 toX509Certificate(CertificateStore p_oCertStore)
        {
            return new X509Certificate2(p_oCertStore.certificate);
        }
    }
}
