/*
 * Carries the 1.2 authentication message into 1.3 unchanged, passing the key straight to the base.
 */
using Elleza.IXRORIO.Core;


namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class Authenticate : Versions.v1_2_0_0.Message.Authenticate
    {
        public Authenticate(string p_sKey) : base(p_sKey) { }
    }
}
