/*
 * Queries an MTConnect agent over HTTP and reads its XML reply with XPath. Each method fetches the
 * document through getResponse and binds the prefix "mt" to the root element's namespace, so the
 * queries match whatever namespace the agent's document uses. The methods then check device
 * availability, extract one value, return matching nodes, or only test that the reply parses. The
 * message-returning methods catch every exception and report UNSUCCESSFUL_CONNECTION_MESSAGE,
 * while GetNodes and GetNode let exceptions reach the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core
{
   public static class MTConnectHelper
   {
      #region Constants

      /// <summary>
      /// Compared with the text of each device's Availability event.
      /// </summary>
      public const string SUCCESSFUL_AVAILABLE_MESSAGE = "AVAILABLE";
      /// <summary>
      /// Format string; {0} receives the device name.
      /// </summary>
      public const string SUCCESSFUL_CONNECTION_MESSAGE = "Connection successful for device {0}";
      public const string SUCCESSFUL_RETRIEVAL_MESSAGE = "Retrieval of information from the Agent was successful.";
      public const string UNSUCCESSFUL_CONNECTION_MESSAGE = "Unable to retrieve information from the Agent";

      #endregion

      #region Methods

      public static string GetAvailabilityMessage( string p_currentURI )
      {
         var oBuilder = new StringBuilder();

         try
         {
            var request = WebRequest.Create( p_currentURI ) as HttpWebRequest;
            var doc = new XmlDocument();

            doc.LoadXml( getResponse( request ) );

            XmlNode root = doc.DocumentElement;

            var manager = new XmlNamespaceManager( doc.NameTable );
            manager.AddNamespace("mt", root.NamespaceURI);
            // One ComponentStream per device whose component attribute is Device.
            var nodes = root.SelectNodes("//mt:ComponentStream[@component='Device']", manager);

            if ( nodes.Count == 0 )
            {
               oBuilder.AppendLine(UNSUCCESSFUL_CONNECTION_MESSAGE);
            }
            else
            {
               foreach ( XmlNode node in nodes )
               {
                  var sDeviceName = node.Attributes[ "name" ].Value;

                  // If a device has no Availability event, SelectSingleNode returns null and the
                  // access throws. The catch then appends the failure line after any device lines
                  // already written.
                  if ( node.SelectSingleNode(".//mt:Events/mt:Availability", manager).InnerText == SUCCESSFUL_AVAILABLE_MESSAGE )
                  {
                     oBuilder.AppendLine(string.Format(SUCCESSFUL_CONNECTION_MESSAGE, sDeviceName));
                  }
                  else
                  {
                     oBuilder.AppendLine(string.Format("The Agent is unable to get data from the Adapter for device {0}", sDeviceName));
                  }
               }
            }
         }
         catch ( Exception )
         {
            oBuilder.AppendLine(UNSUCCESSFUL_CONNECTION_MESSAGE);
         }

         return oBuilder.ToString();
      }
      public static string GetMTConnectVersion( string p_currentURI, out string p_sResponse, out Exception p_ex )
      {
            // Selects the version attribute of the Header element.
            return GetValueFromURI(p_currentURI, "//mt:Header/@version", out p_sResponse, out p_ex);
        }

      public static string GetValueFromURI(string p_currentURI, string p_xpath, out string p_sResponse, out Exception p_ex)
      {
         p_sResponse = string.Empty;
         p_ex = null;

         var oBuilder = new StringBuilder();

         try
         {
            var request = WebRequest.Create(p_currentURI) as HttpWebRequest;

            // Assigned before parsing, so on an XML error the caller still gets the raw reply
            // along with the exception.
            p_sResponse = getResponse( request );

            var doc = new XmlDocument();

            doc.LoadXml(p_sResponse);

            XmlNode root = doc.DocumentElement;

            var manager = new XmlNamespaceManager(doc.NameTable);
            manager.AddNamespace("mt", root.NamespaceURI);

            var nodes = root.SelectNodes(p_xpath, manager);

            // No match appends the failure message and leaves p_ex null, so a null exception does
            // not mean a value was found.
            if ( nodes.Count == 0 )
            {
               oBuilder.AppendLine(UNSUCCESSFUL_CONNECTION_MESSAGE);
            }
            else
            {
               // Attribute and text nodes give their text through Value. Elements have a null
               // Value, so their InnerText is used instead.
               oBuilder.Append( nodes[ 0 ].Value ?? nodes[ 0 ].InnerText );
            }
         }
         catch ( Exception ex )
         {
            oBuilder.AppendLine(UNSUCCESSFUL_CONNECTION_MESSAGE);
            p_ex = ex;
         }
         return oBuilder.ToString();
      }

      public static XmlNode GetNode( string p_currentURI, string p_xpath, out XmlNamespaceManager p_manager )
      {
         return GetNodes(p_currentURI, p_xpath, out p_manager)[ 0 ];
      }

      /// <summary>
      /// Absolute URIs that are neither UNC nor file are fetched through getResponse; UNC and file
      /// URIs are loaded straight from the path. Nothing is caught here. The out manager lets the
      /// caller run further mt: queries on the returned nodes.
      /// </summary>
      public static XmlNodeList GetNodes(string p_currentURI, string p_xpath, out XmlNamespaceManager p_manager)
      {
         var oDoc = new XmlDocument();

         if ( Uri.TryCreate( p_currentURI, UriKind.Absolute, out var uriResult ) &&
              !uriResult.IsUnc &&
              !uriResult.IsFile )
         {
            var oRequest = WebRequest.Create(p_currentURI) as HttpWebRequest;
            oDoc.LoadXml( getResponse( oRequest ) );
         }
         else if ( uriResult.IsUnc || uriResult.IsFile )
         {
            oDoc.Load( uriResult.ToString() );
         }

         var oRoot = oDoc.DocumentElement;

         p_manager = new XmlNamespaceManager(oDoc.NameTable);
         p_manager.AddNamespace("mt", oRoot.NamespaceURI);

         return oRoot.SelectNodes(p_xpath, p_manager);
      }

      public static string GetAgentRetrievalMessage( string p_currentURI, out string p_sResponse, out Exception p_ex )
      {
         var msg = string.Empty;
         p_sResponse = string.Empty;
         p_ex = null;

         try
         {
            var request = WebRequest.Create( p_currentURI ) as HttpWebRequest;

            p_sResponse = getResponse( request );

            if ( !string.IsNullOrEmpty( p_sResponse ) )
            {
               // The converted text is what the parse checks and what the caller receives.
               p_sResponse = p_sResponse.ConvertInvalidXMLChars();
            }

            // Parsed only to confirm the text is well-formed XML; the document is then discarded.
            new XmlDocument().LoadXml( p_sResponse );

            msg = SUCCESSFUL_RETRIEVAL_MESSAGE;
         }
         catch ( Exception ex )
         {
            msg = UNSUCCESSFUL_CONNECTION_MESSAGE;
            p_ex = ex;
         }
         return msg;
      }

      private static string getResponse( HttpWebRequest p_request )
      {
         // HttpWebRequest.GetResponse throws WebException for error statuses, so the callers'
         // catch blocks cover HTTP failures as well as network ones.
         var response = p_request.GetResponse();

         var status = ( ( HttpWebResponse ) response ).StatusDescription;

         var dataStream = response.GetResponseStream();

         // Open the stream using a StreamReader for easy access.
         var reader = new StreamReader( dataStream );

         // Read the content.
         var responseFromServer = reader.ReadToEnd();

         // Clean up the streams.
         reader.Close();
         dataStream.Close();
         response.Close();

         return responseFromServer;
      }
      #endregion
   }
}
