/*
 * Builds WCF REST client channels for the service contracts and attaches per-call headers to them.
 * GetServiceChannel<T> maps the contract type to a URL through GetServiceURL, creates a
 * WebChannelFactory on a binding whose encoder can also write raw Stream bodies, raises the size
 * limits and timeouts, and adds WebHttpBehavior and then MonoWebClient, which swaps in formatters
 * per operation. On each request, MonoWebClient.BeforeSendRequest sets the thread-static
 * RawBodyNext flag, which Encoder.ContentType reads. WrappedRequest puts a Stream parameter in the
 * RawBody message property, which Encoder.WriteMessage copies to the wire. ServiceContext opens an
 * OperationContextScope on a channel so that headers added to the current web context go out with
 * calls made while it is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;
using Elleza.IXRORIO.Core.ServiceContracts;
using Elleza.IXRORIO.Service.DXCommon;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    /// <summary>
    /// While an instance is alive, calls made on this thread through the given channel carry the
    /// added headers. Disposing it closes the scope and restores the operation context that was
    /// current before it was created.
    /// </summary>
    public class ServiceContext : IDisposable
    {
        /// <summary>
        /// Makes the channel's operation context current on the creating thread until disposed.
        /// </summary>
        private readonly OperationContextScope m_contextScope;
        /// <summary>
        /// Set once by Dispose so that a second call does nothing.
        /// </summary>
        private bool m_bDisposed;

        /// <summary>
        /// An empty or null conString throws before any scope is opened, so nothing is left to
        /// dispose. A channel that is not an IContextChannel fails the cast. Proxies from
        /// GetServiceChannel implement IContextChannel.
        /// </summary>
        public ServiceContext(object channel, string conString)
        {
            if (string.IsNullOrEmpty(conString))
            {
                throw new Exception( "Configuration for the DxService is not setup properly.");
            }

            m_contextScope = new OperationContextScope((IContextChannel)channel);
            // When there is no web operation context, the scope still stays open but no header is
            // added.
            if (WebOperationContext.Current == null)
            {
                return;
            }

            // The header is sent on every request made through this channel while the scope is
            // current.
            WebOperationContext.Current.OutgoingRequest.Headers.Add("ConnectionString", conString);
        }

        /// <summary>
        /// Same as the other constructor, but also sends the user id as its decimal string, for
        /// example 42 becomes "UserID: 42".
        /// </summary>
        public ServiceContext(object channel, string conString, int LogedInUserID)
        {
            if (string.IsNullOrEmpty(conString))
            {
                throw new Exception("Configuration for the DxService is not setup properly.");
            }

            m_contextScope = new OperationContextScope((IContextChannel)channel);
            if (WebOperationContext.Current == null)
            {
                return;
            }

            WebOperationContext.Current.OutgoingRequest.Headers.Add("ConnectionString", conString);
            WebOperationContext.Current.OutgoingRequest.Headers.Add("UserID", LogedInUserID.ToString());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the scope. Both paths set the flag, so later calls
        /// return at the top.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                m_contextScope?.Dispose();
            }

            m_bDisposed = true;
        }

        /// <summary>
        /// Maps a contract interface to its path segment under the configured base URL. Segments do
        /// not always follow the interface name: for example, IFileUploadService maps to "IO" and
        /// IDxSnapshotService maps to "Snapshot".
        /// </summary>
        public static string GetServiceURL<T>()
        {
            string sService = "";

            // Types are compared for exact equality, so only the listed interfaces match. Any
            // other type leaves the segment empty, giving a URL that ends in "//".
            if (typeof(T) == typeof(IAccountService))
                sService = "Account";
            else if (typeof(T) == typeof(IUserService))
                sService = "User";
            else if (typeof(T) == typeof(ITranslationService))
                sService = "Translation";
            else if (typeof(T) == typeof(ISettingsService))
                sService = "Settings";
            else if (typeof(T) == typeof(IStatusService))
                sService = "Status";
            else if (typeof(T) == typeof(IPlantService))
                sService = "Plant";
            else if (typeof(T) == typeof(IDxService))
                sService = "DX";
            else if (typeof(T) == typeof(IEquipmentService))
                sService = "Equipment";
            else if (typeof(T) == typeof(IMobileService))
                sService = "MobileService";
            else if (typeof(T) == typeof(IMessagingTemplateService))
                sService = "MessagingTemplate";
            else if (typeof(T) == typeof(IShiftService))
                sService = "Shift";
            else if (typeof(T) == typeof(IRTVSettingsService))
                sService = "RTVSettings";
            else if (typeof(T) == typeof(ICustomVariableService))
                sService = "CustomVariable";
            else if (typeof(T) == typeof(IPartService))
                sService = "Part";
            else if (typeof(T) == typeof(ICustomCommandService))
                sService = "CustomCommand";
            else if (typeof(T) == typeof(ITMACFieldService))
                sService = "TMACField";
            else if (typeof(T) == typeof(ITMACCurrentStatusService))
                sService = "TMACCurrentStatus";
            else if (typeof(T) == typeof(IEquipmentProcessService))
                sService = "EquipmentProcess";
            else if (typeof(T) == typeof(IFileUploadService))
                sService = "IO";
            else if (typeof(T) == typeof(IIdealTimeService))
                sService = "IdealTime";
            else if (typeof(T) == typeof(ICommunicationService))
                sService = "Communication";
            else if (typeof(T) == typeof(IItemService))
                sService = "Item";
            else if (typeof(T) == typeof(ISecurityService))
                sService = "Security";
            else if (typeof(T) == typeof(ITableSyncService))
                sService = "TableSync";
            else if (typeof(T) == typeof(IMetricService))
                sService = "Metric";
            else if (typeof(T) == typeof(IWorkOrderService))
                sService = "WorkOrder";
            else if (typeof(T) == typeof(IScheduledDowntimeService))
                sService = "ScheduledDowntime";
            else if (typeof(T) == typeof(IConstantsService))
                sService = "Constants";
            else if (typeof(T) == typeof(IExpressionService))
                sService = "Expression";
            else if (typeof(T) == typeof(IDxSnapshotService))
                sService = "Snapshot";
            else if (typeof(T) == typeof(IDeviceService))
                sService = "Device";
            else if (typeof(T) == typeof(IDXFileService))
                sService = "DXFile";
            else if (typeof(T) == typeof(IODIService))
                sService = "ODI";
            else if (typeof(T) == typeof(IExternalService))
                sService = "External";
            else if (typeof(T) == typeof(IDCIService))
                sService = "DCI";
            else if (typeof(T) == typeof(IAlarmService))
                sService = "Alarm";

            // The base URL is read again on every call, so a change in configuration affects
            // channels created afterwards.
            string sBaseURL = UserConfiguration.Current.WCFRestServiceURL;
            // Normalises the slash between base and segment. A base of "B" or "B/" with
            // IUserService both give "B/User/", and the result always ends in "/".
            return sBaseURL + (sBaseURL.EndsWith("/") ? "" : "/") + sService + "/";
        }

        /// <summary>
        /// A WebHttpBinding whose encoder also writes raw request bodies, which Mono's web encoder
        /// refuses.
        /// </summary>
        private class RawBodyWebHttpBinding : WebHttpBinding
        {
            /// <summary>
            /// Swaps the web encoding element for a wrapper at the same index, so the order of the
            /// binding stack stays unchanged.
            /// </summary>
            public override BindingElementCollection CreateBindingElements()
            {
                var elements = base.CreateBindingElements();
                var encoding = elements.Find<WebMessageEncodingBindingElement>();
                elements[elements.IndexOf(encoding)] = new RawBodyEncoder(encoding);
                return elements;
            }
        }

        /// <summary>
        /// Wraps an encoding binding element and forwards almost everything to it. Only the content
        /// type and the streamed write are changed.
        /// </summary>
        private class RawBodyEncoder : MessageEncodingBindingElement
        {
            /// <summary>
            /// Key of the message property that holds the Stream to send as the body.
            /// WrappedRequest.SerializeRequest sets it, and BeforeSendRequest and
            /// Encoder.WriteMessage test for it.
            /// </summary>
            public const string RAW_BODY = "RawBody";

            /// <summary>
            /// Whether the request about to be sent on this thread has a raw body: Mono's channel
            /// takes the content type from the encoder, before it writes the message.
            /// </summary>
            [ThreadStatic]
            public static bool RawBodyNext;
            private readonly MessageEncodingBindingElement m_oInner;

            public RawBodyEncoder(MessageEncodingBindingElement p_oInner)
            {
                m_oInner = p_oInner;
            }

            public override MessageVersion MessageVersion
            {
                get { return m_oInner.MessageVersion; }
                set { m_oInner.MessageVersion = value; }
            }

            /// <summary>
            /// The clone wraps a clone of the inner element, so a cloned binding does not share its
            /// inner element with this one.
            /// </summary>
            public override BindingElement Clone()
            {
                return new RawBodyEncoder((MessageEncodingBindingElement)m_oInner.Clone());
            }

            public override T GetProperty<T>(BindingContext p_context)
            {
                return m_oInner.GetProperty<T>(p_context);
            }

            /// <summary>
            /// Registers this element in the binding parameters so the transport below finds it as
            /// the encoder to use. It then builds the next factory down and adds no channel of its
            /// own.
            /// </summary>
            public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext p_context)
            {
                p_context.BindingParameters.Add(this);
                return p_context.BuildInnerChannelFactory<TChannel>();
            }

            public override MessageEncoderFactory CreateMessageEncoderFactory()
            {
                return new Factory(m_oInner.CreateMessageEncoderFactory());
            }

            /// <summary>
            /// Creates a single Encoder when constructed and hands out that same instance every
            /// time.
            /// </summary>
            private class Factory : MessageEncoderFactory
            {
                private readonly MessageEncoderFactory m_oInner;
                private readonly Encoder m_oEncoder;

                public Factory(MessageEncoderFactory p_oInner)
                {
                    m_oInner = p_oInner;
                    m_oEncoder = new Encoder(p_oInner.Encoder);
                }

                public override MessageEncoder Encoder => m_oEncoder;
                public override MessageVersion MessageVersion => m_oInner.MessageVersion;
            }

            private class Encoder : MessageEncoder
            {
                private readonly MessageEncoder m_oInner;

                public Encoder(MessageEncoder p_oInner)
                {
                    m_oInner = p_oInner;
                }

                /// <summary>
                /// Because RawBodyNext is thread-static, this only sees the flag if the channel
                /// reads the content type on the thread that ran BeforeSendRequest.
                /// </summary>
                public override string ContentType => RawBodyNext ? "application/octet-stream" : m_oInner.ContentType;
                public override string MediaType => m_oInner.MediaType;
                public override MessageVersion MessageVersion => m_oInner.MessageVersion;

                public override bool IsContentTypeSupported(string p_sContentType)
                {
                    return m_oInner.IsContentTypeSupported(p_sContentType);
                }

                /// <summary>
                /// Replies are decoded by the inner encoder unchanged. Raw replies are handled by
                /// StreamReply.
                /// </summary>
                public override Message ReadMessage(ArraySegment<byte> p_buffer, BufferManager p_bufferManager, string p_sContentType)
                {
                    return m_oInner.ReadMessage(p_buffer, p_bufferManager, p_sContentType);
                }

                public override Message ReadMessage(Stream p_stream, int p_nMaxSizeOfHeaders, string p_sContentType)
                {
                    return m_oInner.ReadMessage(p_stream, p_nMaxSizeOfHeaders, p_sContentType);
                }

                /// <summary>
                /// For a raw request, copies the Stream from its current position to its end and
                /// writes no XML body. The property value must be a Stream or the cast throws.
                /// </summary>
                public override void WriteMessage(Message p_message, Stream p_stream)
                {
                    if (p_message.Properties.ContainsKey(RAW_BODY))
                        ((Stream)p_message.Properties[RAW_BODY]).CopyTo(p_stream);
                    else
                        m_oInner.WriteMessage(p_message, p_stream);
                }

                /// <summary>
                /// Buffered writes go straight to the inner encoder.
                /// </summary>
                public override ArraySegment<byte> WriteMessage(Message p_message, int p_nMaxMessageSize, BufferManager p_bufferManager, int p_nMessageOffset)
                {
                    return m_oInner.WriteMessage(p_message, p_nMaxMessageSize, p_bufferManager, p_nMessageOffset);
                }
            }
        }

        /// <summary>
        /// What Mono's web client lacks: it cannot write a bare JSON request body, so requests are
        /// sent as XML, which the server reads as well; it cannot write a wrapped body of several
        /// parts or a Stream body; and it cannot read a Stream reply.
        /// </summary>
        private class MonoWebClient : IEndpointBehavior, IClientMessageInspector
        {
            /// <summary>
            /// These members are empty: the behaviour adds no binding parameters, does nothing on
            /// the service side and does not change replies in the inspector.
            /// </summary>
            public void AddBindingParameters(ServiceEndpoint p_endpoint, BindingParameterCollection p_parameters) { }
            public void ApplyDispatchBehavior(ServiceEndpoint p_endpoint, EndpointDispatcher p_dispatcher) { }
            public void Validate(ServiceEndpoint p_endpoint) { }
            public void AfterReceiveReply(ref Message p_reply, object p_state) { }

            /// <summary>
            /// Registers itself as the inspector so that BeforeSendRequest runs on every request,
            /// and picks formatters per operation. It wraps the formatter already set on each
            /// operation, which is why it is added after WebHttpBehavior in GetServiceChannel.
            /// </summary>
            public void ApplyClientBehavior(ServiceEndpoint p_endpoint, ClientRuntime p_runtime)
            {
                p_runtime.MessageInspectors.Add(this);
                foreach (var operation in p_endpoint.Contract.Operations)
                {
                    var clientOperation = p_runtime.Operations[operation.Name];
                    // WebGet operations have no WebInvokeAttribute, so they get an empty template
                    // and never get a WrappedRequest.
                    var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
                    var template = new UriTemplate(invoke?.UriTemplate ?? "");
                    // UriTemplate returns its variable names in upper case, which is why part
                    // names are upper-cased before each comparison with this list.
                    var uriNames = template.PathSegmentVariableNames.Concat(template.QueryValueVariableNames).ToList();
                    // For example, the template "Item/{id}" with parameters id, item and note
                    // gives the URI names ["ID"] and the body parts item and note. That is two
                    // parts, so the operation gets a WrappedRequest.
                    var bodyParts = operation.Messages[0].Body.Parts.Where(x => !uriNames.Contains(x.Name.ToUpperInvariant())).ToList();
                    if (invoke != null && (bodyParts.Count > 1 || bodyParts.Any(x => x.Type == typeof(Stream))))
                        clientOperation.Formatter = new WrappedRequest(clientOperation.Formatter, operation, p_endpoint.Address.Uri, invoke.Method, template, uriNames);
                    // An operation that returns a Stream and also needs a WrappedRequest gets
                    // both. StreamReply wraps the WrappedRequest and passes SerializeRequest
                    // through to it.
                    if (operation.SyncMethod?.ReturnType == typeof(Stream))
                        clientOperation.Formatter = new StreamReply(clientOperation.Formatter);
                }
            }

            /// <summary>
            /// The flag is reassigned on every request, so a raw request does not leave
            /// octet-stream set for the next one. Only a JSON body format is rewritten to XML,
            /// which leaves the Raw and Xml formats set by WrappedRequest as they are. Returning
            /// null means no correlation state is passed to AfterReceiveReply.
            /// </summary>
            public object BeforeSendRequest(ref Message p_request, IClientChannel p_channel)
            {
                RawBodyEncoder.RawBodyNext = p_request.Properties.ContainsKey(RawBodyEncoder.RAW_BODY);
                if (p_request.Properties.ContainsKey(WebBodyFormatMessageProperty.Name) && ((WebBodyFormatMessageProperty)p_request.Properties[WebBodyFormatMessageProperty.Name]).Format == WebContentFormat.Json)
                    p_request.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(WebContentFormat.Xml);
                return null;
            }

            /// <summary>
            /// A request body Mono's client cannot write: a Stream, sent raw; or a wrapped body of
            /// several parts, as XML: the operation's wrapper element holding one element per part
            /// not bound in the URI.
            /// </summary>
            private class WrappedRequest : BodyWriter, IClientMessageFormatter
            {
                private readonly IClientMessageFormatter m_oFormatter;
                private readonly OperationDescription m_oOperation;
                private readonly Uri m_oBaseUri;
                private readonly string m_sMethod;
                private readonly UriTemplate m_oTemplate;
                private readonly List<string> m_lstUriNames;
                /// <summary>
                /// Set only on the per-request copy made in SerializeRequest. The formatter
                /// instance itself keeps it null.
                /// </summary>
                private object[] m_parameters;

                /// <summary>
                /// Passing true marks the body writer as buffered, so its contents may be written
                /// more than once.
                /// </summary>
                public WrappedRequest(IClientMessageFormatter p_oFormatter, OperationDescription p_oOperation, Uri p_oBaseUri, string p_sMethod, UriTemplate p_oTemplate, List<string> p_lstUriNames)
                    : base(true)
                {
                    m_oFormatter = p_oFormatter;
                    m_oOperation = p_oOperation;
                    m_oBaseUri = p_oBaseUri;
                    m_sMethod = p_sMethod;
                    m_oTemplate = p_oTemplate;
                    m_lstUriNames = p_lstUriNames;
                }

                /// <summary>
                /// Parameters bound in the URI are turned into strings with QueryStringConverter
                /// and keyed by part name. The remaining parameters are left for the body writer.
                /// </summary>
                public Message SerializeRequest(MessageVersion p_version, object[] p_parameters)
                {
                    var parts = m_oOperation.Messages[0].Body.Parts;
                    var uriValues = new Dictionary<string, string>();
                    foreach (var part in parts.Where(x => m_lstUriNames.Contains(x.Name.ToUpperInvariant())))
                        uriValues[part.Name] = new QueryStringConverter().ConvertValueToString(p_parameters[part.Index], part.Type);

                    // A fresh copy carries this call's parameters because the formatter is shared
                    // by every call on the operation. Concurrent calls therefore do not overwrite
                    // each other's arguments.
                    var oRequest = new WrappedRequest(m_oFormatter, m_oOperation, m_oBaseUri, m_sMethod, m_oTemplate, m_lstUriNames) { m_parameters = p_parameters };
                    var oMessage = Message.CreateMessage(p_version, m_oOperation.Messages[0].Action, oRequest);
                    // Binds the template against the endpoint's base URI. For example, a base
                    // ending in "Item/" and the template "Update/{id}" with id 7 gives a path
                    // ending in "Item/Update/7".
                    oMessage.Headers.To = m_oTemplate.BindByName(m_oBaseUri, uriValues);
                    // Only the first Stream part is sent raw. When it is present, the encoder
                    // copies it in place of the XML wrapper.
                    var oStreamPart = parts.FirstOrDefault(x => x.Type == typeof(Stream));
                    if (oStreamPart != null)
                        oMessage.Properties[RawBodyEncoder.RAW_BODY] = p_parameters[oStreamPart.Index];
                    // Uses the HTTP method named by the operation's WebInvokeAttribute.
                    oMessage.Properties[HttpRequestMessageProperty.Name] = new HttpRequestMessageProperty { Method = m_sMethod };
                    oMessage.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(oStreamPart != null ? WebContentFormat.Raw : WebContentFormat.Xml);
                    return oMessage;
                }

                public object DeserializeReply(Message p_reply, object[] p_parameters)
                {
                    return m_oFormatter.DeserializeReply(p_reply, p_parameters);
                }

                /// <summary>
                /// Writes the operation's wrapper element with one child per body part. Each part
                /// is serialized with DataContractSerializer using the part's name and namespace as
                /// the root element, and takes its value from the parameter at the part's index.
                /// </summary>
                protected override void OnWriteBodyContents(XmlDictionaryWriter p_writer)
                {
                    var body = m_oOperation.Messages[0].Body;
                    p_writer.WriteStartElement(body.WrapperName, body.WrapperNamespace);
                    foreach (var part in body.Parts.Where(x => !m_lstUriNames.Contains(x.Name.ToUpperInvariant())))
                        new DataContractSerializer(part.Type, part.Name, part.Namespace).WriteObject(p_writer, m_parameters[part.Index]);
                    p_writer.WriteEndElement();
                }
            }

            private class StreamReply : IClientMessageFormatter
            {
                private readonly IClientMessageFormatter m_oFormatter;

                public StreamReply(IClientMessageFormatter p_oFormatter)
                {
                    m_oFormatter = p_oFormatter;
                }

                public Message SerializeRequest(MessageVersion p_version, object[] p_parameters)
                {
                    return m_oFormatter.SerializeRequest(p_version, p_parameters);
                }

                /// <summary>
                /// When the reply type has no Stream property, the body is read as base64 element
                /// content instead. Either way, the whole reply is held in memory.
                /// </summary>
                public object DeserializeReply(Message p_reply, object[] p_parameters)
                {
                    // Mono keeps a raw reply's body as the Stream of its own message class.
                    var oRawStream = p_reply.GetType().GetProperty("Stream")?.GetValue(p_reply) as Stream;
                    if (oRawStream == null)
                        return new MemoryStream(p_reply.GetReaderAtBodyContents().ReadElementContentAsBase64());
                    var oStream = new MemoryStream();
                    oRawStream.CopyTo(oStream);
                    // Rewinds the copy so the caller reads the reply from the start.
                    oStream.Position = 0;
                    return oStream;
                }
            }
        }

        public static T GetServiceChannel<T>(bool maxSizes = false) where T : class
        {
            // The channel address is the contract's service URL, built from the current
            // configuration.
            WebChannelFactory<T> factory = new WebChannelFactory<T>(new RawBodyWebHttpBinding(), new Uri(GetServiceURL<T>()));

            if (factory.Endpoint.Binding is WebHttpBinding)
            {
                (factory.Endpoint.Binding as WebHttpBinding).MaxReceivedMessageSize = int.MaxValue;
                (factory.Endpoint.Binding as WebHttpBinding).ReaderQuotas.MaxStringContentLength = int.MaxValue;

                // Raises the object graph limit only on operations that already have a serializer
                // behaviour; the others are left as they are.
                foreach (var op in factory.Endpoint.Contract.Operations)
                {
                    // Mono's web contract description holds no serializer behaviour until the channel opens.
                    var serializer = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                    if (serializer != null)
                        serializer.MaxItemsInObjectGraph = int.MaxValue;
                }

                (factory.Endpoint.Binding as WebHttpBinding).OpenTimeout = TimeSpan.FromMinutes(15);
                (factory.Endpoint.Binding as WebHttpBinding).CloseTimeout = TimeSpan.FromMinutes(15);
                (factory.Endpoint.Binding as WebHttpBinding).ReceiveTimeout = TimeSpan.FromMinutes(15);
                (factory.Endpoint.Binding as WebHttpBinding).SendTimeout = TimeSpan.FromMinutes(15);
                // WebHttpBehavior has to come first so that its formatters exist when
                // MonoWebClient wraps them.
                factory.Endpoint.Behaviors.Add(new WebHttpBehavior());
                factory.Endpoint.Behaviors.Add(new MonoWebClient());


            }

            // Creating the channel opens the factory, which is when the endpoint behaviours are
            // applied. Wrap calls on the returned proxy in a ServiceContext to send the connection
            // headers.
            return factory.CreateChannel();
        }

    }
}
