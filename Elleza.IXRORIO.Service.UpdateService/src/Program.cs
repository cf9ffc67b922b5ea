using System.ServiceProcess;

namespace Elleza.IXRORIO.Service.UpdateService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            // Hands the update service to the Service Control Manager; Run blocks until it stops.
            ServicesToRun = new ServiceBase[]
            {
                new DxUpdateService()
            };
            ServiceBase.Run(ServicesToRun);

        }
    }
}
