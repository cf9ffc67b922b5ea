/*
 * Pairs an equipment id with a setting value held as a string.
 */
namespace Elleza.IXRORIO.Core.Interfaces
{
    public interface IEquipmentSetting
    {
        int EquipmentId { get; set; }

        string SettingValue { get; set; }
    }
}
