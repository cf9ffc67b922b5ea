/*
 * Picks the program scanner for a DCI message process by testing the process's runtime type
 * against each supported strategy in order. Scanners receive the equipment name, plus the
 * connection object that type exposes: Focas and Mazak pass CurrentWrapper, Siemens passes Broker,
 * and Heidenhain and Okuma need only the name. Strategies without scanning throw
 * NotSupportedException, the mock strategy yields null, and any other type throws
 * ArgumentException.
 */
using System;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.HaasNGC.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Heidenhain;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Heidenhain.Strategies;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak.Strategies;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.Mock.Strategies;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma.Strategies;

using Elleza.IXRORIO.Service.DXService.Communication.DCI.SiemensOPCUA;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.SiemensOPCUA.Strategies;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
	/// <summary>
	/// Creates a program scanner based on the selected message strategy for equipment.
	/// </summary>
	public class DCIProgramScannerFactory
	{
		/// <summary>
		/// Callers must handle three outcomes: a scanner, null (for MockStrategy only), or an
		/// exception for HaasNGC, MTConnect and unknown process types. A null p_oProcess matches no
		/// type pattern and therefore reaches the default case.
		/// </summary>
		public static IDCIProgramScanner CreateProgramScanner(IDCIMessageProcess p_oProcess, string p_sEquipmentName)
		{
			IDCIProgramScanner oReturn = null;

			switch (p_oProcess)
			{
				case FocasDCIMessageProcess sProcess:
					oReturn = new FocasProgramScanner(sProcess.CurrentWrapper, p_sEquipmentName);
					break;
				case HaasNGCDCIStrategy sStrategy:
					throw new NotSupportedException("Program scanning is not supported for this DCI strategy.");
				case HeidenhainDCIStrategy sStrategy:
					oReturn = new HeidenhainProgramScanner(p_sEquipmentName);
					break;
				case MazakDCIStrategy sStrategy:
					oReturn = new MazakProgramScanner(sStrategy.CurrentWrapper, p_sEquipmentName);
					break;
				// Returning null instead of throwing lets mock equipment pass through without a
				// scanner.
				case MockStrategy sStrategy:
					oReturn = null;
					break;
				case AMTConnectDCIStrategy sStrategy:
					throw new NotSupportedException("Program scanning is not supported for this DCI strategy.");
				case OkumaDCIMessageProcess sProcess:
					oReturn = new OkumaProgramScanner(p_sEquipmentName);
					break;
				case SiemensOPCUADCIStrategy sStrategy:
					oReturn = new SiemensProgramScanner(sStrategy.Broker, p_sEquipmentName);
					break;
				default:
					throw new ArgumentException("This DCI strategy is not recognized for creating a program scanner.", nameof(p_oProcess));
			}

			return oReturn;
		}
	}
}
