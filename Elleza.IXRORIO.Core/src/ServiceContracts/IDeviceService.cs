/*
 * Declares the HTTP operations for devices and for linking equipment and equipment groups to them.
 * Devices are read with GET, inserted with POST and changed with PUT. Links are added and removed
 * by PUT with a DeviceEquipmentData or DeviceEquipmentGroupData body.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IDeviceService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetDevice/{Id}")]
        Device GetDevice(string Id);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDevices/")]
        List<Device> GetAllDevices();

        /// <summary>
        /// Relative templates such as Insert and Update resolve against the endpoint base address,
        /// the same as templates written with a leading slash.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "Insert", Method = "POST")]
        Device Insert(Device instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "Update", Method = "PUT")]
        bool Update(Device instance);

        /// <summary>
        /// The DeviceEquipmentData body names both sides of the link, so no id appears in the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateEquipmentToDevice", Method = "PUT")]
        bool UpdateEquipmentToDevice(DeviceEquipmentData instance);

        /// <summary>
        /// Removal is a PUT that carries the full device in the body, not a DELETE with an id in
        /// the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "RemoveDevice", Method = "PUT")]
        bool RemoveDevice(Device instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "RemoveEquipmentFromDevice", Method = "PUT")]
        bool RemoveEquipmentFromDevice(DeviceEquipmentData instance);

        /// <summary>
        /// Returns Device records like GetAllDevices, but from a separate endpoint for equipment
        /// groups.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDevicesEquipmentGroup/")]
        List<Device> GetAllDevicesEquipmentGroup();

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateEquipmentGroupToDevice", Method = "PUT")]
        bool UpdateEquipmentGroupToDevice(DeviceEquipmentGroupData instance);

        /// <summary>
        /// Mirrors UpdateEquipmentGroupToDevice with the same body type, so both operations must
        /// agree on how DeviceEquipmentGroupData identifies the link.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "RemoveEquipmentGroupFromDevice", Method = "PUT")]
        bool RemoveEquipmentGroupFromDevice(DeviceEquipmentGroupData instance);

        /// <summary>
        /// Takes a list, so the heartbeats of several devices are updated in one request and
        /// answered with one flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateDevicesHeartBeat", Method = "PUT")]
        bool UpdateDevicesHeartBeat(List<Device> instance);

        /// <summary>
        /// Uses POST for a read because the device list that drives the lookup travels in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetDxDeviceEquipmentData", Method = "POST")]
        List<DeviceEquipmentData> GetDxDeviceEquipmentData(List<Device> instances);
    }
}
