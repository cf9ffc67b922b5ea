/*
 * Converts an endpoint description to a flat dictionary of strings keyed by OPCUASettings names,
 * and back again. The user token policies are packed into a single string, with '|' between
 * records and ',' between fields. The server certificate travels as Base64. On the way back, keys
 * are matched without regard to case, and any missing key leaves the matching default value in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Opc.Ua;
using opcua = Opc.Ua;

namespace Elleza.IXRORIO.Service.OPC.UA
{
  public static class EndpointDescriptionStringConverter
    {

    /// <summary>
    /// Neither separator is escaped on write, so token fields must not contain '|' or ','.
    /// </summary>
    public static readonly char  UserIdentityTokenRecordSeparator = '|';

    public static readonly char UserIdentityTokenFieldSeparator = ',';
    /// <summary>
    /// Throws ArgumentNullException for a null wrapper. The wrapped description is then used
    /// without a null check.
    /// </summary>
    public static Dictionary<string, string> ConvertToDictionary(EndpointDescriptionString p_oInstance)
    {
      if(p_oInstance == null)
        throw new ArgumentNullException("p_oInstance");

      var oInstance = p_oInstance.EndpointDescription;

      var oDictionary = new Dictionary<string, string>();

      oDictionary.Add(OPCUASettings.URI.ToString(), oInstance.EndpointUrl);

      oDictionary.Add(OPCUASettings.SecurityLevel.ToString(), oInstance.SecurityLevel.ToString());

      // The mode is stored as its integer value, for example "3" for a mode numbered 3.
      // Enum.TryParse reads this number back when the dictionary is converted.
      oDictionary.Add(OPCUASettings.SecurityMode.ToString(), ((int)oInstance.SecurityMode).ToString());

      oDictionary.Add(OPCUASettings.SecurityPolicyUri.ToString(), oInstance.SecurityPolicyUri);

      oDictionary.Add(OPCUASettings.TransportProfileUri.ToString(), oInstance.TransportProfileUri);

      var sUITs = FlattenUserIdentityTokensToString(oInstance.UserIdentityTokens);

      // The key is written only when at least one token exists, and reading back an absent key
      // gives an empty collection.
      if(!string.IsNullOrEmpty(sUITs))
        oDictionary.Add(OPCUASettings.UserIdentityTokens.ToString(), sUITs);

      // A null certificate becomes an empty Base64 string, which reads back as an empty byte array
      // rather than null.
      oDictionary.Add(OPCUASettings.ServerCertificate.ToString(), Convert.ToBase64String(oInstance.ServerCertificate ?? new byte[0]));

      // With no server description, none of the application keys are written.
      if(oInstance.Server != null)
      {
        // Only the text of the application name is kept, and the key is left out when the name
        // itself is null.
        if(oInstance.Server.ApplicationName != null)
          oDictionary.Add(OPCUASettings.ApplicationName.ToString(), string.IsNullOrEmpty(oInstance.Server.ApplicationName.Text) ? String.Empty : oInstance.Server.ApplicationName.Text);

        // The application type is stored by its enum name, which Enum.TryParse reads back.
        oDictionary.Add(OPCUASettings.ApplicationType.ToString(), oInstance.Server.ApplicationType.ToString());

        oDictionary.Add(OPCUASettings.ApplicationUri.ToString(), string.IsNullOrEmpty(oInstance.Server.ApplicationUri) ? String.Empty : oInstance.Server.ApplicationUri);

        oDictionary.Add(OPCUASettings.GatewayServerUri.ToString(), string.IsNullOrEmpty(oInstance.Server.GatewayServerUri) ? String.Empty : oInstance.Server.GatewayServerUri);

        oDictionary.Add(OPCUASettings.ProductUri.ToString(), string.IsNullOrEmpty(oInstance.Server.ProductUri) ? String.Empty : oInstance.Server.ProductUri);
      }

      return oDictionary;
    }

    /// <summary>
    /// Throws for a null or empty dictionary. It returns null, instead of throwing, when the URI
    /// key is missing or empty.
    /// </summary>
    public static EndpointDescriptionString ConvertToEndpointDescriptionString(this Dictionary<string, string> p_oInstance)
    {
      if(p_oInstance == null)
        throw new ArgumentNullException("p_oInstance");

      if(p_oInstance.Count < 1)
        throw new ArgumentException("p_oInstance");

      // FirstOrDefault on key/value pairs yields a default pair whose Value is null, so any key
      // that is absent reads as null.
      var sURI = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.URI.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      if(string.IsNullOrEmpty(sURI))
        return null;

      var oEndpoint = new EndpointDescription(sURI);

      // A level that is missing, not numeric, or outside 0 to 255 is skipped, and the
      // constructor's default level stays.
      if(byte.TryParse(p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.SecurityLevel.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value, out var bytSL))
        oEndpoint.SecurityLevel = bytSL;

      // Enum.TryParse accepts a mode name or any integer string, even one that matches no defined
      // mode.
      if(Enum.TryParse(p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.SecurityMode.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value, out MessageSecurityMode enmSM))
        oEndpoint.SecurityMode = enmSM;

      var sSP = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.SecurityPolicyUri.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      if(!string.IsNullOrEmpty(sSP))
        oEndpoint.SecurityPolicyUri = sSP;

      var sTP = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.TransportProfileUri.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      if(!string.IsNullOrEmpty(sTP))
        oEndpoint.TransportProfileUri = sTP;

      var sUserIdentityTokens = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.UserIdentityTokens.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      oEndpoint.UserIdentityTokens = expandUserIdentityTokensFromString(sUserIdentityTokens);

      string sSC = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.ServerCertificate.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      // Text that is not valid Base64 makes Convert.FromBase64String throw a FormatException.
      oEndpoint.ServerCertificate = string.IsNullOrEmpty(sSC) ? new byte[0] : Convert.FromBase64String(sSC);

      var sAppName = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.ApplicationName.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      var sAppType = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.ApplicationType.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      var sAppUri = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.ApplicationUri.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      var sGatewayUri = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.GatewayServerUri.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      var sPurl = p_oInstance?.FirstOrDefault(x => x.Key.Equals(OPCUASettings.ProductUri.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;

      // A server description is always attached, so after reading, Server is never null, even when
      // no application keys were present.
      var oAD = new ApplicationDescription();

      if(!string.IsNullOrEmpty(sAppName))
        oAD.ApplicationName = sAppName;

      if(Enum.TryParse(sAppType, out ApplicationType enmAT))
        oAD.ApplicationType = enmAT;

      if(!string.IsNullOrEmpty(sAppUri))
        oAD.ApplicationUri = sAppUri;

      if(!string.IsNullOrEmpty(sGatewayUri))
        oAD.GatewayServerUri = sGatewayUri;

      if(!string.IsNullOrEmpty(sPurl))
        oAD.ProductUri = sPurl;

      oEndpoint.Server = oAD;

      return new EndpointDescriptionString(oEndpoint);
    }

    /// <summary>
    /// Writes each token as "PolicyId,SecurityPolicyUri,TokenType|", with empty text for a null
    /// field. For example, a token with id "anon", no URI and type Anonymous gives
    /// "anon,,Anonymous|". Trim removes only whitespace, so the trailing '|' stays. A null or empty
    /// collection gives an empty string.
    /// </summary>
    public static string FlattenUserIdentityTokensToString(this UserTokenPolicyCollection p_colUITs)
    {
      var sResult = string.Empty;

      if(p_colUITs != null)
      {
        StringBuilder osb = new StringBuilder();

        foreach(UserTokenPolicy uit in p_colUITs)
        {
          osb.Append(string.IsNullOrEmpty(uit.PolicyId) ? string.Empty : uit.PolicyId);

          osb.Append(UserIdentityTokenFieldSeparator);

          osb.Append(string.IsNullOrEmpty(uit.SecurityPolicyUri) ? string.Empty : uit.SecurityPolicyUri);

          osb.Append(UserIdentityTokenFieldSeparator);

          osb.Append(uit.TokenType.ToString());

          osb.Append(UserIdentityTokenRecordSeparator);
        }

        sResult = osb.ToString().Trim();
      }

      return sResult;
    }

    /// <summary>
    /// Reverses FlattenUserIdentityTokensToString and always returns a collection, never null.
    /// </summary>
    private static UserTokenPolicyCollection expandUserIdentityTokensFromString(string p_sUITs)
    {
      var oEUITs = new UserTokenPolicyCollection();

      if(string.IsNullOrEmpty(p_sUITs))
        return oEUITs;

      if(!string.IsNullOrEmpty(p_sUITs))
      {
        // A trailing '|' produces an empty last record, which is skipped below. For example,
        // "anon,,Anonymous|" yields one token.
        var arrUITS = p_sUITs.Split(new char[] { UserIdentityTokenRecordSeparator });

        if(arrUITS.Length > 0)
        {
          foreach(var sEUITToken in arrUITS)
          {
            if(!string.IsNullOrEmpty(sEUITToken))
            {
              if(oEUITs == null)
                oEUITs = new UserTokenPolicyCollection(arrUITS.Length);

              var arrSEU = sEUITToken.Split(new char[] { UserIdentityTokenFieldSeparator });

              if(arrSEU.Length > 0)
              {
                var oUITs = new UserTokenPolicy();

                // Field 0 is the policy id, field 1 is the policy URI and field 2 is the token
                // type by name. Empty fields keep their defaults, and any fields after the third
                // are ignored.
                for(var intIdx = 0;intIdx < arrSEU.Length;intIdx++)
                {
                  if(!string.IsNullOrEmpty(arrSEU[intIdx]))
                  {
                    switch(intIdx)
                    {
                      case 0:
                        oUITs.PolicyId = arrSEU[intIdx];
                        break;
                      case 1:
                        oUITs.SecurityPolicyUri = arrSEU[intIdx];
                        break;
                      case 2:
                        // A token type that cannot be parsed leaves the default type in place.
                        if(Enum.TryParse(arrSEU[intIdx], out UserTokenType enmUTT))
                          oUITs.TokenType = enmUTT;
                        break;
                    }
                  }
                }

                oEUITs.Add(oUITs);
              }
            }
          }
        }
      }

      return oEUITs;
    }
  }
}
