/*
 * Three data contracts that serialize with an empty namespace, so their elements carry no
 * namespace, and whose Order values fix the element sequence. SRCSettings holds lists of standard
 * and extended per-input settings plus a BitConversion integer. Every setting value is kept as a
 * string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCSettings
    {
        /// <summary>
        /// These defaults apply only to objects built in code. DataContractSerializer skips
        /// constructors when reading, so members missing from the input stay null or zero.
        /// </summary>
        public SRCSettings()
        {
            StandardSettings = new List<SRCStandardSettings>();
            ExtendedSettings = new List<SRCExtendedSettings>();
            BitConversion = 0;
        }

        [DataMember(Order = 1)]
        public List<SRCStandardSettings> StandardSettings { get; set; }

        [DataMember(Order = 2)]
        public List<SRCExtendedSettings> ExtendedSettings { get; set; }

        [DataMember(Order = 3)]
        public int BitConversion { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCStandardSettings
    {
        /// <summary>
        /// Empty strings make a fresh instance serialize with empty elements rather than nil ones.
        /// </summary>
        public SRCStandardSettings()
        {
            Input = string.Empty;
            Function = string.Empty;
            Alternating = string.Empty;
            LatchState = string.Empty;
            Delay = string.Empty;
        }

        [DataMember(Order = 1)]
        public string Input { get; set; }

        [DataMember(Order = 2)]
        public string Function { get; set; }

        [DataMember(Order = 3)]
        public string Alternating { get; set; }

        [DataMember(Order = 4)]
        public string LatchState { get; set; }

        [DataMember(Order = 5)]
        public string Delay { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCExtendedSettings
    {
        /// <summary>
        /// Same empty-string defaults as SRCStandardSettings.
        /// </summary>
        public SRCExtendedSettings()
        {
            Input = string.Empty;
            MaxScaleRange = string.Empty;
            MinScaleRange = string.Empty;
        }

        [DataMember(Order = 1)]
        public string Input { get; set; }

        [DataMember(Order = 2)]
        public string MaxScaleRange { get; set; }

        [DataMember(Order = 3)]
        public string MinScaleRange { get; set; }
    }

}
