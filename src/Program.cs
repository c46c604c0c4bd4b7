using System.ServiceProcess;

namespace IxriNo
{
    static class Program
    {
        private static void Main(string[] argv)
        {
            // Only the exact single argument "/asapp" selects standalone mode; anything else runs
            // as a service.
            if (argv != null && argv.Length == 1 && argv[0] == "/asapp")
            {
                //Running in standalone mode! In that case we wait 5 minutes after start then exit.
                IxriNo service = new IxriNo();
                service.Start(argv);
                System.Threading.Thread.Sleep(5 * 60 * 1000);
                service.StopHost();
            }
            else
                ServiceBase.Run(new ServiceBase[]
                    { new IxriNo() });
        }
    }
}
