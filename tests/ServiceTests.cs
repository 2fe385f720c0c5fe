/*
 * Tests the helper service in-process through HostedService, with Mono's registry and event log
 * redirected into a per-run temp directory, and checks its behaviour mostly by the InstanceIds and
 * messages it writes to the Application log. xUnit builds a new ServiceTests for each test, so the
 * constructor and Dispose wrap every test. The constructor resets the settings key, points the
 * server at a port nothing listens on, and clears the log and the vendor's files. Tests that need
 * a server call StartVendor, which runs vendor_server.py on a free port. Parallel runs are
 * disabled because all tests share one registry, one event log and the default honeypot port.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RDPsService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RDPsService.Tests
{
    // The service as mono-service drives it: OnStart at start, OnStop at SIGTERM.
    class HostedService : RDPsHelperService
    {
        /// <summary>
        /// OnStart and OnStop are protected, so this subclass exposes them; Start passes no
        /// arguments.
        /// </summary>
        public void Start() { OnStart(new string[0]); }
        public void End() { OnStop(); }
    }

    public class ServiceTests : IDisposable
    {
        #region fixture
        /// <summary>
        /// Static, so every test instance shares one directory and the environment variables set
        /// below point at the same place.
        /// </summary>
        static readonly string mHome = Path.Combine(Path.GetTempPath(), "rdps-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A port that was free when the class loaded, so requests to this server normally find no
        /// listener until a test calls StartVendor.
        /// </summary>
        static readonly string mClosedServer = "http://127.0.0.1:" + FreePort() + "/";

        static ServiceTests()
        {
            // Must come before the first registry or event log use of the process.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(mHome, "registry"));
            // The "local:" type makes Mono keep the event log as files under this directory.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(mHome, "eventlog"));
        }

        readonly HostedService mService = new HostedService();
        Process mVendor;
        readonly string mTokens = Path.Combine(mHome, "tokens.txt");
        readonly string mTries = Path.Combine(mHome, "tries.txt");

        public ServiceTests()
        {
            // The false argument makes a missing key no error, so the very first test starts from
            // the same empty state as the rest.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\RDPs", false);
            // Tests that never start the vendor see an unreachable server, which
            // UnreachableServerStoresNoToken relies on.
            Settings().SetValue("server", mClosedServer);
            // Clearing lets EventIds and WaitForEvent see only this test's entries.
            if (EventLog.Exists("Application")) new EventLog("Application").Clear();
            File.Delete(mTokens);
            File.Delete(mTries);
        }

        public void Dispose()
        {
            // Runs after every test, including tests that already called End themselves.
            mService.End();
            if (mVendor != null && !mVendor.HasExited) mVendor.Kill();
        }

        static RegistryKey Settings()
        {
            return Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RDPs");
        }

        static int FreePort()
        {
            // Port 0 lets the OS pick a free port; stopping the listener releases it for the
            // caller.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        int UseFreeHoneypotPort()
        {
            int port = FreePort();
            Settings().SetValue("port", port, RegistryValueKind.DWord);
            return port;
        }

        // Starts the replacement web service and points the service at it.
        void StartVendor(string pExtraArgs = "")
        {
            int port = FreePort();
            mVendor = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vendor_server.py") + "\" " + port +
                " \"" + mTokens + "\" --tries \"" + mTries + "\" " + pExtraArgs) { UseShellExecute = false });
            // The server setting is only changed once the vendor accepts TCP connections, so the
            // service's first request finds a listener.
            WaitUntil(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
            Settings().SetValue("server", "http://127.0.0.1:" + port + "/");
        }

        void UseKnownToken()
        {
            File.WriteAllText(mTokens, "KnownToken123\n");
            Settings().SetValue("token", "KnownToken123");
        }

        static void WaitUntil(Func<bool> pCondition)
        {
            // Polls up to 200 times at 100 ms, about 20 seconds; the assert evaluates the
            // condition once more, so a timeout fails the test.
            for (int i = 0; i < 200 && !pCondition(); i++) Thread.Sleep(100);
            Assert.True(pCondition());
        }

        static long[] EventIds()
        {
            // Only entries from the "RDPs Helper" source count, returned in log order.
            return new EventLog("Application").Entries.Cast<EventLogEntry>()
                .Where(e => e.Source == "RDPs Helper").Select(e => e.InstanceId).ToArray();
        }

        static string WaitForEvent(long pId)
        {
            WaitUntil(() => EventIds().Contains(pId));
            // Returns the message of the first entry with this id, whatever its source.
            return new EventLog("Application").Entries.Cast<EventLogEntry>().First(e => e.InstanceId == pId).Message;
        }

        static string ConnectToHoneypot(int pPort)
        {
            using (var client = new TcpClient("127.0.0.1", pPort))
            {
                var buffer = new byte[200];
                client.ReceiveTimeout = 10000;
                // A single Read returns whatever the first receive delivers, at most 200 bytes,
                // and times out after 10 seconds.
                return Encoding.ASCII.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length));
            }
        }
        #endregion fixture

        #region start / stop, honeypot
        [Fact]
        public void StartsHoneypotOnRegistryPortAndLogsStartAndStop()
        {
            int port = UseFreeHoneypotPort();
            mService.Start();
            Assert.Equal("RDPsHelperService", mService.ServiceName);
            // Start is logged as 100 before any other entry of the service.
            Assert.Equal(100, EventIds().First());
            Assert.Equal("Starting honeypot on port " + port, WaitForEvent(159));
            mService.End();
            Assert.Equal("Stop", WaitForEvent(200));
        }

        [Fact]
        public void HoneypotBlocksAndLogsConnection()
        {
            int port = UseFreeHoneypotPort();
            mService.Start();
            Assert.Equal("RDPs - Your connection has been blocked", ConnectToHoneypot(port));
            Assert.Equal("Access trial from IP 127.0.0.1 has been blocked", WaitForEvent(400));
        }

        [Fact]
        public void HoneypotWithoutPortSettingUsesDefaultPort()
        {
            mService.Start();
            // With no "port" value the service logs 612 and listens on 33389.
            Assert.Contains(612, EventIds());
            Assert.Equal("Starting honeypot on port 33389", WaitForEvent(159));
            Assert.Equal("RDPs - Your connection has been blocked", ConnectToHoneypot(33389));
        }
        #endregion start / stop, honeypot

        #region token
        [Fact]
        public void RegistersOnceAndReusesToken()
        {
            UseFreeHoneypotPort();
            StartVendor();
            mService.Start();
            // On the first start there is no stored token, so the service logs 623 and then 620,
            // registers, and stores the token the vendor recorded.
            Assert.Equal(new long[] { 623, 620 }, EventIds().Where(id => id >= 620 && id <= 623));
            string token = (string)Settings().GetValue("token");
            Assert.Equal(new[] { token }, File.ReadAllLines(mTokens));

            mService.End();
            // Clearing the log keeps the first run's 623 out of the second check.
            new EventLog("Application").Clear();
            var again = new HostedService();
            UseFreeHoneypotPort();
            again.Start();
            again.End();
            // With a token already stored, the second instance logs only 620 and the vendor's
            // token file still holds one line, so no second registration happened.
            Assert.Equal(new long[] { 620 }, EventIds().Where(id => id >= 620 && id <= 623));
            Assert.Equal(new[] { token }, File.ReadAllLines(mTokens));
        }

        [Fact]
        public void UnreachableServerStoresNoToken()
        {
            UseFreeHoneypotPort();
            mService.Start();
            Assert.Contains(623, EventIds());
            Assert.Null(Settings().GetValue("token"));
            // Without a token the public IP is never set, so 300 is absent.
            Assert.DoesNotContain(300, EventIds());
        }
        #endregion token

        #region public IP
        [Fact]
        public void ReadsPublicIPFromServer()
        {
            UseFreeHoneypotPort();
            UseKnownToken();
            StartVendor();
            mService.Start();
            Assert.Equal("IP set to 127.0.0.1", WaitForEvent(300));
        }

        [Fact]
        public void UnknownTokenIsAnIPReadError()
        {
            UseFreeHoneypotPort();
            Settings().SetValue("token", "UnknownToken");
            StartVendor();
            mService.Start();
            // The vendor's refusal of the token is wrapped twice in the logged message.
            Assert.Equal("Problem reading IP (!Error getting IP: (!Unknown token):)", WaitForEvent(351));
        }
        #endregion public IP

        #region report access tries
        [Fact]
        public void RefusedReportIsSentAgainNextRound()
        {
            int port = UseFreeHoneypotPort();
            // A one-second interval makes report rounds frequent enough for the waits below.
            Settings().SetValue("intervalleSeconds", 1, RegistryValueKind.DWord);
            UseKnownToken();
            mService.Start();
            ConnectToHoneypot(port);
            // 451 is logged while the server is unreachable; the absent tries file shows nothing
            // reached the vendor.
            WaitForEvent(451);
            Assert.False(File.Exists(mTries));

            StartVendor();
            Assert.Equal("Sending access tries succeeded", WaitForEvent(401));
            string[] tries = File.ReadAllLines(mTries);
            Assert.Single(tries);
            // The report that was refused earlier arrives on a later round as one line: fourteen
            // digits, an underscore and the client IP, between semicolons.
            Assert.Matches(@"^;\d{14}_127\.0\.0\.1;$", tries[0]);
        }
        #endregion report access tries

        #region auto-update
        [Fact]
        public void NewerVersionRunsSetupAndStopsService()
        {
            // The vendor serves the file under "served"; the service saves its download in the
            // base directory, and the byte comparison proves the copy matches.
            string setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "served", "RDPsServiceSetup.exe");
            string downloaded = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RDPsServiceSetup.exe");
            UseFreeHoneypotPort();
            UseKnownToken();
            StartVendor("--version 1.05 --setup \"" + setup + "\"");
            mService.Start();
            Assert.Equal("New Version on Server (1.04 -> 1.05). Installing Update", WaitForEvent(500));
            Assert.Equal("Setup startet - stopping service", WaitForEvent(502));
            Assert.Equal(File.ReadAllBytes(setup), File.ReadAllBytes(downloaded));
            // 200 shows the service stopped itself after starting setup.
            WaitForEvent(200);
        }

        [Fact]
        public void FailedDownloadIsAnUpdateError()
        {
            UseFreeHoneypotPort();
            UseKnownToken();
            StartVendor("--version 1.05");
            mService.Start();
            Assert.StartsWith("Exception in Update", WaitForEvent(503));
            // No 502 means setup was never started after the failed download.
            Assert.DoesNotContain(502, EventIds());
        }
        #endregion auto-update
    }
}
