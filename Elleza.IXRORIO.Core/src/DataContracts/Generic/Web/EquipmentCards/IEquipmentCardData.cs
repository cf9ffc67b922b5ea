using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    /// <summary>
    /// EquipmentCardSection has no setter here, so callers cannot assign it through this interface.
    /// </summary>
    public interface IEquipmentCardData
    {
        [DataMember]
        int EquipmentId { get; set; }

        [DataMember]
        string EquipmentName { get; set; }

        /// <summary>
        /// Gets an ambiguous parameter that helps in dynamic sql generation;
        /// to know how to convert the string to a valid Sql Where predicate.
        /// </summary>
        [DataMember]
        string EquipmentCardSection { get; }
    }
}
