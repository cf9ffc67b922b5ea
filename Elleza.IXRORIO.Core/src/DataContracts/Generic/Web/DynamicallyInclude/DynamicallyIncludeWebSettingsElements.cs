/*
 * Builds the dynamically included equipment fields from a default filter settings object,
 * flattening its equipment section into strings. Without an equipment mapping, equipment and
 * report group ids are copied straight across. With one, the mapping JSON is parsed and plant,
 * group and equipment ids are gathered from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using Elleza.IXRORIO.Core.Helpers;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.DynamicallyInclude
{
	[DataContract(Namespace = "")]
	public class DynamicallyIncludeWebSettingsElements : ADynamicallyIncludeEquipmentElements
	{
        /// <summary>
        /// Leaves every member null.
        /// </summary>
        public DynamicallyIncludeWebSettingsElements() { }

        /// <summary>
        /// Needs p_defaultCardSetings and its EquipmentSection to be non-null, as both are
        /// dereferenced directly.
        /// </summary>
        public DynamicallyIncludeWebSettingsElements(DefaultFilterWebSettings p_defaultCardSetings)
        {
            // Missing values get defaults: the string false, an empty grouping, and the
            // ReportGroup enum value written as a number.
            DynamicallyIncludeEquipment = p_defaultCardSetings.EquipmentSection.DynamicallyIncludeEquipment ?? "false";

            EquipmentGrouping = p_defaultCardSetings.EquipmentSection.EquipmentGrouping ?? string.Empty;

            FilterGrouping = p_defaultCardSetings.EquipmentSection.DisplayGrouping ?? ((int)EquipmentDisplayGroupingEnum.ReportGroup).ToString();

            // Set from EquipmentIds in both branches below; a null or empty collection gives an
            // empty string.
            EquipmentOrdinalList = p_defaultCardSetings.EquipmentSection.EquipmentIds == null || p_defaultCardSetings.EquipmentSection.EquipmentIds.Count() == 0 ? string.Empty : p_defaultCardSetings
                .EquipmentSection.EquipmentIds.ToList().ConvertListStringToCommaSeparated();

            // With no mapping JSON, PlantList stays empty and the equipment and group lists are
            // copied from the section's id collections.
            if (string.IsNullOrEmpty(p_defaultCardSetings.EquipmentSection.EquipmentMapping))
            {
                PlantList = string.Empty;

                EquipmentList = p_defaultCardSetings.EquipmentSection.EquipmentIds == null || p_defaultCardSetings.EquipmentSection.EquipmentIds.Count() == 0 ?
                    string.Empty :
                    p_defaultCardSetings.EquipmentSection.EquipmentIds.ToList().ConvertListStringToCommaSeparated();

                ReportGroupList =
                    p_defaultCardSetings.EquipmentSection.ReportGroupIds == null || p_defaultCardSetings.EquipmentSection.ReportGroupIds.Count() == 0 ?
                    string.Empty :
                    p_defaultCardSetings.EquipmentSection.ReportGroupIds.ToList().ConvertListStringToCommaSeparated();

            }
            else
            {
                EquipmentMapping = p_defaultCardSetings.EquipmentSection.EquipmentMapping;

                EquipmentMappingFilter = p_defaultCardSetings.EquipmentSection.EquipmentMapping.FromJson<EquipmentMappingFilter>();

                // The parsed mapping must have a plants list, since Select reads it directly.
                var plantIds = EquipmentMappingFilter.plants.Select(x => x.plant).ToList();

                PlantList = plantIds.ConvertListIntToCommaSeparated();

                var eqIds = new List<int>();

                var groupIds = new List<int>();

                // Collection keys off EquipmentGrouping, not FilterGrouping. For ReportGroup, a
                // plant {plant 1, equipment [5], groups [{group 9, equipment [6, 7]}]} yields
                // groups [9] and equipment [5, 6, 7]; repeated ids are kept.
                if (EquipmentGrouping == ((int)EquipmentDisplayGroupingEnum.ReportGroup).ToString())
                {
                    foreach (var plant in EquipmentMappingFilter.plants)
                    {
                        if (plant.equipment != null)
                            eqIds.AddRange(plant.equipment);

                        if (plant.groups != null)
                        {
                            foreach (var group in plant.groups)
                            {
                                groupIds.Add(group.group);

                                if (group.equipment != null)
                                    eqIds.AddRange(group.equipment);
                            }
                        }
                    }
                } else if ( EquipmentGrouping == ((int)EquipmentDisplayGroupingEnum.ByPlant).ToString() || EquipmentGrouping == ((int)EquipmentDisplayGroupingEnum.ByPlantIncludeEquipmentNameSearch).ToString()) {
                    // The by-plant groupings gather ids the same way; any other grouping leaves
                    // both lists empty.
                    foreach (var plant in EquipmentMappingFilter.plants)
                    {
                        if (plant.equipment != null)
                            eqIds.AddRange(plant.equipment);

                        // A plant without groups still contributes its direct equipment, collected
                        // above.
                        if (plant.groups == null)
                            continue;

                        foreach (var group in plant.groups)
                        {
                            groupIds.Add(group.group);

                            if (group.equipment != null)
                                eqIds.AddRange(group.equipment);
                        }
                    }
                }

                // Both lists are written from the gathered ids, empty lists included.
                ReportGroupList = groupIds.ConvertListIntToCommaSeparated();

                EquipmentList = eqIds.ConvertListIntToCommaSeparated();
            }
        }
	}
}
