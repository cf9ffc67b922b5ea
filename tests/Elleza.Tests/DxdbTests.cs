using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The data layer on a temporary database that its first connection makes from the shipped schema.
    /// </summary>
    public class DxdbTests : IDisposable
    {
        private readonly string m_sFile = Path.Combine(Path.GetTempPath(), "dxdb-" + Guid.NewGuid() + ".db");

        private string ConnectionString => "Data Source=" + m_sFile;

        public DxdbTests()
        {
            // The queue classes read the "SQLLiteDB" entry of the configuration, which the test runner has not
            // got: it is added, pointing at the temporary file.
            var oStrings = ConfigurationManager.ConnectionStrings;
            for (var oType = oStrings.GetType(); oType != null; oType = oType.BaseType)
            {
                foreach (var oField in oType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(x => x.FieldType == typeof(bool) && x.Name.IndexOf("readonly", StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    oField.SetValue(oStrings, false);
                }
            }
            oStrings.Remove("SQLLiteDB");
            oStrings.Add(new ConnectionStringSettings("SQLLiteDB", ConnectionString));
        }

        public void Dispose()
        {
            ConfigurationManager.ConnectionStrings.Remove("SQLLiteDB");
            File.Delete(m_sFile);
        }

        [Fact]
        public void SettingIsWrittenAndReadBack()
        {
            Assert.True(new SettingDB(ConnectionString).UpdateSetting(SettingDB.DXServiceID, 42));

            Assert.Equal(42, new SettingDB(ConnectionString).GetSettingValue(SettingDB.DXServiceID, 0));
        }

        [Fact]
        public void QueuedEventIsReadBackPending()
        {
            UploadQueueHelper.InsertRequest(new UserEvent { equipmentId = 0, userId = 7, userName = "operator", timeStamp = DateTimeOffset.Now });

            var oQueued = Assert.Single(new UploadQueueDB().GetAllPendingRequests(10));
            Assert.Equal(TaskStatus.PendingRequest.ToString(), oQueued.status);
            Assert.Contains("operator", oQueued.message);
        }
    }
}
