using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
 //
 // Summary:
 // Represents the session information that is used by a reliable session.
 public enum SessionType
 {
  /// <summary>
  /// The numeric values are part of the contract and must stay stable.
  /// </summary>
  ReliableSession = 0,
  /// <summary>
  /// The numeric values are part of the contract and must stay stable.
  /// </summary>
  HttpSession = 1,
  /// <summary>
  /// The session id travels in the SOAP headers of each message.
  /// </summary>
  EnabledForSoapHeaders = 2
 }

 //
 // Summary:
 // An enumeration describing the semantics associated with a reliable channel that
 // enforces ordered delivery, but doesn't guarantee delivery.
 public enum PollingAction
 {

  //
  // Summary:
  // Indicates the first message on the polling channel used for retrieving the message
  // buffered at the reliable channel.
  Start = 1,
  //
  // Summary:
  // Indicates an in-process malformed message arrived at the reliable channel.
  Stop = 2,
  //
  // Summary:
  // Indicates a stale message arived at the reliable channel to synchronize the pair
  // of outer http channel and duplex polling channel.
  CorrelatedStop = 3
 }
}
