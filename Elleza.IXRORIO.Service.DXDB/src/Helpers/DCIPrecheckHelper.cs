/*
 * Stores a precheck event after converting its timestamp to the time zone of its equipment. The
 * connection string named "DCISQLiteDB" is read from application configuration for that
 * conversion. The conversion has to run before the insert so that the stored row carries the
 * converted time.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using System.Configuration;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class DCIPrecheckHelper
    {
        public static void InsertPrecheckEvent(DCIPrecheckEvent p_oEvt)
        {
            var p_sqlConnectionString = ConfigurationManager.ConnectionStrings["DCISQLiteDB"].ConnectionString;
            SetTimeStampByEquipmentTimeZone(p_oEvt, p_sqlConnectionString);
            DCIPrecheckDB oDB = new DCIPrecheckDB();
            oDB.InsertPrecheckEvent(p_oEvt);

        }

        /// <summary>
        /// Overwrites the Timestamp of the passed event in place, using its EquipmentId, so the
        /// caller's object is changed.
        /// </summary>
        public static void SetTimeStampByEquipmentTimeZone(ADxDCIEvent p_oADX, string p_sqlConnectionString)
        {
            int nEquipmentId = 0;

            nEquipmentId = p_oADX.EquipmentId;


            p_oADX.Timestamp = TimeHelper.ConvertTimeStampToEquipmentId(p_sqlConnectionString, p_oADX.Timestamp, nEquipmentId);
            applyLogicToEquipmentStatusEventByEquipment(p_oADX, nEquipmentId, p_sqlConnectionString);

        }
        private static void applyLogicToEquipmentStatusEventByEquipment(ADxDCIEvent p_oADX, int equipmentId, string p_sqlConnectionString)
        {

        }

    }
}
