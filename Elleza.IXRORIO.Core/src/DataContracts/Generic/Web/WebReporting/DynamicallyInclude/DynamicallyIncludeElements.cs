/*
 * Builds the id strings a card uses to decide which plants, equipment and report groups to
 * include. The factory type only forwards its two constructors to its abstract base.
 * DynamicallyIncludeCardElements reads one DefaultEquipmentCardSettings and fills the string
 * members it inherits. With no EquipmentMapping it copies the flat EquipmentIds and
 * ReportGroupIds; otherwise it parses the mapping JSON into an EquipmentMappingFilter and collects
 * ids from each plant and each of its groups. The settings argument must not be null, because
 * every path reads from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.DynamicallyInclude;
using Elleza.IXRORIO.Core.Helpers;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting.DynamicallyInclude
{
    [DataContract(Namespace = "")]
    public class DynamicallyIncludeElementsFactory : ADynamicallyIncludeElementsFactory
    {
        public DynamicallyIncludeElementsFactory()
            : base()
        {
        }

        /// <summary>
        /// The settings arrive as object and are passed unchanged to the base constructor.
        /// </summary>
        public DynamicallyIncludeElementsFactory(object p_defaultCardSetings)
            : base(p_defaultCardSetings)
        {
        }
    }

    [DataContract(Namespace = "")]
    public class DynamicallyIncludeCardElements : ADynamicallyIncludeEquipmentElements
    {
        public DynamicallyIncludeCardElements()
        {
        }

        public DynamicallyIncludeCardElements(DefaultEquipmentCardSettings p_defaultCardSetings)
        {
            // A missing flag becomes the literal string "false" rather than null.
            this.DynamicallyIncludeEquipment = p_defaultCardSetings.DynamicallyIncludeEquipment ?? "false";

            // Null groupings become empty strings, and an empty FilterGrouping matches no case of
            // the switch below.
            this.FilterGrouping = p_defaultCardSetings.DisplayGrouping ?? string.Empty;
            this.EquipmentGrouping = p_defaultCardSetings.EquipmentGrouping ?? string.Empty;

            // Set from EquipmentIds on both paths, even when a mapping later replaces
            // EquipmentList. Null or empty ids give an empty string.
            this.EquipmentOrdinalList = p_defaultCardSetings.EquipmentIds == null || p_defaultCardSetings.EquipmentIds.Count() == 0 ? string.Empty : StringHelper.ConvertListStringToCommaSeparated(p_defaultCardSetings.EquipmentIds.ToList());


            // A null or empty mapping takes the flat id lists as they are and skips JSON parsing.
            // On this path EquipmentMapping and EquipmentMappingFilter are not assigned.
            if (string.IsNullOrEmpty(p_defaultCardSetings.EquipmentMapping))
            {
                this.PlantList = string.Empty;
                this.EquipmentList = p_defaultCardSetings.EquipmentIds == null || p_defaultCardSetings.EquipmentIds.Count() == 0 ? string.Empty : StringHelper.ConvertListStringToCommaSeparated(p_defaultCardSetings.EquipmentIds.ToList());
                this.ReportGroupList = p_defaultCardSetings.ReportGroupIds == null || p_defaultCardSetings.ReportGroupIds.Count() == 0 ? string.Empty : StringHelper.ConvertListStringToCommaSeparated(p_defaultCardSetings.ReportGroupIds.ToList());


                return;
            }

            this.EquipmentMapping = p_defaultCardSetings.EquipmentMapping;
            // The parsed filter and its plants list must both be non-null, or the Select below
            // throws.
            this.EquipmentMappingFilter = JsonCoreHelper.FromJson<EquipmentMappingFilter>(this.EquipmentMapping);
            // Plant ids keep the order and any duplicates of the JSON, so plants 3, 7, 3 give
            // three ids.
            var plantIds = this.EquipmentMappingFilter.plants.Select(x => x.plant).ToList();
            this.PlantList = StringHelper.ConvertListIntToCommaSeparated(plantIds);
        
            var equipmentIds = new List<int>();

            var reportGroupIds = new List<int>();

            // Cases "0", "1" and "2" run the same walk. Any other value, including the empty
            // default, leaves both id lists empty, so ReportGroupList and EquipmentList are built
            // from empty lists.
            switch (this.FilterGrouping)
            {
                case "0":
                    {
                        foreach (var plant in this.EquipmentMappingFilter.plants)
                        {
                            if (plant.equipment != null)
                            {
                                // Ids are appended without removing duplicates. A plant with
                                // equipment [10, 11] and a group {group 5, equipment [11]} yields
                                // equipment ids 10, 11, 11 and report group id 5.
                                equipmentIds.AddRange(plant.equipment);
                            }

                            if (plant.groups != null)
                            {
                                foreach (var item in plant.groups)
                                {
                                    // A group's id is recorded even when that group lists no
                                    // equipment.
                                    reportGroupIds.Add(item.group);

                                    if (item.equipment != null)
                                    {
                                        equipmentIds.AddRange(item.equipment);
                                    }

                                }
                            }
                        }
                        break;
                    }
                case "1":
                case "2":
                    {
                        foreach (var plant in this.EquipmentMappingFilter.plants)
                        {
                            if (plant.equipment != null)
                            {
                                equipmentIds.AddRange(plant.equipment);
                            }

                            if (plant.groups != null)
                            {
                                foreach (var item in plant.groups)
                                {
                                    reportGroupIds.Add(item.group);

                                    if (item.equipment != null)
                                    {
                                        equipmentIds.AddRange(item.equipment);
                                    }
                                }

                            }

                        }

                        break;
                    }
            }

            // Both lists are converted after the switch, so every case shares one conversion.
            this.ReportGroupList = StringHelper.ConvertListIntToCommaSeparated(reportGroupIds);
            this.EquipmentList = StringHelper.ConvertListIntToCommaSeparated(equipmentIds);
        }
    }
}
