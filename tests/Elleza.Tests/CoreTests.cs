using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Security;
using Xunit;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ScriptOnlyLicenceDoesNotUnlockOtherFeatures()
        {
            // the DX service lets a message through when its feature HasFlag an equipment feature
            Assert.False(LicenseFeature.IntelligentExchange.HasFlag(LicenseFeature.ScriptOnly));
            Assert.True(LicenseFeature.ScriptOnly.HasFlag(LicenseFeature.ScriptOnly));
        }

        [Fact]
        public void EncryptedTextDecryptsAndForeignTextDoesNot()
        {
            string cipher = SecurityHelper.Encrypt("Data Source=dx.db");
            Assert.NotEqual("Data Source=dx.db", cipher);
            Assert.Equal("Data Source=dx.db", SecurityHelper.Decrypt(cipher));
            string foreign = Convert.ToBase64String(new byte[48]);
            Assert.ThrowsAny<CryptographicException>(() => SecurityHelper.Decrypt(foreign));
            Assert.Equal(foreign, SecurityHelper.TryDecrypt(foreign));
        }

        [Fact]
        public void CreatedClientCertificatesOpenWithTheStoredPassword()
        {
            var global = new Dictionary<string, byte[]> { { "GlobalPfx", SecurityHelper.CreateCertSettings("Global", string.Empty, true)["ClientPfx256"] } };
            var account = SecurityHelper.CreateCertSettings("DX", null, false);
            Assert.True(SecurityHelper.HasMinimumCertSettings(account, false));
            SecurityHelper.EncryptPwrd(global, account);
            SecurityHelper.DecryptPwrd(global, account);
            var cert = SecurityHelper.GetPri(account, SecurityHelper.GetCipher(account), SecurityHelper.SettingName.ClientPfx256);
            Assert.True(cert.HasPrivateKey);
            Assert.Equal("CN=DX", cert.Subject);
        }

        [Fact]
        public void ChartDataSurvivesItsOwnSerialization()
        {
            var data = new List<EquipmentChartData> { new EquipmentChartData { EquipmentId = 7, EquipmentName = "Lathe", TimeStamp = new DateTimeOffset(2024, 1, 2, 3, 4, 5, TimeSpan.Zero) } };
            var copy = data.ToCompressedStream().ToDecompressedStream<List<EquipmentChartData>>();
            Assert.Equal(7, copy[0].EquipmentId);
            Assert.Equal("Lathe", copy[0].EquipmentName);
            Assert.Equal(data[0].TimeStamp, copy[0].TimeStamp);
        }
    }
}
