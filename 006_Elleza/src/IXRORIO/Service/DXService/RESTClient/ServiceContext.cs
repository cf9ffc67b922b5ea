using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.ServiceContracts;
using Elleza.IXRORIO.Service.DXCommon;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class ServiceContext : IDisposable
    {
        private readonly OperationContextScope m_contextScope;
        private bool m_bDisposed;

        public ServiceContext(object channel, string conString)
        {
            if (string.IsNullOrEmpty(conString))
            {
                throw new Exception( "Configuration for the DxService is not setup properly.");
            }

            m_contextScope = new OperationContextScope((IContextChannel)channel);
            if (WebOperationContext.Current == null)
            {
                return;
            }

            WebOperationContext.Current.OutgoingRequest.Headers.Add("ConnectionString", conString);
        }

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

        public static string GetServiceURL<T>()
        {
            string sService = "";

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

            string sBaseURL = UserConfiguration.Current.WCFRestServiceURL;
            return sBaseURL + (sBaseURL.EndsWith("/") ? "" : "/") + sService + "/";
        }

        /// <summary>
        /// What Mono's web client lacks: it cannot write a bare JSON request body, so requests are
        /// sent as XML, which the server reads as well; and it cannot read a Stream reply, which is
        /// read here from the raw body.
        /// </summary>
        private class MonoWebClient : IEndpointBehavior, IClientMessageInspector
        {
            public void AddBindingParameters(ServiceEndpoint p_endpoint, BindingParameterCollection p_parameters) { }
            public void ApplyDispatchBehavior(ServiceEndpoint p_endpoint, EndpointDispatcher p_dispatcher) { }
            public void Validate(ServiceEndpoint p_endpoint) { }
            public void AfterReceiveReply(ref Message p_reply, object p_state) { }

            public void ApplyClientBehavior(ServiceEndpoint p_endpoint, ClientRuntime p_runtime)
            {
                p_runtime.MessageInspectors.Add(this);
                foreach (var operation in p_endpoint.Contract.Operations.Where(x => x.SyncMethod?.ReturnType == typeof(Stream)))
                {
                    var clientOperation = p_runtime.Operations[operation.Name];
                    clientOperation.Formatter = new StreamReply(clientOperation.Formatter);
                }
            }

            public object BeforeSendRequest(ref Message p_request, IClientChannel p_channel)
            {
                if (p_request.Properties.ContainsKey(WebBodyFormatMessageProperty.Name))
                    p_request.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(WebContentFormat.Xml);
                return null;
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

                public object DeserializeReply(Message p_reply, object[] p_parameters)
                {
                    // Mono keeps a raw reply's body as the Stream of its own message class.
                    var oRawStream = p_reply.GetType().GetProperty("Stream")?.GetValue(p_reply) as Stream;
                    if (oRawStream == null)
                        return new MemoryStream(p_reply.GetReaderAtBodyContents().ReadElementContentAsBase64());
                    var oStream = new MemoryStream();
                    oRawStream.CopyTo(oStream);
                    oStream.Position = 0;
                    return oStream;
                }
            }
        }

        public static T GetServiceChannel<T>(bool maxSizes = false) where T : class
        {
            WebChannelFactory<T> factory = new WebChannelFactory<T>(new WebHttpBinding(), new Uri(GetServiceURL<T>()));

            if (factory.Endpoint.Binding is WebHttpBinding)
            {
                (factory.Endpoint.Binding as WebHttpBinding).MaxReceivedMessageSize = int.MaxValue;
                (factory.Endpoint.Binding as WebHttpBinding).ReaderQuotas.MaxStringContentLength = int.MaxValue;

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
                factory.Endpoint.Behaviors.Add(new WebHttpBehavior());
                factory.Endpoint.Behaviors.Add(new MonoWebClient());


            }

            return factory.CreateChannel();
        }

    }
}
