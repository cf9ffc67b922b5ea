/*
 * Makes the v1_1_0_0 Authenticate message available in v1_2_0_0. The constructor passes the key
 * string unchanged to its base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using static Elleza.IXRORIO.Core.LicenseEnums;
    using System;

    [Serializable]
    public class Authenticate : Versions.v1_1_0_0.Message.Authenticate
    {
        public Authenticate(string p_sKey) : base(p_sKey)
        {
        }
    }
}
