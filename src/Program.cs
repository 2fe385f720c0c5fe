using System.ServiceProcess;

namespace RDPsService
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new RDPsHelperService()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
