/*
 * Builds and parses data subscription notifications for the protocol version held by the factory.
 * Each method checks that version against 1.1, 1.2 and 1.3 and picks the first class whose bound
 * it is below, with anything from 1.3 up taking the 1.3 class. Unlike the other message factories,
 * parsing here adds two custom JSON converters, a path converter and a discrete-data converter,
 * and the same pair is used for every version. Paths are set after construction rather than passed
 * to the constructor.
 */
namespace Elleza.DCI.Protocol
{
    using Converters;
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
    using System;
    using System.Collections.Generic;

    public class DataSubscriptionsNotificationFactory : ADCIMessageVersionFactory
    {
        public DataSubscriptionsNotificationFactory(string p_version)
            : base(p_version)
        {

        }

        /// <summary>
        /// Paths are assigned as the enumerable given, without being enumerated here. The optional
        /// ids default to empty strings, and every branch from 1.1 on stores an empty or null id as
        /// null.
        /// </summary>
        public DataSubscriptionsNotification Create(int p_machineId, string p_machineName, IEnumerable<DataSubscriptionsPath> p_paths, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // For versions below 1.1 only the machine fields and paths are set, so any
                // associated or client ids passed in are dropped.
                return new Versions.v1_0_0_0.Message.DataSubscriptionsNotification(p_machineId, p_machineName) { Paths = p_paths };
            }
            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.DataSubscriptionsNotification(p_machineId, p_machineName)
                {
                    Paths = p_paths,
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.DataSubscriptionsNotification(p_machineId, p_machineName)
                {
                    Paths = p_paths,
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            return new Versions.v1_3_0_0.Message.DataSubscriptionsNotification(p_machineId, p_machineName)
            {
                Paths = p_paths,
                AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
            };
        }

        /// <summary>
        /// Every branch passes the same two converters to Newtonsoft.Json. Adding or changing a
        /// converter means editing all four branches, or one version would read paths differently
        /// from the others.
        /// </summary>
        public DataSubscriptionsNotification Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.DataSubscriptionsNotification>(p_json
                    ,new Newtonsoft.Json.JsonConverter[]
                    {
                        new DataSubscriptionsPathConverter()
                        , new DiscreteDataConverter()
                    });
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.DataSubscriptionsNotification>(p_json
                    , new Newtonsoft.Json.JsonConverter[]
                    {
                        new DataSubscriptionsPathConverter()
                        , new DiscreteDataConverter()
                    });
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.DataSubscriptionsNotification>(p_json
                    , new Newtonsoft.Json.JsonConverter[]
                    {
                        new DataSubscriptionsPathConverter()
                        , new DiscreteDataConverter()
                    });
            }

            // Reached for 1.3 and every later version, so a notification from a newer protocol is
            // read with the 1.3 class.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.DataSubscriptionsNotification>(p_json
                , new Newtonsoft.Json.JsonConverter[]
                {
                    new DataSubscriptionsPathConverter()
                    , new DiscreteDataConverter()
                });
        }
    }
}
