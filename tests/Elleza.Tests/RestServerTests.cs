using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.ServiceContracts;
using Xunit;

namespace Elleza.Tests
{
    public class RestServerTests
    {
        // Mono's client cannot write a bare JSON body; it sends XML, which the server reads as well.
        class XmlRequestBody : IEndpointBehavior, IClientMessageInspector
        {
            public void AddBindingParameters(ServiceEndpoint p_endpoint, BindingParameterCollection p_parameters) { }
            public void ApplyClientBehavior(ServiceEndpoint p_endpoint, ClientRuntime p_runtime) { p_runtime.MessageInspectors.Add(this); }
            public void ApplyDispatchBehavior(ServiceEndpoint p_endpoint, EndpointDispatcher p_dispatcher) { }
            public void Validate(ServiceEndpoint p_endpoint) { }
            public void AfterReceiveReply(ref Message p_reply, object p_state) { }

            public object BeforeSendRequest(ref Message p_request, IClientChannel p_channel)
            {
                if ((p_request.Properties[WebBodyFormatMessageProperty.Name] as WebBodyFormatMessageProperty)?.Format != WebContentFormat.Json)
                {
                    return null;
                }
                p_request.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(WebContentFormat.Xml);
                ((HttpRequestMessageProperty)p_request.Properties[HttpRequestMessageProperty.Name]).Headers["Content-Type"] = "application/xml; charset=utf-8";
                return null;
            }
        }

        [Fact]
        public void LoginAnswersTheDataFileAccountWithoutLicence()
        {
            var nPort = DxServiceRestFixture.FreePort();
            var sDataFile = Path.Combine(Path.GetTempPath(), "RestServerTests.json");
            File.WriteAllText(sDataFile, "{ \"LoginResponse\": [ { \"AccountNumber\": \"1001\", \"AccountPassword\": \"pw\", \"UserID\": 9, \"AccountID\": 4, " +
                "\"ConnectionString\": \"Data Source=tenant4\", \"License\": \"not-to-be-issued\" } ] }");
            var host = RestServer.Program.Start(nPort, sDataFile);
            try
            {
                var factory = new WebChannelFactory<IAccountService>(new WebHttpBinding(), new Uri("http://127.0.0.1:" + nPort + "/Account/"));
                factory.Endpoint.Behaviors.Add(new XmlRequestBody());
                var response = factory.CreateChannel().Login(new LoginRequest { AccountNumber = "1001", AccountPassword = "pw" });

                Assert.Equal("Data Source=tenant4", response.ConnectionString);
                Assert.Equal(9, response.UserID);
                Assert.Null(response.License);
                Assert.Contains("401", Assert.ThrowsAny<Exception>(() => factory.CreateChannel().Login(new LoginRequest { AccountNumber = "1001", AccountPassword = "wrong" })).Message);
            }
            finally
            {
                host.Abort();
            }
        }
    }
}
