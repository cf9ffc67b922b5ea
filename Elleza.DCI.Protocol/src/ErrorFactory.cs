/*
 * Builds and parses error messages in the class for the configured protocol version, and turns
 * HTTP connection failures into ready-made error responses. Both Create overloads and Deserialize
 * pick among four classes by the same version bands and return the 1.0 Error type.
 * CheckForConnectionError is static and makes its own ErrorFactory from the version string it
 * receives, so the error it builds follows that string.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Linq;
using System.Net.Http;

namespace Elleza.DCI.Protocol
{
    public class ErrorFactory : ADCIMessageVersionFactory
    {
        public ErrorFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Builds the error from an explicit machine id and name; the bands are below 1.1, below
        /// 1.2, below 1.3, and otherwise 1.3.
        /// </summary>
        public Versions.v1_0_0_0.Message.Error Create(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, string p_message)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Error(p_intent, p_machineId, p_machineName, p_message);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Error(p_intent, p_machineId, p_machineName, p_message);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Error(p_intent, p_machineId, p_machineName, p_message);
            }

            return new Versions.v1_3_0_0.Message.Error(p_intent, p_machineId, p_machineName, p_message);
        }

		/// <summary>
		/// Same bands as the overload above, but the request message itself goes to each
		/// constructor instead of a machine id and name.
		/// </summary>
		public Versions.v1_0_0_0.Message.Error Create(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, Versions.v1_0_0_0.Message.ADCIMessage p_request, string p_message)
		{
			if (m_version < Version.Parse("1.1"))
			{
				return new Versions.v1_0_0_0.Message.Error(p_intent, p_request, p_message);
			}
			else if (m_version < Version.Parse("1.2"))
			{
				return new Versions.v1_1_0_0.Message.Error(p_intent, p_request, p_message);
			}
			else if (m_version < Version.Parse("1.3"))
			{
				return new Versions.v1_2_0_0.Message.Error(p_intent, p_request, p_message);
			}

			return new Versions.v1_3_0_0.Message.Error(p_intent, p_request, p_message);
		}

		/// <summary>
		/// The class is picked by the factory's version alone, not by anything inside the JSON.
		/// </summary>
		public Versions.v1_0_0_0.Message.Error Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.Error>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Error>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Error>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Error>(p_json);
        }

        /// <summary>
        /// Returns null unless ex is an HttpRequestException or an AggregateException holding one
        /// among its direct inner exceptions; deeper nesting is not searched, and a null ex also
        /// gives null.
        /// </summary>
        public static ADCIMessage CheckForConnectionError(Versions.v1_0_0_0.Message.ADCIMessage p_request, string p_version, Exception ex)
        {
            ADCIMessage response = null;

            Exception e = null;            
            if (ex is HttpRequestException)
            {
                e = ex;
            }
            else
            {
                // Takes the first HttpRequestException in the aggregate's inner list; any other
                // exception type leaves e null.
                e = (ex as AggregateException)?
                              .InnerExceptions?
                              .FirstOrDefault(x => x is HttpRequestException);
            }

            if (e is HttpRequestException)
            {
                // return an error
                var factory = new ErrorFactory(p_version);
                // Machine id and name come from the request, so p_request must not be null once an
                // HTTP failure is matched.
                response = factory.Create(ADCIMessage.MessageIntent.Response, p_request.MachineID, p_request.MachineName, "The machine is not accessible, please ensure the machine is accessible by Elleza DataXchange.");
                // Copying the endpoint and setting OriginMessageId to the request's id tie the
                // error back to the request it answers.
                response.RemoteEndpoint = p_request.RemoteEndpoint;
                response.OriginMessageId = p_request.MessageId;
            }

            return response;
        }
    }
}
