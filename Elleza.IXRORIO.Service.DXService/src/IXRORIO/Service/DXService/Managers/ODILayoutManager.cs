/*
 * Builds one ODI layout per equipment from the database. Each layout carries the DisplayAs setting
 * value and, when the equipment has a card layout assignment, two position mappings taken from
 * that card's stored positions. createCardMapping fills every position from 1 to the requested
 * count, so positions with no stored row still appear, with empty keys.
 */
namespace Elleza.IXRORIO.Service.DXService.Managers
{
    using System.Collections.Generic;
    using System.Linq;
    using Elleza.IXRORIO.Service.DXCommon.CurrentData;
    using Elleza.IXRORIO.Service.DXDB;
    using Elleza.IXRORIO.Service.DXDB.Entities;

    public class ODILayoutManager
    {
        public IList<ODILayout> GetAllEquipmentODILayouts()
        {
            // The setting's value is read without a null check, so a DisplayAs entry must exist.
            AppSetting displayAs = new SettingDB().GetSettingByKey("DisplayAs");
            var odiDb = new ODIEquipmentCardLayoutDB();
            var equipments = new EquipmentDB().GetAllEquipment();
            var equipmentLayout = odiDb.GetAllODIEquipmentCardLayoutAssignments();
            var equipmentPositions = odiDb.GetAllODIEquipmentCardLayoutPositions();

            List<ODILayout> layouts = new List<ODILayout>(equipments.Count);
            for (int i = 0; i < equipments.Count; i++)
            {
                ODILayout odiLayout = new ODILayout(equipments[i].equipmentID, displayAs.appSettingValue);
                // fiind equipment layout
                var eqLayout = equipmentLayout.Where(x => x.equipmentId == equipments[i].equipmentID).FirstOrDefault();
                if (eqLayout != null)
                {
                    // create card data only
                    odiLayout.EquipmentDataOnlyCard = this.createCardMapping(1, 3, eqLayout, equipmentPositions);
                    // create equipment card
                    odiLayout.EquipmentCard = this.createCardMapping(2, 10, eqLayout, equipmentPositions);
                }
                layouts.Add(odiLayout);
            }
            return layouts;
        }
        /// <summary>
        /// Looks up a stored position by card id, position and size. Example: size 2 with 10
        /// positions yields ten entries with Priority equal to Position, and a position with no
        /// stored row gets an empty ResourceKey and MappingId.
        /// </summary>
        private List<CardMapping> createCardMapping(int p_cardSize, int p_numPositions, Equipment_ODIEquipmentCardLayout p_equipmentLayout, List<ODIEquipmentCardLayoutPosition> p_positions )
        {
            var mapping = new List<CardMapping>();
            for (int i = 1; i <= p_numPositions;i++)
            {
                var cardPosition = p_positions.Where(x => x.cardId == p_equipmentLayout.cardId && x.position == i && x.cardSize == p_cardSize).FirstOrDefault();
                mapping.Add(new CardMapping
                {
                    Position = i,
                    Priority = i,
                    ResourceKey = cardPosition != null ? cardPosition.resourceKey : "",
                    MappingId = cardPosition != null ? cardPosition.mappingId : ""
                });
            }
            
            return mapping;
        }
    }
}
