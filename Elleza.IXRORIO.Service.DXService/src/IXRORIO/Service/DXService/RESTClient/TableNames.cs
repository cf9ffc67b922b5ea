namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    /// <summary>
    /// Names of the server tables whose change, reported by a heartbeat, makes SQLiteSync rebuild
    /// the command layout or pull device assignments. Only the names are compared.
    /// </summary>
    public enum TableNames
    {
        Expression,
        EquipmentExpression,
        EquipmentCommunication,
        EquipmentCommunicationSetting,
        Device
    }
}
