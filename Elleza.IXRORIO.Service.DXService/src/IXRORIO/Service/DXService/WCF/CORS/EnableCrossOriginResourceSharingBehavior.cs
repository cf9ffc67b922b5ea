/*
 * Adds CORS headers to every reply sent by a WCF endpoint.
 * EnableCrossOriginResourceSharingBehavior serves both as the configuration extension element and
 * as the endpoint behavior it creates. When applied to the dispatcher, it builds a fixed header
 * set and attaches a CustomHeaderMessageInspector. The inspector returns the incoming HTTP request
 * property from AfterReceiveRequest, and WCF hands it back as correlation state to
 * BeforeSendReply. There the headers are added, and OPTIONS preflight replies are turned into 204
 * No Content.
 */
using Elleza.IXRORIO.Service.DXCommon;
using System;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Net;

namespace Elleza.IXRORIO.Service.DXService.WCF.CORS
{
    public class CustomHeaderMessageInspector : IDispatchMessageInspector
    {
        /// <summary>
        /// One dictionary serves every request on the endpoint and is only read after construction.
        /// </summary>
        Dictionary<string, string> requiredHeaders;
        public CustomHeaderMessageInspector(Dictionary<string, string> headers)
        {
            requiredHeaders = headers ?? new Dictionary<string, string>();
        }
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // Whatever is returned here arrives in BeforeSendReply as correlationState.
            var property = request.Properties["httpRequest"] as HttpRequestMessageProperty;
            return property;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            var input = correlationState as HttpRequestMessageProperty;
            var httpHeader = reply.Properties["httpResponse"] as HttpResponseMessageProperty;
            if (httpHeader == null) // Mono's web replies may come without it.
            {
                httpHeader = new HttpResponseMessageProperty();
                reply.Properties["httpResponse"] = httpHeader;
            }
            // All configured headers are added to each reply, whatever the request method.
            foreach (var item in requiredHeaders)
            {
                httpHeader.Headers.Add(item.Key, item.Value);
            }
            // Only preflight OPTIONS requests get their status changed. Other methods keep the
            // status the operation set.
            if (input.Method.ToUpper() == "OPTIONS")
            {
                httpHeader.StatusCode = HttpStatusCode.NoContent;
            }
        }
    }
    public class EnableCrossOriginResourceSharingBehavior : BehaviorExtensionElement, IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {

        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {

        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            var requiredHeaders = new Dictionary<string, string>();
            requiredHeaders.Add("Access-Control-Allow-Origin", "*");
            requiredHeaders.Add("Access-Control-Allow-Methods", "POST,GET,OPTIONS");
            requiredHeaders.Add("Access-Control-Request-Method", "POST,GET,OPTIONS");
            requiredHeaders.Add("Access-Control-Allow-Headers", "Content-Type,Accept,UserID");
            // The value is in seconds: 1728000 divided by 86400 gives 20 days that a browser may
            // cache the preflight result.
            requiredHeaders.Add("Access-Control-Max-Age", "1728000");
            // The inspector is added per endpoint dispatcher, so each endpoint using this behavior
            // gets its own copy of the headers.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CustomHeaderMessageInspector(requiredHeaders));
        }

        public void Validate(ServiceEndpoint endpoint)
        {
            return;
        }

        #region BehaviorExtensionElement Members

        /// <summary>
        /// The configuration system uses this type to match the element to the behavior it creates.
        /// </summary>
        public override System.Type BehaviorType
        {
            get { return typeof(EnableCrossOriginResourceSharingBehavior); }
        }

        /// <summary>
        /// A fresh behavior instance is returned each time, and it carries no state of its own.
        /// </summary>
        protected override object CreateBehavior()
        {
            return new EnableCrossOriginResourceSharingBehavior();
        }

        #endregion
    }
}
