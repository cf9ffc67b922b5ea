/*
 * Hosts one DXWindowsService under the Windows service control manager, after setting the default
 * thread culture to en-US.
 */
using System.Globalization;
using System.ServiceProcess;
using Elleza.DX.Service;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;


namespace Elleza.DX.Service
{
    public static class Program
    {
        public static void Main()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            var servicesToRun = new ServiceBase[]
            {
                new DXWindowsService()
            };
            // Blocks until the hosted service stops.
            ServiceBase.Run(servicesToRun);
        }
    }




}
