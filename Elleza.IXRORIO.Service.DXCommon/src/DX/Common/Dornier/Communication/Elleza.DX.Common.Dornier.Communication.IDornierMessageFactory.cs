/*
 * Builds an IDornierMessage from a byte buffer, the sender's endpoint and an endian flag.
 */
using System.Net;

namespace Elleza.DX.Common.Dornier.Communication
{
    public interface IDornierMessageFactory
    {
        IDornierMessage CreateDornierMessage(byte[] p_buf, EndPoint p_endPoint, bool p_changeEndian);
    }
}
