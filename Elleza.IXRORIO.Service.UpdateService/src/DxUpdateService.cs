/*
 * Runs as a Windows service and passes its start and stop requests to the one
 * UpdateProcessingService created with the service object.
 */
using System;
using System.ServiceProcess;

namespace Elleza.IXRORIO.Service.UpdateService
{
    public class DxUpdateService : ServiceBase
    {
        private readonly UpdateProcessingService m_updateProcessingService = new UpdateProcessingService();

        public DxUpdateService()
        {
            this.ServiceName = "Elleza DataXchange IXRORIO Update Service";
        }

        protected override void OnStart(string[] args)
        {
            // A Windows service starts with the system folder as its working directory, so without
            // this, relative paths would resolve there.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            m_updateProcessingService.OnStart();
        }

        protected override void OnStop()
        {
            m_updateProcessingService.OnStop();
        }
    }
}
