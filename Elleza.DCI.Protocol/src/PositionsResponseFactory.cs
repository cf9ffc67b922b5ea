/*
 * Builds and parses positions-response messages in the class shape that matches a protocol version
 * held by the base class. Create and Deserialize share one ladder of thresholds on m_version
 * (below 1.1, below 1.2, below 1.3, otherwise), so an instance builds and reads the same versioned
 * class. Each result is typed as the 1.0 class, so callers cast to reach fields that later
 * versions add.
 */
namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;

    using Elleza.DCI.Protocol.Converters;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionsResponse"/> objects.
    /// </summary>
    public class PositionsResponseFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The version string goes to the base constructor; both methods here compare only the
        /// inherited m_version, so this string decides which message class is used.
        /// </summary>
        public PositionsResponseFactory(string p_version)
            : base(p_version)
        {
        }

        /// <summary>
        /// Empty or null p_associatedId and p_clientId are stored as null, so the defaults leave
        /// the ids unset; the 1.0 message takes neither and they are dropped.
        /// </summary>
        public Versions.v1_0_0_0.Message.PositionsResponse Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.PositionsResponse(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.PositionsResponse(p_machineId, p_machineName, p_paths)
                                                   {
                                                       AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                                                       ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                                                   };
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Reached for 1.2 up to but not including 1.3, such as 1.2.5; the object is set up
                // exactly as in the 1.1 branch, and only the class differs.
                return new Versions.v1_2_0_0.Message.PositionsResponse(p_machineId, p_machineName, p_paths)
                                                   {
                                                       AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                                                       ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                                                   };
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.PositionsResponse(p_machineId, p_machineName, p_paths)
                                                   {
                                                       AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                                                       ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                                                   };
            }
        }

        /// <summary>
        ///   This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.PositionsResponse"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.PositionsResponse"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.PositionsResponse Deserialize(string p_json)
        {
            // Uses the same thresholds as Create, so a factory with a given version reads JSON
            // into the class its Create builds. From 1.1 upward an AxisPositionsConverter is
            // handed to Json.NET; the 1.0 shape is read with default settings.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.PositionsResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.PositionsResponse>(p_json, new AxisPositionsConverter());
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PositionsResponse>(p_json, new AxisPositionsConverter());
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PositionsResponse>(p_json, new AxisPositionsConverter());
            }
        }
    }
}
