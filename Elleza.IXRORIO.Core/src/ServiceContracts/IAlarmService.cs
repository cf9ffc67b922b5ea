/*
 * Exposes two GET routes for alarm data. One lists all alarm types. The other lists active alarms
 * for the service id taken from the URL path, which WCF binds as a string.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IAlarmService
    {        
        [OperationContract]
        [WebGet( UriTemplate = "/GetAlarmTypesAll/" )]
        List<DataContracts.Tenants.AlarmType> GetAlarmTypesAll();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDxActiveAlarms/{p_serviceId}")]
        List<ActiveAlarms> GetAllDxActiveAlarms(string p_serviceId);
    }
    
}
