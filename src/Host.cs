using System;
using System.Diagnostics;
using System.IO;

namespace GarlevelServiceHost
{
    /// <summary>
    /// Runs one package: the program packages/NAME/NAME.exe beside the service's executable.
    /// </summary>
    public class Host
    {
        private Process process;

        /// <summary>
        /// The package folders, one a package, under packages beside the service's executable.
        /// </summary>
        public static String[] GetPackages()
        {
            return Directory.GetDirectories(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages"));
        }

        /// <summary>
        /// Starts the package's program in its own folder with the service's arguments.
        /// </summary>
        public void Start(String package, String[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(package, Path.GetFileName(package) + ".exe"));
            info.Arguments = String.Join(" ", args);
            info.UseShellExecute = false;
            info.WorkingDirectory = package;
            process = Process.Start(info);
        }

        /// <summary>
        /// Ends the package's program if it still runs, and waits until it has exited.
        /// </summary>
        public void OnStop()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }
}
