/*
 * Reconciles a saved report filter with the current database rows held in
 * DynamicallyIncludeDBElements. The filter holds plant, report group and equipment id lists as
 * comma-separated strings, plus an equipment mapping. Inactive or unreachable ids are dropped, and
 * when the DynamicallyIncludeEquipment flag is "true" newly available equipment is appended.
 * ProcessDynamicallyIncludeElements runs the steps in a fixed order (plants, report groups,
 * equipment list, ordinal ordering, then the mapping), and each step reads the strings the
 * previous one wrote back. All state passes through the two properties, with lists parsed and
 * re-serialized by StringHelper at every step. SortAndAddNewElements is the shared rule for
 * keeping saved order while merging in new ids.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting.DynamicallyInclude;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.DynamicallyInclude
{
    /// <summary>
    /// Serialized as a data contract with an empty namespace; ProcessDynamicallyIncludeElements is
    /// virtual, so subclasses can change the step sequence.
    /// </summary>
    [DataContract(Namespace = "")]
    public abstract class ADynamicallyIncludeElementsFactory : IDynamicallyIncludeElementsFactory
    {
        /// <summary>
        /// Database rows (plants, equipment, user and company report groups, and group-to-equipment
        /// links) that every step filters against; with EmitDefaultValue=false this member is left
        /// out of serialized output when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DynamicallyIncludeDBElements DynamicallyIncludeDBElements { get; set; }

        /// <summary>
        /// The filter being reconciled; each step reads and rewrites its comma-separated strings in
        /// place, so later steps see earlier results.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ADynamicallyIncludeEquipmentElements DynamicallyIncludeEquipmentElements { get; set; }

        /// <summary>
        /// Creates only the DB element container; DynamicallyIncludeEquipmentElements must be
        /// assigned before ProcessDynamicallyIncludeElements, which dereferences it in every step.
        /// </summary>
        public ADynamicallyIncludeElementsFactory()
        {
            DynamicallyIncludeDBElements = new DynamicallyIncludeDBElements();
        }

        public ADynamicallyIncludeElementsFactory(object p_defaultFilterSetings)
        {
            DynamicallyIncludeDBElements = new DynamicallyIncludeDBElements();

            // A null settings object returns early and leaves DynamicallyIncludeEquipmentElements
            // null.
            if (p_defaultFilterSetings == null)
            {
                return;
            }

            // The match is on the exact runtime type, so a subclass of either settings type, like
            // any other type, reaches the exception below.
            if (p_defaultFilterSetings.GetType() == typeof(DefaultEquipmentCardSettings))
            {
                DynamicallyIncludeEquipmentElements = new DynamicallyIncludeCardElements(p_defaultFilterSetings as DefaultEquipmentCardSettings);
            }
            else if (p_defaultFilterSetings.GetType() == typeof(DefaultFilterWebSettings))
            {
                DynamicallyIncludeEquipmentElements = new DynamicallyIncludeWebSettingsElements(p_defaultFilterSetings as DefaultFilterWebSettings);
            }
            else throw new Exception("Dynamically Include Element type not implemented");
        }

        /// <summary>
        /// Order matters: PlantList must be filled before ApplyActiveEquipmentList filters
        /// equipment by plant, and ReportGroupList must be trimmed to existing groups before
        /// equipment is matched against it; ordinal sorting then works on the cleaned list, and the
        /// mapping is rebuilt last from the final plant, group and equipment strings.
        /// </summary>
        public virtual void ProcessDynamicallyIncludeElements()
        {
            ApplyActivePlantList(this);
            ApplyActiveReportGroups(this);
            ApplyActiveEquipmentList(this);
            ApplyEquipmentOrdinal(this);
            BuildEquipmentMapping(this);
        }

        public void ApplyDynamicallyIncludeEquipmentExistingList(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory)
        {
            if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment != null &&
                p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment.ToUpperInvariant().Equals("TRUE"))
            {
                List<int> equipmentList = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentList);
                List<int> reportGroupList = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList);
                List<int> activePlants = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.PlantList);
                List<Equipment> activeEquipment = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.Equipment.Where(x => activePlants.Contains(x.PlantId) && x.StatusId == 1).ToList();

                DynamicallyIncludeEquipmentElements.EquipmentList = StringHelper.ConvertListIntToCommaSeparated(equipmentList);
            }
        }


        /// <summary>
        /// Reorders EquipmentList to follow EquipmentOrdinalList. Ids missing from the ordinal list
        /// are dropped unless the flag is "true", in which case they go to the end in their current
        /// order; e.g. ordinal "4,2,8" and list "2,4,6" give "4,2", or "4,2,6" with the flag. It
        /// writes to this instance's elements, the same object when called from
        /// ProcessDynamicallyIncludeElements.
        /// </summary>
        public void ApplyEquipmentOrdinal(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory)
        {
            List<int> sortedEquipmentIds = SortAndAddNewElements(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment, StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentOrdinalList), StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentList));

            DynamicallyIncludeEquipmentElements.EquipmentList = StringHelper.ConvertListIntToCommaSeparated(sortedEquipmentIds);
        }


        /// <summary>
        /// Keeps the ids of sortFromIds that also appear in sortToIds, in sortFromIds order, so
        /// saved ordering survives while vanished ids are dropped; duplicates in sortFromIds stay
        /// as they appear. When the flag is "true" in any letter case, ids of sortToIds absent from
        /// sortFromIds are appended in sortToIds order. Example: from [5,3,9], to [3,7,5] gives
        /// [5,3], or [5,3,7] with the flag.
        /// </summary>
        public List<int> SortAndAddNewElements(string p_dynamicallyIncludeEquipment, List<int> sortFromIds, List<int> sortToIds)
        {
            List<int> sortedIds = new List<int>();

            foreach (int item in sortFromIds)
            {
                if (sortToIds.Contains(item))
                {
                    sortedIds.Add(item);
                }
            }

            if (!string.IsNullOrEmpty(p_dynamicallyIncludeEquipment) &&
                p_dynamicallyIncludeEquipment.ToUpperInvariant().Equals("TRUE"))
            {
                // add any newly added equipment to the end of the list
                //
                List<int> newEquipment = sortToIds.Where(x => !sortFromIds.Contains(x)).ToList();

                sortedIds.AddRange(newEquipment);
            }

            return sortedIds;
        }


        /// <summary>
        /// Derives a plant list only when none is set, so a non-empty PlantList is kept unchanged.
        /// Example: equipment "10,11" sitting in plants 1 and 2, with plant 2 inactive, gives "1".
        /// </summary>
        public void ApplyActivePlantList(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElements)
        {
            // allow default filter setup to be overwritten (e.g. by URL)
            //
            if (string.IsNullOrEmpty(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.PlantList))
            {
                // load the existing equpment ids
                //
                List<int> selectedEquipmentIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentList);

                // Plants count as active only with StatusId 1; equipment status is not checked
                // here, only the status of its plant.
                List<int> activePlantList = p_dynamicallyIncludeElements.DynamicallyIncludeDBElements.Plants.Where(x => x.StatusId == 1).Select(x => x.PlantId).ToList();
                List<int> filteredPlantList = p_dynamicallyIncludeElements.DynamicallyIncludeDBElements.Equipment.Where(x => selectedEquipmentIds.Contains(x.EquipmentId) && activePlantList.Contains(x.PlantId)).Select(x => x.PlantId).Distinct().ToList();

                p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.PlantList = StringHelper.ConvertListIntToCommaSeparated(filteredPlantList);
            }
        }


        /// <summary>
        /// Keeps only the ReportGroupList ids that exist in the set chosen by EquipmentGrouping:
        /// "1" checks UserReportGroups with duplicates removed, "2" checks CompanyReportGroups with
        /// duplicates kept. Any other grouping value, or no match, leaves the list as an empty
        /// string.
        /// </summary>
        public void ApplyActiveReportGroups(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory)
        {
            List<int> filteredGroupIds = new List<int>();
            List<int> activeGroupIds = new List<int>();

            // user report group
            //
            if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentGrouping == 1.ToString())
            {
                List<int> reportGroupList = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList);
                activeGroupIds = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.UserReportGroups.Select(x => x.ReportGroupId).ToList();
                filteredGroupIds = reportGroupList.Where(x => activeGroupIds.Contains(x)).Distinct().ToList();
            }

            // company report group
            //
            else if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentGrouping == 2.ToString())
            {
                List<int> reportGroupList = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList);
                activeGroupIds = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.CompanyReportGroups.Select(x => x.ReportGroupId).ToList();
                filteredGroupIds = reportGroupList.Where(x => activeGroupIds.Contains(x)).ToList();
            }

            p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList = (filteredGroupIds != null && filteredGroupIds.Count > 0) ? StringHelper.ConvertListIntToCommaSeparated(filteredGroupIds) : string.Empty;
        }


        /// <summary>
        /// Trims EquipmentList to equipment with StatusId 1 in the plants of PlantList, so it
        /// relies on ApplyActivePlantList having run; an empty PlantList empties the equipment list
        /// in every branch.
        /// </summary>
        public void ApplyActiveEquipmentList(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory)
        {
            List<int> filteredEquipmentList = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentList);
            List<int> activePlants = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.PlantList);
            // activeEquipmentList is reused in both grouping branches to keep inactive items out
            // of report group equipment.
            List<int> activeEquipmentList = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.Equipment.Where(x => activePlants.Contains(x.PlantId) && x.StatusId == 1).Select(x => x.EquipmentId).ToList();

            filteredEquipmentList = filteredEquipmentList.Where(x => activeEquipmentList.Contains(x)).ToList();

            // For grouping "1" the candidates are active equipment linked to selected groups that
            // exist as user groups. SortAndAddNewElements then drops selected ids outside those
            // groups and keeps the saved order, appending group equipment only when the flag is
            // "true".
            if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentGrouping == 1.ToString())
            {
                List<int> currentReportGroupIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList);
                List<int> currentUserReportGroups = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.UserReportGroups.Where(x => currentReportGroupIds.Contains(x.ReportGroupId)).Select(x => x.ReportGroupId).ToList();
                // Confirming the selected groups against UserReportGroups first means a stale
                // group id contributes no equipment.
                List<int> reportEquipmentIds = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.ReportGroupEquipment.Where(x => currentUserReportGroups.Contains(x.ReportGroupId) && activeEquipmentList.Contains(x.EquipmentId)).Select(x => x.EquipmentId).Distinct().ToList();

                filteredEquipmentList = SortAndAddNewElements(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment, filteredEquipmentList, reportEquipmentIds);
            }
            else if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentGrouping == 2.ToString())
            {
                // Same as grouping "1", but the selected groups are confirmed against
                // CompanyReportGroups.
                List<int> currentReportGroupIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList);
                List<int> currentUserReportGroups = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.CompanyReportGroups.Where(x => currentReportGroupIds.Contains(x.ReportGroupId)).Select(x => x.ReportGroupId).ToList();
                List<int> reportEquipmentIds = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.ReportGroupEquipment.Where(x => currentUserReportGroups.Contains(x.ReportGroupId) && activeEquipmentList.Contains(x.EquipmentId)).Select(x => x.EquipmentId).Distinct().ToList();

                filteredEquipmentList = SortAndAddNewElements(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment, filteredEquipmentList, reportEquipmentIds);
            }
            else
            {
                // With no report grouping every active equipment in the active plants is a
                // candidate, so with the flag set all of those not yet selected are appended after
                // the saved ones.
                filteredEquipmentList = SortAndAddNewElements(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment, filteredEquipmentList, activeEquipmentList);
            }

            // Writes to this instance's elements rather than the argument's; they are the same
            // object when called through ProcessDynamicallyIncludeElements.
            DynamicallyIncludeEquipmentElements.EquipmentList = StringHelper.ConvertListIntToCommaSeparated(filteredEquipmentList);
        }


        /// <summary>
        /// Rebuilds the equipment mapping and, from it, the plant and report group lists. With no
        /// mapping set, ReportGroupList is replaced for grouping "1" or "2" by the groups holding
        /// any selected equipment, and PlantList is left as the earlier steps produced it.
        /// </summary>
        public void BuildEquipmentMapping(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElements)
        {
            string jsonResult = string.Empty;

            // allow default filter setup to be overwritten (e.g. by URL)
            //
            if (string.IsNullOrEmpty(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentMapping))
            {
                // Normalizes a null mapping to an empty string before returning.
                p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentMapping = string.Empty;

                if (p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentGrouping == 1.ToString() ||
                    p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentGrouping == 2.ToString())
                {
                    List<int> selectedEquipmentIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentList);
                    List<int> reportGroupIds = getReportGroupIdsFromEquipmentGroup(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentGrouping, selectedEquipmentIds, p_dynamicallyIncludeElements.DynamicallyIncludeDBElements);
                    p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.ReportGroupList = StringHelper.ConvertListIntToCommaSeparated(reportGroupIds);
                }

                return;
            }

            // Otherwise the existing EquipmentMappingFilter is walked and a new filter is built
            // holding only plants and groups that still have equipment; PlantList and
            // ReportGroupList are then rewritten from what survived.
            EquipmentMappingFilter eqMapFilter = new EquipmentMappingFilter();

            List<int> activeEquipmentPlants = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.PlantList);
            List<int> activeEquipmentIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentList);

            List<int> updatedPlantsList = new List<int>();
            List<int> updatedReportGroupList = new List<int>();

            // load any existing report ids
            //
            List<int> existingReportGroupIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.ReportGroupList);

            // remove any removed plants
            //
            foreach (EquipmentMappingPlantFilter eqMapPlFilter in p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentMappingFilter.plants)
            {
                // Plants no longer in PlantList are dropped together with all their groups.
                if (activeEquipmentPlants.Contains(eqMapPlFilter.plant))
                {
                    List<int> selectedEquipmentIds = loadEquipmentDynamicallyIncludeByPlant(p_dynamicallyIncludeElements, eqMapPlFilter);
                    // A plant goes on to group processing when it still has equipment or carries a
                    // groups list, even an empty one, so a plant whose equipment filtered to
                    // nothing can still survive through its groups.
                    if ((selectedEquipmentIds != null && selectedEquipmentIds.Count > 0) ||
                       ((selectedEquipmentIds == null || selectedEquipmentIds.Count == 0) && eqMapPlFilter.groups != null) ||
                       (p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment != null && p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment.ToUpperInvariant().Equals("TRUE") && (eqMapPlFilter.groups != null)))
                    {
                        // An empty equipment result is stored as null, so such a plant is recorded
                        // by its groups alone.
                        EquipmentMappingPlantFilter plantAndEquipment = new EquipmentMappingPlantFilter()
                        {
                            plant = eqMapPlFilter.plant,
                            equipment = selectedEquipmentIds != null && selectedEquipmentIds.Count > 0 ? selectedEquipmentIds : null
                        };

                        #region Groups
                        // remove any removed report groups
                        //
                        if (eqMapPlFilter.groups != null)
                        {
                            foreach (EquipmentMappingGroupFilter eqMapGrpFilter in eqMapPlFilter.groups)
                            {
                                // Groups are checked against ReportGroupList as it stood before
                                // this method, which ApplyActiveReportGroups already limited to
                                // existing groups.
                                if (existingReportGroupIds.Contains(eqMapGrpFilter.group))
                                {
                                    List<int> selectedGroupEquipmentIds = loadEquipmentDynamicallyIncludeByGroup(p_dynamicallyIncludeElements, eqMapGrpFilter);

                                    if (selectedGroupEquipmentIds != null && selectedGroupEquipmentIds.Count > 0)
                                    {
                                        EquipmentMappingGroupFilter eqMapGrpFilterUpdated = new EquipmentMappingGroupFilter()
                                        {
                                            group = eqMapGrpFilter.group,
                                            equipment = selectedGroupEquipmentIds
                                        };

                                        // A group is kept only with a positive id and some
                                        // equipment; its id is recorded once even when the same
                                        // group appears under several plants.
                                        if (eqMapGrpFilterUpdated.group > 0 && eqMapGrpFilterUpdated.equipment != null && eqMapGrpFilterUpdated.equipment.Count > 0)
                                        {
                                            if (!updatedReportGroupList.Contains(eqMapGrpFilterUpdated.group))
                                            {
                                                updatedReportGroupList.Add(eqMapGrpFilterUpdated.group);
                                            }

                                            if (plantAndEquipment.groups == null)
                                            {
                                                plantAndEquipment.groups = new List<EquipmentMappingGroupFilter>();
                                            }
                                            plantAndEquipment.groups.Add(eqMapGrpFilterUpdated);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        // The plant enters the new mapping only if it ended up with equipment or
                        // at least one kept group; a plant with an empty groups list and no
                        // equipment is dropped here.
                        if (plantAndEquipment.equipment != null && plantAndEquipment.equipment.Count > 0 ||
                           plantAndEquipment.groups != null && plantAndEquipment.groups.Count > 0)
                        {
                            if (eqMapFilter.plants == null)
                            {
                                eqMapFilter.plants = new List<EquipmentMappingPlantFilter>();
                            }

                            if (!updatedPlantsList.Contains(plantAndEquipment.plant))
                            {
                                updatedPlantsList.Add(plantAndEquipment.plant);
                            }

                            eqMapFilter.plants.Add(plantAndEquipment);
                        }
                    }
                }
            }

            // If no plant survived, eqMapFilter.plants stays null and that empty filter is what
            // gets serialized.
            jsonResult = JsonCoreHelper.ToJson(eqMapFilter);

            // PlantList and ReportGroupList now hold only the plants and groups in the rebuilt
            // mapping, in first-seen order.
            p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.PlantList = StringHelper.ConvertListIntToCommaSeparated(updatedPlantsList);
            p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.EquipmentMapping = jsonResult;
            p_dynamicallyIncludeElements.DynamicallyIncludeEquipmentElements.ReportGroupList = StringHelper.ConvertListIntToCommaSeparated(updatedReportGroupList);
        }


        /// <summary>
        /// Returns the distinct ids of groups, from the user set for "1" or the company set for
        /// "2", that ReportGroupEquipment links to at least one given equipment id. Any other
        /// grouping value starts from an empty set and returns an empty list. Example: user groups
        /// 7 and 8, links (7,10) and (8,20), equipment [10] gives [7].
        /// </summary>
        private List<int> getReportGroupIdsFromEquipmentGroup(string p_equipmentGrouping, List<int> p_equipmentIds, DynamicallyIncludeDBElements p_dynamicallyIncludeDBElements)
        {
            List<int> rpgIds = new List<int>();
            List<ReportGroup> rpg = new List<ReportGroup>();

            if (p_equipmentGrouping == 1.ToString())
            {
                rpg = p_dynamicallyIncludeDBElements.UserReportGroups;
            }
            else if (p_equipmentGrouping == 2.ToString())
            {
                rpg = p_dynamicallyIncludeDBElements.CompanyReportGroups;
            }

            rpgIds = rpg.Select(x => x.ReportGroupId).Distinct().ToList();
            rpgIds = p_dynamicallyIncludeDBElements.ReportGroupEquipment.Where(x => rpgIds.Contains(x.ReportGroupId) && p_equipmentIds.Contains(x.EquipmentId)).Select(x => x.ReportGroupId).Distinct().ToList();
            return rpgIds;
        }


        /// <summary>
        /// Returns the equipment to keep for one group of the saved mapping. With the flag "true",
        /// a group missing from ReportGroupList or saved without equipment yields an empty list.
        /// Otherwise saved ids still active and linked to the group keep their saved order, and the
        /// group's other active equipment is appended. Without the flag, saved ids are cut to those
        /// in EquipmentList in their saved order, and null saved equipment yields an empty list.
        /// </summary>
        private List<int> loadEquipmentDynamicallyIncludeByGroup(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory, Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting.EquipmentMappingGroupFilter p_eqMapGrpFilter)
        {
            // Through ProcessDynamicallyIncludeElements, EquipmentList has already been filtered
            // and ordered by the earlier steps when this runs.
            List<int> selectedEquipmentIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentList);

            // if equipment groups are dynamically included we must retrieve the full list of equipment ids that the user has selected, otherwise we can only load those that they can see
            //
            if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment != null &&
                p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment.ToUpperInvariant().Equals("TRUE"))
            {
                // only return a value if the passed in report group is selected
                //
                List<int> selectedReportGroupIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.ReportGroupList);
                int groupId = p_eqMapGrpFilter.group;

                if (selectedReportGroupIds.Contains(groupId))
                {
                    // load the equipment that should go on the report group
                    //
                    List<int> equipmentIdsReportGroups = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.ReportGroupEquipment.Where(x => groupId == x.ReportGroupId).Select(x => x.EquipmentId).ToList();

                    // remove any inactive equipment ids
                    //
                    List<int> allDataEquipmentIds = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.Equipment.Where(x => x.StatusId == 1 && equipmentIdsReportGroups.Contains(x.EquipmentId)).Select(x => x.EquipmentId).ToList();

                    if (p_eqMapGrpFilter.equipment != null)
                    {
                        // add any newly added equipment to the already activated ids
                        //
                        selectedEquipmentIds = SortAndAddNewElements(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment, p_eqMapGrpFilter.equipment, allDataEquipmentIds);
                    }
                    else
                    {
                        selectedEquipmentIds = new List<int>();
                    }
                }
                else
                {
                    selectedEquipmentIds = new List<int>();
                }
            }
            else
            {
                // remove any equipment ids that are deseslected or that the user does not have access to
                //
                selectedEquipmentIds = p_eqMapGrpFilter.equipment != null ? p_eqMapGrpFilter.equipment.Where(x => selectedEquipmentIds.Contains(x)).ToList() : new List<int>();
            }

            return selectedEquipmentIds;
        }


        /// <summary>
        /// Plant counterpart of the group loader. With the flag "true", saved ids still active in
        /// this plant keep their saved order and every other active equipment of the plant is
        /// appended; e.g. saved [3,1], active [1,2,3] gives [3,1,2]. Without the flag, saved ids
        /// are cut to those in EquipmentList. Null saved equipment gives an empty list with the
        /// flag but null without it, and BuildEquipmentMapping treats both as no equipment.
        /// </summary>
        private List<int> loadEquipmentDynamicallyIncludeByPlant(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory, Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting.EquipmentMappingPlantFilter p_eqMapPlFilter)
        {
            List<int> selectedEquipmentIds = StringHelper.ConvertCommaSeparatedToListInt(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.EquipmentList);

            // if equipment groups are dynamically included we must retrieve the full list of equipment ids that the user has selected, otherwise we can only load those that they can see
            //
            if (p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment != null &&
                p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment.ToUpperInvariant().Equals("TRUE"))
            {
                // add items to the list that have not been selected in the filter
                //
                List<int> allDataEquipmentIds = p_dynamicallyIncludeElementsFactory.DynamicallyIncludeDBElements.Equipment.Where(x => x.StatusId == 1 && x.PlantId == p_eqMapPlFilter.plant).Select(x => x.EquipmentId).ToList();

                if (p_eqMapPlFilter.equipment != null)
                {
                    selectedEquipmentIds = SortAndAddNewElements(p_dynamicallyIncludeElementsFactory.DynamicallyIncludeEquipmentElements.DynamicallyIncludeEquipment, p_eqMapPlFilter.equipment, allDataEquipmentIds);
                }
                else
                {
                    selectedEquipmentIds = new List<int>();
                }
            }
            else
            {
                if (p_eqMapPlFilter.equipment != null)
                {
                    // remove any equipment ids that are deseslected or that the user does not have access to
                    //
                    selectedEquipmentIds = p_eqMapPlFilter.equipment.Where(x => selectedEquipmentIds.Contains(x)).ToList();
                }
                else
                {
                    selectedEquipmentIds = null;
                }
            }

            return selectedEquipmentIds;
        }
    }
}
