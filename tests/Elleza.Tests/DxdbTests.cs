using System;
using System.IO;
using Elleza.IXRORIO.Service.DXDB;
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

        public void Dispose()
        {
            File.Delete(m_sFile);
        }

        [Fact]
        public void SettingIsWrittenAndReadBack()
        {
            Assert.True(new SettingDB(ConnectionString).UpdateSetting(SettingDB.DXServiceID, 42));

            Assert.Equal(42, new SettingDB(ConnectionString).GetSettingValue(SettingDB.DXServiceID, 0));
        }
    }
}
