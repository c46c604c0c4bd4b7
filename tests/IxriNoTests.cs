using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Xunit;

namespace IxriNo.Tests
{
    /// <summary>
    /// One class, so that the tests sharing the packages folder beside IxriNo.exe run one at a time.
    /// </summary>
    public class IxriNoTests : IDisposable
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string Packages = Path.Combine(Dir, "packages");

        public IxriNoTests()
        {
            Package("alpha");
            Package("beta");
        }

        public void Dispose()
        {
            foreach (int pid in Directory.GetFiles(Packages, "out", SearchOption.AllDirectories).Select(Pid).Where(Alive))
            {
                Process.GetProcessById(pid).Kill();
            }
            Directory.Delete(Packages, true);
        }

        [Fact]
        public void StandaloneStartsEveryPackageAndStopHostEndsThem()
        {
            IxriNo service = new IxriNo();
            service.Start(new[] { "/asapp" });
            int[] pids = Started("/asapp", "alpha", "beta");
            service.StopHost();
            Assert.DoesNotContain(pids, Alive);
        }

        [Fact]
        public void ServiceUnderMonoServiceStartsPackagesAndEndsThemOnTerm()
        {
            string lockFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock");
            Process service = Process.Start(new ProcessStartInfo("mono-service",
                "--no-daemon -d:" + Dir + " -l:" + lockFile + " IxriNo.exe one two") { UseShellExecute = false });
            try
            {
                int[] pids = Started("one two", "alpha", "beta");
                Process.Start("kill", "-TERM " + File.ReadAllText(lockFile).Trim()).WaitForExit();
                Assert.True(service.WaitForExit(20000));
                Assert.DoesNotContain(pids, Alive);
            }
            finally
            {
                if (!service.HasExited)
                {
                    service.Kill();
                }
            }
        }

        [Fact]
        public void InstallerRegistersAutoServiceHostUnderLocalSystem()
        {
            Installer[] installers = new ProjectInstaller().Installers.Cast<Installer>().ToArray();
            Assert.Equal(ServiceAccount.LocalSystem, installers.OfType<ServiceProcessInstaller>().Single().Account);
            ServiceInstaller installer = installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("Auto Service Host", installer.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, installer.StartType);
        }

        [Fact]
        public void PackageWithoutProgramStopsStartAndStopHostEndsWhatStarted()
        {
            Directory.CreateDirectory(Path.Combine(Packages, "broken"));
            string[] before = GarlevelServiceHost.Host.GetPackages().TakeWhile(p => !p.EndsWith("broken")).ToArray();
            IxriNo service = new IxriNo();
            Assert.ThrowsAny<Exception>(() => service.Start(new[] { "/asapp" }));
            int[] pids = Started("/asapp", before.Select(Path.GetFileName).ToArray());
            service.StopHost();
            Assert.DoesNotContain(pids, Alive);
        }

        /// <summary>
        /// A package whose program writes its arguments and pid to a file in its folder, then sleeps.
        /// </summary>
        private static void Package(string name)
        {
            string program = Path.Combine(Directory.CreateDirectory(Path.Combine(Packages, name)).FullName, name + ".exe");
            File.WriteAllText(program, "#!/bin/sh\necho \"$$ $@\" > out.tmp && mv out.tmp out\nexec sleep 600\n");
            Process.Start("chmod", "+x " + program).WaitForExit();
        }

        /// <summary>
        /// Waits until each named package has written its file, checks its arguments and returns its pid.
        /// </summary>
        private static int[] Started(string args, params string[] names)
        {
            return names.Select(name => Path.Combine(Packages, name, "out")).Select(file =>
            {
                for (int i = 0; i < 200 && !File.Exists(file); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(args, File.ReadAllText(file).Trim().Split(new[] { ' ' }, 2)[1]);
                return Pid(file);
            }).ToArray();
        }

        private static int Pid(string file)
        {
            return int.Parse(File.ReadAllText(file).Split(' ')[0]);
        }

        private static bool Alive(int pid)
        {
            return Directory.Exists("/proc/" + pid);
        }
    }
}
