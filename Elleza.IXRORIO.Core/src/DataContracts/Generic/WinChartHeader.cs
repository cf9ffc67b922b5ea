/*
 * Holds the header of a WinChart recording: version, machine name, measurement system, part and
 * serial numbers, an optional date, settings for seven numbered channels and four coolant
 * channels, and accelerometer and temperature units. Channels are spread over numbered properties
 * rather than collections. Code that walks them has to name each property, and adding an eighth
 * channel means adding its Maxval, Transducer and Name properties by hand.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WinChartHeader
    {
        public int IDHead { get; set; }
        public string Version { get; set; }
        public string MachineName { get; set; }
        public string MeasurementSystem { get; set; }
        public string PartNo { get; set; }
        public string SerialNo { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// Each numbered channel has a maximum in ChannelNMaxval, a byte code in ChannelNTransducer
        /// and a label in ChannelNName, and the number in the name is the only link between the
        /// three.
        /// </summary>
        public double? Channel1Maxval { get; set; }
        public double? Channel2Maxval { get; set; }
        public double? Channel3Maxval { get; set; }
        public double? Channel4Maxval { get; set; }
        public double? Channel5Maxval { get; set; }
        public double? Channel6Maxval { get; set; }
        public double? Channel7Maxval { get; set; }
        public byte? Channel1Transducer { get; set; }
        public byte? Channel2Transducer { get; set; }
        public byte? Channel3Transducer { get; set; }
        public byte? Channel4Transducer { get; set; }
        public byte? Channel5Transducer { get; set; }
        public byte? Channel6Transducer { get; set; }
        public byte? Channel7Transducer { get; set; }
        public string Channel1Name { get; set; }
        public string Channel2Name { get; set; }
        public string Channel3Name { get; set; }
        public string Channel4Name { get; set; }
        public string Channel5Name { get; set; }
        public string Channel6Name { get; set; }
        public string Channel7Name { get; set; }
        /// <summary>
        /// These limits are nullable ints, so an absent limit reads as null. MaxCool1 to MaxCool4
        /// and MaxPressure1 to MaxPressure4 share their numbering with CoolChannel1Name to
        /// CoolChannel4Name, and nothing else ties them together.
        /// </summary>
        public int? MaxRPM { get; set; }
        public int? MaxCoolant { get; set; }
        public int? MaxPressure { get; set; }
        public int? MaxCool1 { get; set; }
        public int? MaxCool2 { get; set; }
        public int? MaxCool3 { get; set; }
        public int? MaxCool4 { get; set; }
        public int? MaxPressure1 { get; set; }
        public int? MaxPressure2 { get; set; }
        public int? MaxPressure3 { get; set; }
        public int? MaxPressure4 { get; set; }
        public string CoolChannel1Name { get; set; }
        public string CoolChannel2Name { get; set; }
        public string CoolChannel3Name { get; set; }
        public string CoolChannel4Name { get; set; }
        public byte? Accelerometer { get; set; }
        public string AccelUnits { get; set; }
        public string TemperatureUnits { get; set; }
    }
}
