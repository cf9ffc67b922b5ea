/*
 * Creates parameter notifications for a machine, either bare or carrying a parameter name and
 * value, as the class of the factory's protocol version, and parses JSON into that class. Every
 * method branches at 1.1, 1.2 and 1.3 in rising order, so 1.2.1 selects the 1.2 class. The two
 * Create overloads treat associated and client IDs differently. The first turns empty values into
 * null, while the second stores them as passed.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;
    using System;

    public class ParameterNotificationFactory : ADCIMessageVersionFactory
    {
        public ParameterNotificationFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Sets only the machine fields and the two IDs; Parameter and Value are not touched here.
        /// </summary>
        public ParameterNotification Create(int p_machineId, string p_machineName, string p_associatedId = "", string p_clientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // Before 1.1 the message takes no associated or client ID, so both arguments are
                // dropped.
                return new Versions.v1_0_0_0.Message.ParameterNotification(p_machineId, p_machineName);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // Empty or null IDs become null here, so the default arguments leave both IDs
                // null.
                return new Versions.v1_1_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
        }

        /// <summary>
        /// Parameter and Value are both carried as plain strings in every version.
        /// </summary>
        public ParameterNotification Create(int p_machineId, string p_machineName, string p_parameter, string p_value, string p_associatedId = "", string p_clientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // As in the other overload, version 1.0 ignores the two ID arguments.
                return new Versions.v1_0_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    Parameter = p_parameter,
                    Value = p_value
                };
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // The IDs are assigned as given, so with the defaults the message holds empty
                // strings rather than the null the first overload would give.
                return new Versions.v1_1_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    AssociatedId = p_associatedId,
                    ClientId = p_clientId,
                    Parameter = p_parameter,
                    Value = p_value
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    AssociatedId = p_associatedId,
                    ClientId = p_clientId,
                    Parameter = p_parameter,
                    Value = p_value
                };
            }
            else
            {
                // Versions from 1.3 on, such as 1.5, build the 1.3 class with the same four
                // values.
                return new Versions.v1_3_0_0.Message.ParameterNotification(p_machineId, p_machineName)
                {
                    AssociatedId = p_associatedId,
                    ClientId = p_clientId,
                    Parameter = p_parameter,
                    Value = p_value
                };
            }
        }

        /// <summary>
        /// The class read into follows m_version only; fields the text carries for another version
        /// are not used to pick it.
        /// </summary>
        public ParameterNotification Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.ParameterNotification>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.ParameterNotification>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.ParameterNotification>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ParameterNotification>(p_json);
            }
        }
    }
}
