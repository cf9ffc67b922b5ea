/*
 * Plain record that pairs a channel number and an axis number with the axis type and name as text.
 */
using System;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    public class HeidenhainAxisInfo
    {
        public Int32 ChannelId { get; set; }
        public Int32 AxisId { get; set; }
        public String AxisType { get; set; }
        public String AxisName { get; set; }
    }
}
