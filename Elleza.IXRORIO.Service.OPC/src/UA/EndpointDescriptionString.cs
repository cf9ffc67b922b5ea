/*
 * Wraps an OPC UA endpoint description for display. The constructor reads the protocol, the
 * display name of the security policy, the security mode and the encoding once, and stores them in
 * fields. It then builds the display string that ToString returns. Nothing here rebuilds these
 * values, so later changes made to the wrapped description are not reflected in them.
 */
using System.Linq;
using System.Text;
using Opc.Ua;
using opcua = Opc.Ua;

namespace Elleza.IXRORIO.Service.OPC.UA
{
    public class EndpointDescriptionString
    {
        private Protocol m_oProtocol;
        private EndpointDescription m_oEndpointDescription;
        private MessageSecurityMode m_enumMessageSecurityMode;
        private string m_sCurrentPolicy;
        private OPCUAEncoding m_enumEncoding;
        private string m_sStringRepresentation;

        public EndpointDescriptionString(EndpointDescription endpointDescription)
        {
            m_oEndpointDescription = endpointDescription;
            m_oProtocol = new Protocol(endpointDescription);
            // The constructor dereferences the description, so a null description cannot be
            // wrapped.
            m_sCurrentPolicy = SecurityPolicies.GetDisplayName(endpointDescription.SecurityPolicyUri);
            m_enumMessageSecurityMode = endpointDescription.SecurityMode;
            // Both Optional and Required binary support count as Binary here; only None maps to
            // Xml.
            switch(m_oEndpointDescription.EncodingSupport)
            {
                case BinaryEncodingSupport.Optional:
                case BinaryEncodingSupport.Required:
                    m_enumEncoding = OPCUAEncoding.Binary;
                    break;
                case BinaryEncodingSupport.None:
                    m_enumEncoding = OPCUAEncoding.Xml;
                    break;
            }

            BuildEndpointDescription();
        }

        public EndpointDescription EndpointDescription  => m_oEndpointDescription;

        public string EndpointURL
          {
            get
            {
              // Returns an empty string instead of null when there is no description.
              if(EndpointDescription != null)
                return EndpointDescription.EndpointUrl;

              return string.Empty;
            }
        }
        public Protocol Protocol
            => m_oProtocol;

        public string CurrentPolicy
            => m_sCurrentPolicy;

        public MessageSecurityMode MessageSecurityMode
            => m_enumMessageSecurityMode;

        public OPCUAEncoding Encoding
            => m_enumEncoding;

        public override string ToString()
            => m_sStringRepresentation;

        public bool Is256Policy {
          get
          {
            // Returns false when the policy URI is null, empty or whitespace, before any
            // comparison is made.
            if(EndpointDescription == null || string.IsNullOrWhiteSpace(EndpointDescription.SecurityPolicyUri))
              return false;

            // Only an exact match with the Basic256Sha256 or Basic256 policy URI counts.
            return new[] { SecurityPolicies.Basic256Sha256, SecurityPolicies.Basic256 }.Contains(EndpointDescription.SecurityPolicyUri);
          }

        }

        private void BuildEndpointDescription()
        {
            // The result has the form "<protocol> - <mode name> - <policy display name> -
            // <encoding>". With Optional support the last part reads "Binary/Xml", unlike the
            // single Binary value stored in the encoding field.
            m_sStringRepresentation = m_oProtocol + " - ";
            m_sStringRepresentation += m_oEndpointDescription.SecurityMode + " - ";
            m_sStringRepresentation += SecurityPolicies.GetDisplayName(m_oEndpointDescription.SecurityPolicyUri) + " - ";
            switch(m_oEndpointDescription.EncodingSupport)
            {
                case BinaryEncodingSupport.None:
                    m_sStringRepresentation += OPCUAEncoding.Xml;
                    break;
                case BinaryEncodingSupport.Required:
                    m_sStringRepresentation += OPCUAEncoding.Binary;
                    break;
                case BinaryEncodingSupport.Optional:
                    m_sStringRepresentation += OPCUAEncoding.Binary + "/" + OPCUAEncoding.Xml;
                    break;
            }
        }
    }
}
