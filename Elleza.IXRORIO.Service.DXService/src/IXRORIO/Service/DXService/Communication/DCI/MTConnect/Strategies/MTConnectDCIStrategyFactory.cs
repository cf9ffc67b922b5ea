/*
 * Turns a version string into the MTConnect DCI strategy for that version range, and falls back to
 * InvalidStrategy when anything fails. The string is parsed with System.Version, and a missing
 * build part is filled in as 0. The version is then checked against ascending upper bounds, and
 * the first bound it falls below picks the strategy. Any version at or above 2.0.0 gets the 2.0.0
 * strategy.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    public class MTConnectDCIStrategyFactory: IMTConnectDCIStrategyFactory
    {
        /// <summary>
        /// Never returns null: every path ends in a strategy, either a versioned one or
        /// InvalidStrategy.
        /// </summary>
        public IDCIMessageProcess CreateMTConnectDCIStrategy(IEnumerable<DX.Common.WCF.DataContracts.CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_version, string p_sParentName, string p_sParentGuid)
        {
            try
            {
                // Null, empty, one-part or non-numeric strings make this constructor throw, and
                // the catch below handles them.
                System.Version version = new System.Version(p_version);
                // "1.3" parses with Build -1, and .NET orders 1.3 below 1.3.0, so without this
                // step it would fall to the 1.2.0 strategy; padded, it is not below 1.3.0 but is
                // below 1.3.1, so it picks MTConnectDCI_1_3_0.
                if (version.Build < 0)
                    version = new System.Version(version.Major, version.Minor, 0);

                if (version <= new System.Version("0.0.0.0"))
                    throw new System.Exception("Version must be greater than 0.");

                // Each bound is the next known version, so a version such as "1.3.5" passes every
                // check up to 1.3.1 and stops at the 1.4.0 check, which gives MTConnectDCI_1_3_1.
                if(version < new System.Version("1.0.1"))
                    return new MTConnectDCI_1_0_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.1.0"))
                    return new MTConnectDCI_1_0_1(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.2.0"))
                    return new MTConnectDCI_1_1_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.3.0"))
                    return new MTConnectDCI_1_2_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.3.1"))
                    return new MTConnectDCI_1_3_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.4.0"))
                    return new MTConnectDCI_1_3_1(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.5.0"))
                    return new MTConnectDCI_1_4_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.6.0"))
                    return new MTConnectDCI_1_5_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.7.0"))
                    return new MTConnectDCI_1_6_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("1.8.0"))
                    return new MTConnectDCI_1_7_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                if (version < new System.Version("2.0.0"))
                    return new MTConnectDCI_1_8_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);

                // Anything at or above 2.0.0, such as "3.1", uses the 2.0.0 strategy.
                return new MTConnectDCI_2_0_0(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);
            }
            catch {
                return new InvalidStrategy(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid);
            }
        }
    }
    
}
