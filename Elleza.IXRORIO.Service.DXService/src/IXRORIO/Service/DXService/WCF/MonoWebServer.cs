using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;

namespace Elleza.IXRORIO.Service.DXService.WCF
{
    /// <summary>
    /// What Mono's web host lacks (as ServiceContext's MonoWebClient does for the client): it reads a
    /// wrapped request body once per parameter, so an operation with several body parameters fails;
    /// its HTTP channel gives no RemoteEndpointMessageProperty; it sends a CORS preflight to an operation;
    /// and it ends the process when it writes the fault for a request body it cannot read.
    /// </summary>
    public class MonoWebServer : IEndpointBehavior, IDispatchMessageInspector, IErrorHandler
    {
        public void AddBindingParameters(ServiceEndpoint p_endpoint, BindingParameterCollection p_parameters) { }
        public void ApplyClientBehavior(ServiceEndpoint p_endpoint, ClientRuntime p_runtime) { }
        public void Validate(ServiceEndpoint p_endpoint) { }
        public void BeforeSendReply(ref Message p_reply, object p_state) { }

        public void ApplyDispatchBehavior(ServiceEndpoint p_endpoint, EndpointDispatcher p_dispatcher)
        {
            p_dispatcher.DispatchRuntime.MessageInspectors.Add(this);
            p_dispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
            var preflight = new Preflight(p_dispatcher.DispatchRuntime.OperationSelector);
            p_dispatcher.DispatchRuntime.OperationSelector = preflight;
            p_dispatcher.DispatchRuntime.UnhandledDispatchOperation.Invoker = preflight;
            foreach (var operation in p_endpoint.Contract.Operations)
            {
                var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
                var template = new UriTemplate(invoke?.UriTemplate ?? "");
                if (invoke != null && (invoke.BodyStyle == WebMessageBodyStyle.Wrapped || invoke.BodyStyle == WebMessageBodyStyle.WrappedRequest) &&
                    operation.Messages[0].Body.Parts.Count > 1 && template.PathSegmentVariableNames.Count + template.QueryValueVariableNames.Count == 0)
                {
                    var dispatch = p_dispatcher.DispatchRuntime.Operations[operation.Name];
                    dispatch.Formatter = new WrappedRequest(dispatch.Formatter, operation);
                }
            }
        }

        public object AfterReceiveRequest(ref Message p_request, IClientChannel p_channel, InstanceContext p_instanceContext)
        {
            // Mono's request context holds the listener's request, with the client's address.
            var context = OperationContext.Current?.RequestContext;
            var info = context?.GetType().GetProperty("Context")?.GetValue(context);
            var request = info?.GetType().GetProperty("Request")?.GetValue(info);
            if (request != null && !p_request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name))
                p_request.Properties[RemoteEndpointMessageProperty.Name] = new RemoteEndpointMessageProperty(
                    (string)request.GetType().GetProperty("ClientIPAddress").GetValue(request), (int)request.GetType().GetProperty("ClientPort").GetValue(request));
            return null;
        }

        public bool HandleError(Exception p_error)
        {
            return false;
        }

        public void ProvideFault(Exception p_error, MessageVersion p_version, ref Message p_fault)
        {
            // The fault Mono's host writes for an operation's exception (these services include the details).
            p_fault = Message.CreateMessage(p_version, new FaultCode("InternalServiceFault", "http://schemas.microsoft.com/ws/2005/05/addressing/none"), p_error.Message, new ExceptionDetail(p_error), null);
        }

        /// <summary>
        /// A CORS preflight (OPTIONS) goes to the unhandled operation, as on .NET (Mono's selector picks the
        /// operation at that address whatever its method, and its unhandled operation has no invoker): it
        /// answers with no body, to which the CORS inspector adds its headers.
        /// </summary>
        private class Preflight : BodyWriter, IDispatchOperationSelector, IOperationInvoker
        {
            private readonly IDispatchOperationSelector m_oSelector;

            public Preflight(IDispatchOperationSelector p_oSelector)
                : base(true)
            {
                m_oSelector = p_oSelector;
            }

            public bool IsSynchronous => true;

            public string SelectOperation(ref Message p_message)
            {
                return (p_message.Properties[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty)?.Method == "OPTIONS" ? "" : m_oSelector.SelectOperation(ref p_message);
            }

            public object[] AllocateInputs() => new object[1];
            public object Invoke(object p_instance, object[] p_inputs, out object[] p_outputs)
            {
                p_outputs = new object[0];
                return Message.CreateMessage(MessageVersion.None, null, this);
            }
            public IAsyncResult InvokeBegin(object p_instance, object[] p_inputs, AsyncCallback p_callback, object p_state) => throw new NotSupportedException();
            public object InvokeEnd(object p_instance, out object[] p_outputs, IAsyncResult p_result) => throw new NotSupportedException();
            protected override void OnWriteBodyContents(XmlDictionaryWriter p_writer) { }
        }

        /// <summary>
        /// Reads the wrapper once: one element per parameter, by its name (JSON: the root object's members).
        /// </summary>
        private class WrappedRequest : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter m_oFormatter;
            private readonly OperationDescription m_oOperation;

            public WrappedRequest(IDispatchMessageFormatter p_oFormatter, OperationDescription p_oOperation)
            {
                m_oFormatter = p_oFormatter;
                m_oOperation = p_oOperation;
            }

            public void DeserializeRequest(Message p_message, object[] p_parameters)
            {
                OperationContext.Current.Extensions.Add(new WebOperationContext(OperationContext.Current));
                var bJson = (p_message.Properties[WebBodyFormatMessageProperty.Name] as WebBodyFormatMessageProperty)?.Format == WebContentFormat.Json;
                foreach (var part in m_oOperation.Messages[0].Body.Parts)
                    p_parameters[part.Index] = part.Type.IsValueType ? Activator.CreateInstance(part.Type) : null;
                var reader = p_message.GetReaderAtBodyContents();
                reader.ReadStartElement();
                while (reader.IsStartElement())
                {
                    var part = m_oOperation.Messages[0].Body.Parts.FirstOrDefault(x => x.Name == reader.LocalName);
                    if (part == null)
                        reader.Skip();
                    else
                        p_parameters[part.Index] = bJson ? new DataContractJsonSerializer(part.Type, part.Name).ReadObject(reader)
                            : new DataContractSerializer(part.Type, part.Name, part.Namespace).ReadObject(reader);
                }
            }

            public Message SerializeReply(MessageVersion p_version, object[] p_parameters, object p_result)
            {
                return m_oFormatter.SerializeReply(p_version, p_parameters, p_result);
            }
        }
    }
}
