/*
 * Scales ideal operation times by per-equipment efficiency targets given as percentages, dividing
 * each time by the target fraction so that lower efficiency yields longer ideal times.
 */
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core.Interfaces;

namespace Elleza.IXRORIO.Core
{
	public class IdealTimeHelper
	{
        public static void ApplyEfficiencyTargetsToIdealOperationTimes(List<IIdealTime> p_lstIdealTimes, List<IEquipmentSetting> p_lstEfficiencyTargets)
        {
            if (p_lstIdealTimes != null)
            {
                // Entries with a null OperationTime are skipped. Every target whose EquipmentId
                // matches is applied in turn, so two matches divide twice; a null target list
                // changes nothing.
                p_lstIdealTimes.Where(x => x.OperationTime != null).ToList().ForEach(x =>
                {
                    p_lstEfficiencyTargets?.Where(y => y.EquipmentId == x.EquipmentId).ToList().ForEach(y =>
                    {
                        IdealTimeHelper.ApplyEfficiencyTargetToIdealOperationTime(x, y);
                    });
                });
            }
        }
		
		public static void ApplyEfficiencyTargetToIdealOperationTime(IIdealTime p_idealTime, IEquipmentSetting p_efficiencyTarget)
		{
            p_idealTime.OperationTime = IdealTimeHelper.ApplyEfficiencyTargetToIdealOperationTime((decimal)p_idealTime.OperationTime, p_efficiencyTarget);
        }

        public static decimal ApplyEfficiencyTargetToIdealOperationTime(decimal p_operationTime, IEquipmentSetting p_efficiencyTarget)
        {
            decimal efficiencyTarget;
            // A missing, unparsable or zero target becomes 1.0 and leaves the time unchanged.
            // Otherwise "80" gives 0.8, so 60 becomes 75.
            if (p_efficiencyTarget == null || !decimal.TryParse(p_efficiencyTarget.SettingValue, out efficiencyTarget) || efficiencyTarget == 0)
            {
                efficiencyTarget = 1.0m;
            }
            else
            {
                efficiencyTarget = efficiencyTarget / 100;
            }

            return p_operationTime / efficiencyTarget;
        }
	}
}
