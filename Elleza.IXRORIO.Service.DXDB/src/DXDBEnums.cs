namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// statusId of work orders and their operations: the work-order values of Core's StatusList (7 Active,
    /// 8 Inactive, 9 Closed, as WorkOrderDB.SendWOClosed lists them; 10 Confirmed).
    /// </summary>
    public enum WorkOrderStatus : byte
    {
        Active = 7,
        Unfinished = 8,
        Closed = 9,
        Confirmed = 10
    }

    /// <summary>
    /// OperationTypeId of a DX data-entry request; 0 is a plain status change. Only ModifyUnknownDowntime (2) is
    /// stated in the code (EquipmentDB.addTickToModifyUnknownDowntime); the other two take the values around it.
    /// </summary>
    public enum OperationType_DX
    {
        AddStatus = 1,
        ModifyUnknownDowntime = 2,
        EndStatus = 3
    }

    /// <summary>
    /// SourceTypeId of a data-entry request: 13 is the DX data entry (EquipmentDB.CycleStartHistorical).
    /// </summary>
    public enum DataSource
    {
        DX = 13
    }

    /// <summary>
    /// SourceTypeId of the Plexus entries that WorkOrderDB.SendWOConfirmPartCounts takes the time stamp from;
    /// the tree states no value for it, so it takes the one after DataSource.DX.
    /// </summary>
    public enum DataEntryType
    {
        Plexus = 14
    }

    /// <summary>
    /// The statusAction of a queued equipment status: 1 a status that starts (0, an ending one, is passed as is).
    /// </summary>
    public enum EquipmentStatusRecordStatus
    {
        New = 1
    }
}

namespace Elleza.IXRORIO.Service.DXDB.Shared
{
    /// <summary>
    /// partCountTypeId of the PartCountType rows: 1 good and 2 scrap as in PartsDB and Core's PartCountTypes, and
    /// the performance count after them.
    /// </summary>
    public enum PartCountType
    {
        PartCount_Good = 1,
        PartCount_Scrap = 2,
        PartCount_Performance = 3
    }
}
