/*
 * Holds one plant record with its name, identifier, time-zone strings, optional translation id,
 * status and postal address fields, and lets plants be sorted by name.
 */
using System;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class Plant : ISerializedContainer, IBaseContainer, IComparable
    {
        public int PlantId { get; set; }
        public string PlantName { get; set; }
        public string PlantIdentifier { get; set; }
        public string TimeZone { get; set; }
        public string TimeZoneWeb { get; set; }
        public int? TranslationId { get; set; }
        public int StatusId { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }

        public bool IsValid()
        {
            throw new NotImplementedException();
        }

        public IBaseContainer Copy()
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Culture-sensitive comparison of PlantName, with nulls sorting first. A non-Plant
        /// argument throws InvalidCastException and a null argument throws NullReferenceException,
        /// so sorted collections must hold only non-null Plant objects.
        /// </summary>
        public int CompareTo(object obj)
        {
            Plant o = (Plant)obj;
            return String.Compare(this.PlantName, o.PlantName);
        }
    }
}
