namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    /// <summary>
    /// Start and stop contract shared by the server and the program scanner.
    /// </summary>
    public interface IDCIServerManager
    {
        /// <summary> Starts the service. </summary>
        void Start();

        /// <summary> Stops the service. </summary>
        void Stop();
    }
}
