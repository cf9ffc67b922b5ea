/*
 * Positions for one path, as a sequence of AxisPositions entries written after the path name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class PositionsPath : PathBase
    {
        #region API

        [JsonProperty(Order = 2)]
        public IEnumerable<AxisPositions> AxisPositions { get; set; }

        #endregion API
    }
}
