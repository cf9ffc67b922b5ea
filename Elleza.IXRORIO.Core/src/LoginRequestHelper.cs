/*
 * Fills missing client details on a LoginRequest from the ambient request, under either an ASP.NET
 * HttpContext or a WCF OperationContext. UpdateIPAddress tries its sources in a fixed order and
 * stops at the first non-empty address that is not the IPv6 loopback. UpdateAppUsagePlatform
 * derives a platform label from the User-Agent header. Both leave an already filled value alone.
 * When a context is absent, its lookups yield null and the code falls through to the next source.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using Elleza.IXRORIO.Core.DataContracts.Main;

namespace Elleza.IXRORIO.Core
{
   /// <summary>
   /// Fills in client details of a login request.
   /// </summary>
   public class LoginRequestHelper
   {
      /// <summary>
      /// Only this exact text counts as loopback; any source that gives it is skipped.
      /// </summary>
      private static readonly string IPV6_LOOPBACK = "::1";

      #region public methods

      /// <summary>
      /// Sets the caller's IP address on the request if none is set yet.
      /// </summary>
      /// <param name="p_oRequest">The login request.</param>
      public static void UpdateIPAddress( LoginRequest p_oRequest )
      {
         // A non-blank address is kept, so the lookup runs only for null, empty or whitespace
         // values.
         if ( !string.IsNullOrEmpty( p_oRequest.IPAddress?.Trim() ) )
         {
            return;
         }

         var oHttpRequest = HttpContext.Current?.Request;
         var sHttpRequestRemoteAddress = oHttpRequest?.UserHostAddress;

         if ( !string.IsNullOrEmpty( sHttpRequestRemoteAddress ) &&
              !sHttpRequestRemoteAddress.Equals( IPV6_LOOPBACK ) )
         {
            p_oRequest.IPAddress = oHttpRequest.UserHostAddress;
            return;
         }

         // Without an HttpContext, the WCF incoming message properties carry the HTTP headers and
         // the remote endpoint.
         var incomingProperties = OperationContext.Current?.IncomingMessageProperties;
         var oHttp = incomingProperties?[ HttpRequestMessageProperty.Name ] as HttpRequestMessageProperty;
         // The header is stored as sent, so a value listing several comma-separated addresses is
         // kept whole.
         var sIP = oHttp?.Headers[ "X-Forwarded-For" ];

         if ( !string.IsNullOrEmpty( sIP ) &&
              !sIP.Equals( IPV6_LOOPBACK ) )
         {
            p_oRequest.IPAddress = oHttp.Headers[ "X-Forwarded-For" ];
            return;
         }

         // The direct peer address is used only when no forwarded header was found.
         var oRemoteEndpoint =
            incomingProperties?[ RemoteEndpointMessageProperty.Name ] as RemoteEndpointMessageProperty;
         var sRemoteEndpointMessageProperties = oRemoteEndpoint?.Address;

         if ( !string.IsNullOrEmpty( sRemoteEndpointMessageProperties ) &&
              !sRemoteEndpointMessageProperties.Equals( IPV6_LOOPBACK ) )
         {
            p_oRequest.IPAddress = oRemoteEndpoint.Address;
            return;
         }

         // Last resort is the server's own host addresses: the second entry when there are
         // several, otherwise the first. If that is "::1", IPAddress keeps its blank value.
         var loopbackFix = Dns.GetHostEntry( Dns.GetHostName() );
         var sLoogbackFix = loopbackFix.AddressList[ loopbackFix.AddressList.Length > 1 ? 1 : 0 ].ToString();

         if ( !sLoogbackFix.Equals( IPV6_LOOPBACK ) )
         {
            p_oRequest.IPAddress = sLoogbackFix;
         }
      }

      public static void UpdateAppUsagePlatform( LoginRequest p_oRequest )
      {
         if ( !string.IsNullOrEmpty( p_oRequest.AppUsagePlatform?.Trim() ) )
         {
            return;
         }

         var oHttpRequest = HttpContext.Current?.Request;
         var sUserAgent = oHttpRequest?.UserAgent;
         string sUsagePlatForm = string.Empty;

         // These are independent ifs, not else-ifs, so a later match overwrites an earlier one and
         // the order sets priority. For example, a Windows NT version beats Windows Phone, and
         // "Mac OS" applies only to agents without "like Mac OS X".
         if ( !string.IsNullOrEmpty( sUserAgent ) )
         {
            if ( sUserAgent.Contains( "Android" ) )
            {
                sUsagePlatForm = $"Android {GetMobileVersion( sUserAgent, "Android" )}";
            }

            if ( sUserAgent.Contains( "iPad" ) )
            {
                // For an agent containing "(iPad; CPU OS 13_2 like Mac OS X)", the first "OS" is
                // the one after CPU. GetMobileVersion therefore returns "13.2" and the label is
                // "iPad OS 13.2".
                sUsagePlatForm = $"iPad OS {GetMobileVersion( sUserAgent, "OS" )}";
            }

            if ( sUserAgent.Contains( "iPhone" ) )
            {
                sUsagePlatForm = $"iPhone OS {GetMobileVersion( sUserAgent, "OS" )}";
            }

            if ( sUserAgent.Contains( "Linux" ) && sUserAgent.Contains( "KFAPWI" ) )
            {
                sUsagePlatForm = "Kindle Fire";
            }

            if ( sUserAgent.Contains( "RIM Tablet" ) || ( sUserAgent.Contains( "BB" ) && sUserAgent.Contains( "Mobile" ) ) )
            {
                sUsagePlatForm = "Black Berry";
            }

            if ( sUserAgent.Contains( "Windows Phone" ) )
            {
                sUsagePlatForm = $"Windows Phone {GetMobileVersion( sUserAgent, "Windows Phone" )}";
            }

            if ( sUserAgent.Contains( "Mac OS" ) && !sUserAgent.Contains( "like Mac OS X" ) )
            {
                sUsagePlatForm = "Mac OS";
            }

            if (sUserAgent.Contains("Windows NT 5.1") || sUserAgent.Contains("Windows NT 5.2"))
            {
                sUsagePlatForm = "Microsoft Windows XP";
            }

            if ( sUserAgent.Contains( "Windows NT 6.0" ) )
            {
                sUsagePlatForm = "Microsoft Windows Vista";
            }

            if ( sUserAgent.Contains( "Windows NT 6.1" ) )
            {
                sUsagePlatForm = "Microsoft Windows 7";
            }

            if ( sUserAgent.Contains( "Windows NT 6.2" ) )
            {
                sUsagePlatForm = "Microsoft Windows 8";
            }

            if ( sUserAgent.Contains( "Windows NT 6.3" ) )
            {
                sUsagePlatForm = "Microsoft Windows 8.1";
            }

            if (sUserAgent.Contains("Windows NT 10"))
            {
                sUsagePlatForm = "Microsoft Windows 10";
            }
         }

         // Used when no rule matched: the browser capability platform, blanked if it reads
         // Unknown, plus " Mobile " when the agent contains Mobile.
         if(string.IsNullOrEmpty( sUsagePlatForm ))
         {
            sUsagePlatForm = ( oHttpRequest?.Browser.Platform.Equals("Unknown", StringComparison.CurrentCultureIgnoreCase) == true ? string.Empty : oHttpRequest?.Browser?.Platform ) + ( sUserAgent?.Contains( "Mobile" ) == true ? " Mobile " : string.Empty );
         }

         // ?? assigns only when the property is null; a whitespace-only value is left in place.
         p_oRequest.AppUsagePlatform = p_oRequest.AppUsagePlatform ?? sUsagePlatForm;
      }
      #endregion

      #region private methods

      /// <summary>
      /// Reads what follows the first occurrence of device, skipping leading spaces. It keeps
      /// digits, turns '.' and '_' into '.', and stops at the first other character. "Android 10;
      /// Pixel" gives "10", and text that starts with any other character gives an empty version.
      /// </summary>
      private static string GetMobileVersion( string userAgent, string device )
      {
         var temp = userAgent.Substring( userAgent.IndexOf( device ) + device.Length ).TrimStart();
         var version = string.Empty;

         foreach ( var character in temp )
         {
            var validCharacter = false;
            int test = 0;

            if ( int.TryParse( character.ToString(), out test ) )
            {
               version += character;
               validCharacter = true;
            }

            if ( character == '.' || character == '_' )
            {
               version += '.';
               validCharacter = true;
            }

            if ( validCharacter == false )
            {
               break;
            }
         }

         return version;
      }
      #endregion
   }
}
