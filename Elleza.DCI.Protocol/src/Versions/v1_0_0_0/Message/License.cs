/*
 * Converts license features into the list of named license entries carried in messages. Each
 * entry's Name is the name of a DCIEquipmentLicenseType member, and its Quantity is always 1.
 */
using System.Collections.Generic;
using System.Net.Configuration;
using Newtonsoft.Json;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class License
    {
        [JsonProperty(Order =1,NullValueHandling=NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public int Quantity { get; set; }

        /// <summary>
        /// Walks the features in order and adds one entry per recognised feature. Any other value,
        /// such as None, adds nothing, and duplicates add duplicate entries. For example,
        /// [IntelligentExchange, None, DataExchange] yields two entries. A null list throws as soon
        /// as the foreach starts.
        /// </summary>
        public static List<License> FromLicenseFeatures(List<LicenseFeature> p_licenseFeatures)
        {
            var lst = new List<License>();
            foreach (var licenseFeature in p_licenseFeatures)
            {
                switch (licenseFeature)
                {
                    case LicenseFeature.IntelligentExchange:
                        lst.Add(new License() {Name = DCIEquipmentLicenseType.VoyaSentry.ToString(), Quantity = 1});
                        break;
                    case LicenseFeature.DataExchange:
                        lst.Add(new License() {Name = DCIEquipmentLicenseType.VoyaRanger.ToString(), Quantity = 1});
                        break;
                }
            }

            return lst;
        }
    }

}
