using System;
using System.Configuration;
using Dapper;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Newtonsoft.Json;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// The upload queue of the DCI database (connection string "DCISQLiteDB"): UploadQueueDB's API over that
    /// database. A DCI event is queued as the JSON of a RequestMessage whose Message is the event's JSON, which is
    /// how DCIService reads it back.
    /// </summary>
    public class DCIUploadQueueDB : UploadQueueDB
    {
        public DCIUploadQueueDB() : base(ConfigurationManager.ConnectionStrings["DCISQLiteDB"].ConnectionString)
        {
        }

        public void InsertRequest(ADxDCIEvent p_oEvent)
        {
            var msg = new RequestMessage { Message = JsonConvert.SerializeObject(p_oEvent) };

            using (var connection = GetOpenConnection())
            {
                EquipmentDB.RetryAction(() =>
                {
                    connection.Execute("INSERT INTO [UploadQueue] ([ClientGuid],[Message],[Status],[CreatedOn],[SendTries],[ProtocolVersion]) VALUES (@clientGuid,@message,@status,@createdOn,@sendTries,@protocolVersion)", new
                    {
                        clientGuid = Guid.NewGuid().ToString(),
                        message = JsonConvert.SerializeObject(msg),
                        status = TaskStatus.PendingRequest.ToString(),
                        createdOn = DateTime.Now,
                        sendTries = 0,
                        protocolVersion = p_oEvent.ProtocolVersion
                    });
                }, "Inserting DCI UploadQueue Request");
            }
        }
    }
}
