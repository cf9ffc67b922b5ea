/*
 * Version 1.1 path info subclass with an empty constructor and no members of its own.
 */
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path
{
    public class PathInfo : Versions.v1_0_0_0.Message.Path.PathInfo
    {
        #region Construction

        public PathInfo()
        {
        }
        #endregion
    }
}
