using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Adds no members over the base offset measurement.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class OffsetMeasurement : Versions.v1_0_0_0.Message.OffsetMeasurement
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="OffsetMeasurement"/> class.
        /// </summary>
        public OffsetMeasurement()
            : base()
        {
        }
        #endregion

    }
}
