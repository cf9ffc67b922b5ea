/*
 * Turns flat lists of plants, part groups, part numbers and three kinds of ideal default records
 * into one tree of PartDefaultsComponent nodes. The constructor only stores the six lists, and
 * BuildTreeViewNodes starts a recursive build that queries those lists again for every node. Under
 * a single All Parts root come the parts with no group, then the groups with no plant, then one
 * node per plant holding that plant's groups. Each group holds its own parts followed by its child
 * groups. Every node carries the cycle time, quality and operation time default matching its level
 * and id, or null when none exists.
 */
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.Helpers
{
    public class PartDefaultsHelper
    {
        #region Fields

        #endregion

        #region Props
        /// <summary>
        /// These fields are kept by reference and only read. Each build step queries them again, so
        /// they must be complete before BuildTreeViewNodes runs, and a null list makes the build
        /// throw.
        /// </summary>
        private List<Plant> m_originalPlantList;
        private List<PartGroup> m_originalPartGroupList;
        private List<PartNumber> m_originalPartList;
        private List<IdealDefault> m_originalCycleTimeList;
        private List<IdealDefault> m_originalOperationTimeList;
        private List<IdealDefault> m_originalQualityList;
        #endregion

        #region Constructor
        public PartDefaultsHelper(List<Plant> p_lstPlants, List<PartGroup> p_lstPartGroups, List<PartNumber> p_lstPartNumbers, List<IdealDefault> p_lstCycleTimes, List<IdealDefault> p_lstOperationTimes, List<IdealDefault> p_lstQuality)
        {
            m_originalPlantList = p_lstPlants;
            m_originalPartGroupList = p_lstPartGroups;
            m_originalPartList = p_lstPartNumbers;
            m_originalCycleTimeList = p_lstCycleTimes;
            m_originalOperationTimeList = p_lstOperationTimes;
            m_originalQualityList = p_lstQuality;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call starts from a new component, so repeated calls give separate trees with the
        /// All Parts root added as the child.
        /// </summary>
        public PartDefaultsComponent BuildTreeViewNodes()
        {
            var treeView = new PartDefaultsComponent();

            BuildRootNode(treeView);

            return treeView;
        }
        #endregion

        #region Helper Methods
        private void BuildRootNode(PartDefaultsComponent parentNode)
        {
            // The root default is the record at Root level with no item id. SingleOrDefault gives
            // null when no record matches and throws InvalidOperationException if two or more
            // match; the same holds for every lookup in this class.
            var cycleTime = (from IdealDefault x in m_originalCycleTimeList
                             where x.IdealDefaultLevelId == (int)IdealLevel.Root && x.IdealDefaultItemId == null
                             select x).SingleOrDefault();

            var qualityRat = (from IdealDefault x in m_originalQualityList
                              where x.IdealDefaultLevelId == (int)IdealLevel.Root && x.IdealDefaultItemId == null
                              select x).SingleOrDefault();

            var operationTime = (from IdealDefault x in m_originalOperationTimeList
                                 where x.IdealDefaultLevelId == (int)IdealLevel.Root && x.IdealDefaultItemId == null
                                 select x).SingleOrDefault();


            // Id 0 marks the root. The value fields hold the numbers, while Tag, Tag2 and Tag3
            // keep the matched records themselves, or null, for cycle time, quality and operation
            // time. This lets a node with no stored default be told apart from one whose record
            // exists.
            var allPartNodeParent = new PartDefaultsComponent
            {
                Id = 0,
                Display = "All Parts",
                Level = IdealLevel.Root,
                CycleTime = cycleTime == null ? (decimal?)null : cycleTime.IdealDefaultValue,
                Tag = cycleTime,
                Quality = qualityRat == null ? (decimal?)null : qualityRat.IdealDefaultValue,
                Tag2 = qualityRat,
                OperationTime = operationTime == null ? (decimal?)null : operationTime.IdealDefaultValue,
                Tag3 = operationTime
            };

            // The order of these calls sets the child order under the root: parts with a null
            // group first, then groups with neither plant nor parent, then the plants.
            BuildPartNodes(null, allPartNodeParent);
            BuildGroupNodes(null, null, allPartNodeParent);
            BuildPlantNodes(allPartNodeParent);

            parentNode.Nodes.Add(allPartNodeParent);
        }
        private void BuildPlantNodes(PartDefaultsComponent parentNode)
        {
            // Plants keep the order of the supplied list, unlike groups, which are sorted by name.
            foreach (var plant in m_originalPlantList)
            {
                var cycleTime = (from IdealDefault x in m_originalCycleTimeList
                                 where x.IdealDefaultLevelId == (int)IdealLevel.Plant && x.IdealDefaultItemId == plant.PlantId
                                 select x).SingleOrDefault();

                var qualityRat = (from IdealDefault x in m_originalQualityList
                                  where x.IdealDefaultLevelId == (int)IdealLevel.Plant && x.IdealDefaultItemId == plant.PlantId
                                  select x).SingleOrDefault();

                var operationTime = (from IdealDefault x in m_originalOperationTimeList
                                     where x.IdealDefaultLevelId == (int)IdealLevel.Plant && x.IdealDefaultItemId == plant.PlantId
                                     select x).SingleOrDefault();


                var plantNodeParent = new PartDefaultsComponent
                {
                    Id = plant.PlantId,
                    Display = plant.PlantName,
                    Level = IdealLevel.Plant,
                    CycleTime = cycleTime == null ? (decimal?)null : cycleTime.IdealDefaultValue,
                    Tag = cycleTime,
                    Quality = qualityRat == null ? (decimal?)null : qualityRat.IdealDefaultValue,
                    Tag2 = qualityRat,
                    OperationTime = operationTime == null ? (decimal?)null : operationTime.IdealDefaultValue,
                    Tag3 = operationTime
                };

                // Only groups whose PlantId equals this plant and whose ParentGroupId is null
                // start here. Deeper groups are reached through the recursion.
                BuildGroupNodes(plant.PlantId, null, plantNodeParent);

                parentNode.Nodes.Add(plantNodeParent);
            }
        }
        /// <summary>
        /// Adds every group matching the given plant and parent, sorted by PartGroupName, then
        /// recurses with each group as the new parent. For example, if plant 5 has top groups B (id
        /// 7) and A (id 3), and group 9 has parent 7, the plant node gets A then B, and B gets its
        /// own parts followed by group 9. The parent links must not form a cycle, or the recursion
        /// never ends.
        /// </summary>
        private void BuildGroupNodes(int? plantId, int? parentGroupId, PartDefaultsComponent parentNode)
        {
            foreach (var partGroup in m_originalPartGroupList.Where(x => x.PlantId == plantId && x.ParentGroupId == parentGroupId).OrderBy(x => x.PartGroupName).ToList())
            {
                var cycleTime = (from IdealDefault x in m_originalCycleTimeList
                                 where x.IdealDefaultLevelId == (int)IdealLevel.PartGroup && x.IdealDefaultItemId == partGroup.PartGroupId
                                 select x).SingleOrDefault();

                var qualityRat = (from IdealDefault x in m_originalQualityList
                                  where x.IdealDefaultLevelId == (int)IdealLevel.PartGroup && x.IdealDefaultItemId == partGroup.PartGroupId
                                  select x).SingleOrDefault();

                var operationTime = (from IdealDefault x in m_originalOperationTimeList
                                     where x.IdealDefaultLevelId == (int)IdealLevel.PartGroup && x.IdealDefaultItemId == partGroup.PartGroupId
                                     select x).SingleOrDefault();


                var groupNodeParent = new PartDefaultsComponent
                {
                    Id = partGroup.PartGroupId,
                    Display = partGroup.PartGroupName,
                    Level = IdealLevel.PartGroup,
                    CycleTime = cycleTime == null ? (decimal?)null : cycleTime.IdealDefaultValue,
                    Tag = cycleTime,
                    Quality = qualityRat == null ? (decimal?)null : qualityRat.IdealDefaultValue,
                    Tag2 = qualityRat,
                    OperationTime = operationTime == null ? (decimal?)null : operationTime.IdealDefaultValue,
                    Tag3 = operationTime
                };

                BuildPartNodes(partGroup.PartGroupId, groupNodeParent);
                // The recursion keeps plantId, so a child group appears only when its PlantId
                // matches its parent's. Parts are added before subgroups, which fixes their place
                // among the children.
                BuildGroupNodes(plantId, partGroup.PartGroupId, groupNodeParent);

                parentNode.Nodes.Add(groupNodeParent);
            }
        }
        /// <summary>
        /// Parts are matched on partGroupId alone, in list order. A null id selects the ungrouped
        /// parts placed under the root, and parts whose group is never reached by the group
        /// recursion appear nowhere.
        /// </summary>
        private void BuildPartNodes(int? partGroupId, PartDefaultsComponent parentNode)
        {
            foreach (var part in m_originalPartList.Where(x => x.partGroupId == partGroupId).ToList())
            {
                var cycleTime = (from IdealDefault x in m_originalCycleTimeList
                                 where x.IdealDefaultLevelId == (int)IdealLevel.Part && x.IdealDefaultItemId == part.partNumberID
                                 select x).SingleOrDefault();

                var qualityRat = (from IdealDefault x in m_originalQualityList
                                  where x.IdealDefaultLevelId == (int)IdealLevel.Part && x.IdealDefaultItemId == part.partNumberID
                                  select x).SingleOrDefault();

                var operationTime = (from IdealDefault x in m_originalOperationTimeList
                                     where x.IdealDefaultLevelId == (int)IdealLevel.Part && x.IdealDefaultItemId == part.partNumberID
                                     select x).SingleOrDefault();


                // Part nodes are leaves; nothing is added to their Nodes.
                var partNodeParent = new PartDefaultsComponent
                {
                    Id = part.partNumberID,
                    Display = part.partNumber,
                    Level = IdealLevel.Part,
                    CycleTime = cycleTime == null ? (decimal?)null : cycleTime.IdealDefaultValue,
                    Tag = cycleTime,
                    Quality = qualityRat == null ? (decimal?)null : qualityRat.IdealDefaultValue,
                    Tag2 = qualityRat,
                    OperationTime = operationTime == null ? (decimal?)null : operationTime.IdealDefaultValue,
                    Tag3 = operationTime
                };

                parentNode.Nodes.Add(partNodeParent);
            }
        }

        #endregion
    }
}
