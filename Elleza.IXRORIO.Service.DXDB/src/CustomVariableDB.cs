using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using CustomVariableCurrentEvent = Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariableCurrent;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// The custom variables and their current value and indicator per equipment (tables CustomVariable and
    /// CustomVariableCurrent, read through their caches). A variable is set by an assignment "name==value".
    /// </summary>
    public class CustomVariableDB
    {
        private readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);
            EquipmentDB.RetryAction(connection.Open, "GetOpenConnection");
            return connection;
        }

        public List<CustomVariable> GetAllCustomVariables()
        {
            return getList<CustomVariable>(DataCache.CachedType.CustomVariableList, "SELECT * FROM [CustomVariable]");
        }

        public List<CustomVariableCurrent> GetAllCurrentCustomVariables()
        {
            return getList<CustomVariableCurrent>(DataCache.CachedType.CurrentCustomVariableList, "SELECT * FROM [CustomVariableCurrent]");
        }

        public string GetCustomVariableValue(int p_equipmentId, string p_name)
        {
            return CustomVariableHelper.GetCustomVariableValueFromLists(getId(p_name), p_equipmentId, GetAllCurrentCustomVariables());
        }

        public int? GetCustomVariableIndicator(int p_equipmentId, string p_name)
        {
            return CustomVariableHelper.GetCustomVariableIndicatorFromLists(getId(p_name), p_equipmentId, GetAllCurrentCustomVariables());
        }

        /// <summary>
        /// The minutes since the variable was last set on the equipment (0 when never), up to p_dtNow or now.
        /// </summary>
        public double GetCustomVariableTime(int p_equipmentId, string p_name, DateTime? p_dtNow)
        {
            return TimeHelper.GetTotalMinutes(p_dtNow ?? DateTime.Now, CustomVariableHelper.GetCustomVariableTimeFromLists(getId(p_name), p_equipmentId, GetAllCurrentCustomVariables()));
        }

        /// <summary>
        /// The event that sets the value of "name==value" on the equipment, keeping its indicator; CustomVariableId
        /// is 0 when no variable has the name.
        /// </summary>
        public CustomVariableCurrentEvent SetCustomVariableValue(int p_equipmentId, string p_assignment, DateTime? p_timeStamp)
        {
            var oEvent = newEvent(p_equipmentId, p_assignment, p_timeStamp, out string sValue);
            oEvent.Value = sValue;
            oEvent.Indicator = CustomVariableHelper.GetCustomVariableIndicatorFromLists(oEvent.CustomVariableId, p_equipmentId, GetAllCurrentCustomVariables());
            return oEvent;
        }

        /// <summary>
        /// The event that sets the indicator of "name==indicator" on the equipment, keeping its value.
        /// </summary>
        public CustomVariableCurrentEvent SetCustomVariableIndicator(int p_equipmentId, string p_assignment, DateTime? p_timeStamp)
        {
            var oEvent = newEvent(p_equipmentId, p_assignment, p_timeStamp, out string sIndicator);
            oEvent.Indicator = int.Parse(sIndicator);
            oEvent.Value = CustomVariableHelper.GetCustomVariableValueFromLists(oEvent.CustomVariableId, p_equipmentId, GetAllCurrentCustomVariables());
            return oEvent;
        }

        /// <summary>
        /// Stores the event's value and indicator as the variable's current ones and, when canSaveEvent is set,
        /// queues the event for upload. False for an unknown variable.
        /// </summary>
        public bool SendCustomVariableEvent(CustomVariableCurrentEvent p_oEvent)
        {
            if (p_oEvent.CustomVariableId == 0)
                return false;

            var oCurrent = new CustomVariableCurrent { customVariableId = p_oEvent.CustomVariableId, equipmentId = p_oEvent.EquipmentId, value = p_oEvent.Value, indicator = p_oEvent.Indicator, timeStamp = p_oEvent.timeStamp.DateTime };
            using (var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();
                connection.Execute("DELETE FROM [CustomVariableCurrent] WHERE [customVariableId] = @customVariableId AND [equipmentId] = @equipmentId", oCurrent, transaction);
                connection.Execute("INSERT INTO [CustomVariableCurrent] ([customVariableId],[equipmentId],[timeStamp],[value],[indicator]) VALUES (@customVariableId, @equipmentId, @timeStamp, @value, @indicator)", oCurrent, transaction);
                transaction.Commit();
            }
            DataCache.UpdateItem(DataCache.CachedType.CurrentCustomVariableList, oCurrent);

            if (p_oEvent.canSaveEvent)
                UploadQueueHelper.InsertRequest(p_oEvent);
            return true;
        }

        private CustomVariableCurrentEvent newEvent(int p_equipmentId, string p_assignment, DateTime? p_timeStamp, out string p_sAssigned)
        {
            var arrParts = p_assignment.Split(new string[] { "==" }, StringSplitOptions.None);
            p_sAssigned = arrParts.Length > 1 ? arrParts[1].Trim() : string.Empty;
            return new CustomVariableCurrentEvent { CustomVariableId = getId(arrParts[0].Trim()), EquipmentId = p_equipmentId, timeStamp = p_timeStamp ?? DateTime.Now };
        }

        private int getId(string p_name)
        {
            return CustomVariableHelper.GetCustomVariableIdForNameFromLists(p_name, GetAllCustomVariables());
        }

        private List<T> getList<T>(DataCache.CachedType p_cachedType, string p_sql)
        {
            var lstItems = DataCache.GetList<T>(p_cachedType);
            if (lstItems != null)
                return lstItems;

            using (var connection = GetOpenConnection())
            {
                lstItems = connection.Query<T>(p_sql).ToList();
                DataCache.UpdateList(p_cachedType, lstItems);
                return lstItems;
            }
        }
    }
}
