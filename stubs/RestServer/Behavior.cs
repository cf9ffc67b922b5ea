// Part of the REST stand-in (see Program.cs): what Mono's WebHttpBehavior lacks on the server side. It reads wrapped
// request bodies with more than one part (Mono reads the wrapper once per part and fails), and answers errors with a
// plain status instead of a fault (Mono's JSON writer cannot write a fault and ends the process).
using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;

namespace RestServer
{
    public class StandInBehavior : WebHttpBehavior
    {
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription p_operation, ServiceEndpoint p_endpoint)
        {
            var get = p_operation.Behaviors.Find<WebGetAttribute>();
            var invoke = p_operation.Behaviors.Find<WebInvokeAttribute>();
            var bodyStyle = get?.BodyStyle ?? invoke?.BodyStyle ?? DefaultBodyStyle;
            var template = new UriTemplate(get?.UriTemplate ?? invoke?.UriTemplate ?? p_operation.Name);
            var parts = p_operation.Messages[0].Body.Parts;
            var wrapped = bodyStyle == WebMessageBodyStyle.Wrapped || bodyStyle == WebMessageBodyStyle.WrappedRequest;
            // UriTemplate gives its variable names in upper case, so part names are upper-cased
            // before they are compared. Parts bound from the path or query are not counted as body
            // parts. The custom formatter is used only when two or more body parts remain, and
            // otherwise WebHttpBehavior's own formatter is kept.
            if (wrapped && parts.Count(p => !template.PathSegmentVariableNames.Concat(template.QueryValueVariableNames).Contains(p.Name.ToUpperInvariant())) > 1)
            {
                return new WrappedRequestFormatter(template, p_operation, p_endpoint);
            }
            return base.GetRequestDispatchFormatter(p_operation, p_endpoint);
        }

        public override void ApplyDispatchBehavior(ServiceEndpoint p_endpoint, EndpointDispatcher p_endpointDispatcher)
        {
            base.ApplyDispatchBehavior(p_endpoint, p_endpointDispatcher);
            // The services share one listener: the longest address that prefixes the request wins (DX/Ping/ over DX/).
            p_endpointDispatcher.FilterPriority = p_endpoint.Address.Uri.Segments.Length;
            p_endpointDispatcher.ChannelDispatcher.ErrorHandlers.Insert(0, new PlainErrorHandler());
        }
    }

    class WrappedRequestFormatter : IDispatchMessageFormatter
    {
        readonly UriTemplate m_template;
        readonly OperationDescription m_operation;
        readonly ServiceEndpoint m_endpoint;

        public WrappedRequestFormatter(UriTemplate p_template, OperationDescription p_operation, ServiceEndpoint p_endpoint)
        {
            m_template = p_template;
            m_operation = p_operation;
            m_endpoint = p_endpoint;
        }

        public void DeserializeRequest(Message p_message, object[] p_parameters)
        {
            OperationContext.Current.Extensions.Add(new WebOperationContext(OperationContext.Current));
            var parts = m_operation.Messages[0].Body.Parts;
            var match = m_template.Match(m_endpoint.Address.Uri, p_message.Headers.To);
            var isJson = (p_message.Properties.TryGetValue(WebBodyFormatMessageProperty.Name, out var format) ? (format as WebBodyFormatMessageProperty)?.Format : null) == WebContentFormat.Json;
            for (int i = 0; i < parts.Count; i++)
            {
                var value = match?.BoundVariables[parts[i].Name];
                p_parameters[i] = value == null ? null : new QueryStringConverter().ConvertStringToValue(value, parts[i].Type);
            }
            var reader = p_message.GetReaderAtBodyContents();
            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                var part = parts.FirstOrDefault(p => p.Name == reader.LocalName);
                if (part == null)
                {
                    reader.Skip();
                    continue;
                }
                var serializer = isJson ? (XmlObjectSerializer)new DataContractJsonSerializer(part.Type, part.Name) : new DataContractSerializer(part.Type, part.Name, reader.NamespaceURI);
                p_parameters[parts.IndexOf(part)] = serializer.ReadObject(reader, false);
            }
        }

        public Message SerializeReply(MessageVersion p_messageVersion, object[] p_parameters, object p_result)
        {
            throw new NotSupportedException();
        }
    }

    class PlainErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception p_error)
        {
            Console.WriteLine(p_error.GetType().Name + ": " + p_error.Message);
            return true;
        }

        public void ProvideFault(Exception p_error, MessageVersion p_version, ref Message p_fault)
        {
            p_fault = Message.CreateMessage(p_version, null, p_error.Message);
            p_fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Xml));
            p_fault.Properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty { StatusCode = HttpStatusCode.InternalServerError });
        }
    }
}
