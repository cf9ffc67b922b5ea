/*
 * Looks up custom variable ids, values, indicators and timestamps in lists already loaded in
 * memory, either by name or by the pair of variable id and equipment id. Every method first
 * returns a default (0, empty string or null) when the name is empty, an id is below 1 or the list
 * is null. Each query then uses SingleOrDefault, so no match yields the type's default and more
 * than one match throws InvalidOperationException.
 */
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class CustomVariableHelper
    {
        public static int GetCustomVariableIdForNameFromLists(string p_sName, List<CustomVariable> p_lstCustomVariables)
        {
            if (String.IsNullOrEmpty(p_sName) || p_lstCustomVariables == null)
            {
                return 0;
            }
            // Name comparison is exact and case-sensitive, because it uses ==.
            return (from cv in p_lstCustomVariables where cv.customVariableName == p_sName select cv.customVariableId).SingleOrDefault();

        }

        public static int GetPCSDBCustomVariableIdForNameFromLists(string p_sName, List<CustomVariable> p_lstCustomVariables)
        {
            if (String.IsNullOrEmpty(p_sName) || p_lstCustomVariables == null)
            {
                return 0;
            }
            // Same lookup as above, but only rows whose customVariableTypeId is 1 count, so a name
            // used by several types can still resolve to a single id here.
            return (from cv in p_lstCustomVariables where cv.customVariableName == p_sName && cv.customVariableTypeId == 1 select cv.customVariableId).SingleOrDefault();

        }

        public static int GetCustomVariableIdFromLists(int p_nCustomVariableId, int p_nEquipmentId, List<CustomVariableCurrent> p_lstCurrentCustomVariables)
        {
            if (p_nCustomVariableId < 1 || p_nEquipmentId<1 || p_lstCurrentCustomVariables == null)
            {
                return 0;
            }
            // The selected field is the id that was passed in, so this acts as an existence check:
            // for example, id 7 with a row for equipment 3 returns 7, and without one returns 0.
            return (from ccv in p_lstCurrentCustomVariables where ccv.customVariableId == p_nCustomVariableId && ccv.equipmentId == p_nEquipmentId select ccv.customVariableId).SingleOrDefault();

        }
        public static string GetCustomVariableValueFromLists(int p_nCustomVariableId,int p_nEquipmentId, List<CustomVariableCurrent> p_lstCurrentCustomVariables)
        {
            if (p_nCustomVariableId < 1 || p_nEquipmentId<1 ||  p_lstCurrentCustomVariables == null)
            {
                return "";
            }
            // Bad arguments give "", but a valid query with no matching row gives null, the
            // default for string.
            return (from ccv in p_lstCurrentCustomVariables where ccv.customVariableId == p_nCustomVariableId && ccv.equipmentId == p_nEquipmentId select ccv.value).SingleOrDefault();
        }

        public static int? GetCustomVariableIndicatorFromLists(int p_nCustomVariableId, int p_nEquipmentId, List<CustomVariableCurrent> p_lstCurrentCustomVariables)
        {
            if (p_nCustomVariableId < 1 || p_nEquipmentId < 1 || p_lstCurrentCustomVariables == null)
            {
                return null;
            }
            // The cast to int? makes a missing row return null rather than 0, so callers can tell
            // a stored 0 from no row.
            return (from ccv in p_lstCurrentCustomVariables where ccv.customVariableId == p_nCustomVariableId && ccv.equipmentId == p_nEquipmentId select (int?)ccv.indicator).SingleOrDefault();
        }
        public static DateTime? GetCustomVariableTimeFromLists(int p_nCustomVariableId, int p_nEquipmentId, List<CustomVariableCurrent> p_lstCurrentCustomVariables)
        {
            if (p_nCustomVariableId < 1 || p_nEquipmentId < 1 || p_lstCurrentCustomVariables == null)
            {
                return null;
            }
            DateTime? dtNullable =(from ccv in p_lstCurrentCustomVariables where ccv.customVariableId == p_nCustomVariableId && ccv.equipmentId == p_nEquipmentId select (DateTime?)ccv.timeStamp).SingleOrDefault();
            // A stored DateTime.MinValue is reported as null, the same as a missing row.
            if(dtNullable.HasValue && dtNullable.Value==DateTime.MinValue)
            {
                dtNullable = null;
            }
            return dtNullable;
        }
    }
}
