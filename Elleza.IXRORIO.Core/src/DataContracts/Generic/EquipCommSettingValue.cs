/*
 * Pairs an equipment name with one setting value, both kept as strings.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class EquipCommSettingValue
    {
        public string EquipmentName { get; set; }
        public string SettingValue { get; set; }
    }
}
