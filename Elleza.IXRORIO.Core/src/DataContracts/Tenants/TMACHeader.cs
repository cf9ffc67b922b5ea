/*
 * Holds one header record for an equipment process. It has a version string and a measurement
 * system string. It has seven numbered channels, each described by a maximum value, a transducer
 * byte and a name. It also has four coolant channels with maximum, pressure and name values, plus
 * accelerometer and unit fields. Marked Serializable so runtime formatters can write all of it.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACHeader
    {
        public int TMACHeaderId { get; set; }
        public int equipmentProcessId { get; set; }
        public string version { get; set; }
        public string measurementSystem { get; set; }
        /// <summary>
        /// Channel n's maximum, transducer and name live in the properties that carry the same
        /// number, 1 through 7. Code that walks the channels must reach each set by property name,
        /// not by index.
        /// </summary>
        public double? channel1Maxval { get; set; }
        public double? channel2Maxval { get; set; }
        public double? channel3Maxval { get; set; }
        public double? channel4Maxval { get; set; }
        public double? channel5Maxval { get; set; }
        public double? channel6Maxval { get; set; }
        public double? channel7Maxval { get; set; }
        public byte? channel1Transducer { get; set; }
        public byte? channel2Transducer { get; set; }
        public byte? channel3Transducer { get; set; }
        public byte? channel4Transducer { get; set; }
        public byte? channel5Transducer { get; set; }
        public byte? channel6Transducer { get; set; }
        public byte? channel7Transducer { get; set; }
        public string channel1Name { get; set; }
        public string channel2Name { get; set; }
        public string channel3Name { get; set; }
        public string channel4Name { get; set; }
        public string channel5Name { get; set; }
        public string channel6Name { get; set; }
        public string channel7Name { get; set; }
        /// <summary>
        /// Nullable integers; null marks an absent value, which is distinct from a limit of zero.
        /// </summary>
        public int? maxRPM { get; set; }
        public int? maxCoolant { get; set; }
        public int? maxPressure { get; set; }
        public int? maxCool1 { get; set; }
        public int? maxCool2 { get; set; }
        public int? maxCool3 { get; set; }
        public int? maxCool4 { get; set; }
        public int? maxPressure1 { get; set; }
        public int? maxPressure2 { get; set; }
        public int? maxPressure3 { get; set; }
        public int? maxPressure4 { get; set; }
        public string coolChannel1Name { get; set; }
        public string coolChannel2Name { get; set; }
        public string coolChannel3Name { get; set; }
        public string coolChannel4Name { get; set; }
        /// <summary>
        /// accelerometer is a nullable byte, while accelUnits and temperatureUnits are free text
        /// with no validation.
        /// </summary>
        public byte? accelerometer { get; set; }
        public string accelUnits { get; set; }
        public string temperatureUnits { get; set; }
    }
}
