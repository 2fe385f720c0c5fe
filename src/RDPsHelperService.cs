/*
 * Runs as a Windows service that listens on a decoy TCP port, turns away every connection to it
 * and reports the callers' addresses to a web service. Settings are read from HKLM\SOFTWARE\RDPs
 * in the 32-bit registry view, with defaults when a value is missing. A 100 ms timer drains the
 * listener and appends each caller to a shared string under a lock. A separate one-shot timer
 * re-arms itself after each run; each run makes sure a token exists, asks the server for the
 * public IP and the current version, uploads and clears the collected access tries, and installs
 * an update when the server reports a newer version. Every step is reported to the Application
 * event log.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security.AccessControl;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Net.Security;

namespace RDPsService
{
    public class RDPsHelperService : ServiceBase
    {
        #region consts
        const string mNameInEventLog = "RDP SeltaTor Pro V1.04";
        const string mNameHttpAgent = "RDPs - SeltaTor Pro V1.04";
        const string mDefaultServer = "https://service.vendor.example/";
        /// <summary>
        /// Event IDs are grouped by hundreds: 1xx start and setup, 2xx stop, 3xx IP, 4xx honeypot,
        /// 5xx auto update, 6xx configuration lookups.
        /// </summary>
        const int event_StartApp = 100;
        const int event_TokenSet = 101;
        const int event_HoneypotPortSet = 102;
        const int event_TokenReadError = 150;
        const int event_HoneypotPortReadError = 151;
        const int event_StartHoneyPotError = 152;
        const int event_ConfigReadError1 = 153;
        const int event_ConfigReadError2 = 154;
        const int event_StartTimerError = 155;
        const int event_WriteToken = 156;
        const int event_ReadToken = 157;
        const int event_GettingIPError = 158;
        const int event_StartHoney = 159;
        const int event_StopApp = 200;
        const int event_IPSet = 300;
        const int event_IPReadError = 351;
        const int event_HoneypotBlocked = 400;
        const int event_HoneypotSendOK = 401;
        const int event_HoneypotTCPError = 450;
        const int event_HoneypotSendError = 451;
        const int event_AutoUpdate_Found = 500;
        const int event_AutoUpdate_ExecFailed = 501;
        const int event_AutoUpdate_StartSetupAndStopService = 502;
        const int event_AutoUpdate_GeneralError = 503;
        const int event_Config_Intervalle_Found = 600;
        const int event_Config_Intervalle_NotFoundUsingDefault = 601;
        const int event_Config_Intervalle_ExceptionUsingDefault = 602;
        const int event_Config_Honeypot_Found = 610;
        const int event_Config_Honeypot_NotFoundUsingDefault = 611;
        const int event_Config_Honeypot_ExceptionUsingDefault = 612;
        const int event_Config_Token_Found = 620;
        const int event_Config_Token_NotFoundRequestingNew = 621;
        const int event_Config_Token_ExceptionUsingDefault = 622;
        const int event_Config_Token_GotNewFromWeb = 623;

        const int event_Debug = 5000;
        #endregion consts

        #region local fields
        /// <summary>
        /// Both start equal, so no update is attempted until GetIP has stored a version from the
        /// server.
        /// </summary>
        string Version = "1.04";
        string VersionOnServer = "1.04";

        private System.Timers.Timer mTimerCheckRDPHoneypot;
        private System.Timers.Timer mTimerCheckIP;
        private System.Net.Sockets.TcpListener mTcpListener;
        private System.ComponentModel.IContainer components = null;

        string mIP = "0.0.0.0";
        string mToken = "";
        /// <summary>
        /// Starts empty so the first GetIP result always counts as a change and is logged.
        /// </summary>
        string mLastReadIP = "";
        readonly string mSetupFile = Path.Combine(Path.GetDirectoryName(typeof(RDPsHelperService).Assembly.Location), "RDPsServiceSetup.exe"); // Downloaded by the update, deleted at start

        /// <summary>
        /// Filled by the honeypot timer thread and emptied by the IP timer thread. It is only
        /// touched while mReportAccessTryLock is held.
        /// </summary>
        string mReportAccessTry = "";
        private readonly object mReportAccessTryLock = new object();
        #endregion local fields

        public RDPsHelperService()
        {
            InitializeComponent();
        }

        #region start / stop 
        /// <summary>
        /// The IP check runs once, synchronously, before the timers exist. The first token, IP and
        /// upload pass therefore does not wait a full interval.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            AddToLog_Info(mNameInEventLog, event_StartApp);

            // Removes a setup file left behind by an earlier self-update.
            File.Delete(mSetupFile);

            // Init HoneyPot
            InitHoneyPot();

            // IP-Timer starten
            timerCheckIPRun();

            // Status Timer starten
            if (InitTimer() <= 0) { Stop(); return; }
        }
        /// <summary>
        /// The fields are set to null so the finally block in timerCheckIP sees no timer and does
        /// not re-arm a stopped one.
        /// </summary>
        protected override void OnStop()
        {
            if (mTimerCheckRDPHoneypot is object)
            {
                mTimerCheckRDPHoneypot.Stop();
                mTimerCheckRDPHoneypot = null;
            }
            if (mTimerCheckIP is object)
            {
                mTimerCheckIP.Stop();
                mTimerCheckIP = null;
            }
            if (mTcpListener is object) mTcpListener.Stop();
            AddToLog_Info("Stop", event_StopApp);
        }
        #endregion start / stop 

        #region InitTimer
        /// <summary>
        /// Reads the value intervalleSeconds. If it is missing, the null cast throws and the catch
        /// returns 300. A zero or negative value also gives 300, and 60 gives 60.
        /// </summary>
        private int InitTimer_GetTimerIntervalle() // Retrieve intervalle from registry
        {
            try
            {
                RegistryKey regSet = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\RDPs", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
                int timerIntervalleSeconds = (int)regSet.GetValue("intervalleSeconds");
                regSet.Close();
                if (timerIntervalleSeconds > 0)
                {
                    AddToLog_Info("Intervalle \"" + timerIntervalleSeconds.ToString() + "\" found in registry", event_Config_Intervalle_Found);
                    return timerIntervalleSeconds;
                }
                else
                {
                    AddToLog_Info("Intervalle not found in registry. Using default 300 seconds (5 minutes)", event_Config_Intervalle_NotFoundUsingDefault);
                    return 300;
                }
            }
            catch (Exception ex)
            {
                AddToLog_Info("Intervalle not found in registry. Using default 300 seconds (5 minutes)", event_Config_Intervalle_ExceptionUsingDefault);
                return 300;
            }
        }
        /// <summary>
        /// The honeypot timer repeats every 100 ms. The IP timer fires once per interval; for
        /// example, 300 s gives 300000 ms. The timerCheckIP handler restarts it only after a run
        /// finishes, so IP checks never overlap. A return value of 0 makes OnStart stop the
        /// service.
        /// </summary>
        private int InitTimer()
        {
            try
            {
                mTimerCheckRDPHoneypot = new System.Timers.Timer(100.0d);
                mTimerCheckRDPHoneypot.AutoReset = true;
                mTimerCheckRDPHoneypot.Elapsed += timerCheckRDPHoneypot;
                mTimerCheckRDPHoneypot.Start();

                int intervalle = InitTimer_GetTimerIntervalle();

                mTimerCheckIP = new System.Timers.Timer(intervalle * 1000.0d);
                mTimerCheckIP.AutoReset = false;
                mTimerCheckIP.Elapsed += timerCheckIP;
                mTimerCheckIP.Start();

                return 1;
            }
            catch (Exception e)
            {
                AddToLog_Error("Error starting timer (" + e.Message + ")", event_StartTimerError);
                return 0;
            }
        }
        #endregion Init Timer

        #region init Honeypot
        /// <summary>
        /// Same lookup pattern as the interval. A missing value, a non-integer value or a value of
        /// zero or less gives port 33389.
        /// </summary>
        int InitHoneyPot_GetFromRegistry()
        {
            try
            {
                RegistryKey regSet = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\RDPs", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
                int portx = (int)regSet.GetValue("port");
                regSet.Close();
                if (portx > 0)
                {
                    AddToLog_Info("Honeypot port \"" + portx.ToString() + "\" found in registry", event_Config_Honeypot_Found);
                    return portx;
                }
                else
                {
                    AddToLog_Info("Honeypot port not found in registry. Using default 33389", event_Config_Honeypot_NotFoundUsingDefault);
                    return 33389;
                }                
            }
            catch (Exception ex)
            {
                AddToLog_Info("Honeypot port not found in registry. Using default 33389", event_Config_Honeypot_ExceptionUsingDefault);
                return 33389;
            }
        }
        /// <summary>
        /// Binds on every local IPv4 interface. The listener is only polled through Pending in
        /// timerCheckRDPHoneypotRun and is never blocked on.
        /// </summary>
        int InitHoneyPot()
        {
            int port = InitHoneyPot_GetFromRegistry();

            try
            {
                mTcpListener = new TcpListener(IPAddress.Any, port);
                mTcpListener.Start();
                AddToLog_Info("Starting honeypot on port " + port.ToString(), event_StartHoney);
                return 1;
            }
            catch (Exception e)
            {
                AddToLog_Error("Error starting honeypot on port " + port.ToString() + " (" + e.Message + ")", event_StartHoneyPotError);
                return 0;
            }
        }
        #endregion init Honeypot

        #region timers
        private void timerCheckIP(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                timerCheckIPRun();
            }
            finally
            {
                // The timer has AutoReset off, so the next interval starts here even when the run
                // threw.
                if (mTimerCheckIP is object) mTimerCheckIP.Start();
            }
        }
        private void timerCheckRDPHoneypot(object sender, System.Timers.ElapsedEventArgs e)
        {
            timerCheckRDPHoneypotRun();
        }
        #endregion timers

        #region Verify token
        /// <summary>
        /// A missing value reaches VerifyTokenValid as null, and its LINQ call throws. The catch
        /// then returns an empty string, and logs a warning only when pShowWarning is set.
        /// </summary>
        string VerifyToken_ReadFromRegistry(bool pShowWarning)
        {
            try
            {
                RegistryKey regSet = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\RDPs", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
                string token = (string)regSet.GetValue("token");
                regSet.Close();
                token = VerifyTokenValid(token);

                if (token.Length > 0)
                {
                    AddToLog_Info("Token found in registry", event_Config_Token_Found);
                    return token;
                }
                else
                {
                    AddToLog_Warning("Token not found in registry", event_Config_Token_NotFoundRequestingNew);
                    return "";
                }
            }
            catch (Exception ex)
            {
                if (pShowWarning) AddToLog_Warning("Exception in VerifyToken_ReadFromRegistry " + ex.Message, event_Config_Token_ExceptionUsingDefault);
                return "";
            }
        }
        /// <summary>
        /// Only letters and digits pass, in the Unicode sense of char.IsLetterOrDigit. An empty
        /// string passes unchanged and still counts as "no token" to callers. Because '!' is
        /// rejected, an error string from QueryURL can never become a token.
        /// </summary>
        string VerifyTokenValid(string pToken)
        {
            if (!pToken.All(char.IsLetterOrDigit)) return "";
            if (pToken.Contains(" ")) return "";
            if (pToken.Contains("!")) return "";
            return pToken;
        }
        /// <summary>
        /// Called while mToken is still empty, so QueryURL posts an empty token field plus the host
        /// name.
        /// </summary>
        string VerifyToken_GetTokenFromWeb()
        {
            string newtoken = QueryURL(GetServer_FromRegistry() + "registerclient.php");
            string tokenResult = VerifyTokenValid(newtoken);
            AddToLog_Info("Token received from web", event_Config_Token_GotNewFromWeb);
            return tokenResult;
        }
        void VerifyToken_WriteTokenToRegistry(string pToken)
        {
            try
            {
                // Opens Software for writing and creates RDPs if needed before setting the value.
                Registry.LocalMachine.OpenSubKey("Software", true).CreateSubKey("RDPs").SetValue("token", pToken);
            }
            catch (Exception ex)
            {
                AddToLog_Warning("Exception in VerifyToken_WriteTokenToRegistry " + ex.Message, event_WriteToken);
            }
        }
        /// <summary>
        /// Looks for the token first in memory, then silently in the registry, and last by
        /// registering with the server. A token fetched from the web is written and then read back
        /// through the normal registry path. mToken therefore only takes what that path returns,
        /// and false means every source failed.
        /// </summary>
        private bool VerifyToken()
        {
            if (mToken.Length > 0) return true;

            mToken = VerifyToken_ReadFromRegistry(false);
            if (mToken.Length > 0) return true;

            AddToLog_Warning("No Token found in registry. Registering client.", 9999);
            string newtoken = VerifyToken_GetTokenFromWeb();
            if (newtoken.Length > 0)
            {
                VerifyToken_WriteTokenToRegistry(newtoken);
                mToken = VerifyToken_ReadFromRegistry(true);
                if (mToken.Length > 0) return true;
            }

            return false;
        }
        /// <summary>
        /// Appends the DNS domain unless the host name already ends with it. For example, host srv1
        /// with domain corp.local gives srv1.corp.local. With no domain, the suffix is empty,
        /// EndsWith is true and the host name is returned as is.
        /// </summary>
        public static string GetFQDN()
        {
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string hostName = Dns.GetHostName();
            if (domainName.Length > 0) domainName = "." + domainName;
            if (!hostName.EndsWith(domainName)) 
                hostName += domainName;

            return hostName;
        }
        #endregion Verify token

        #region Query URL, Local IP
        /// <summary>
        /// Every endpoint name is appended to this value, so a server value set in the registry
        /// must end with a slash.
        /// </summary>
        string GetServer_FromRegistry() // Base address of the web service
        {
            try
            {
                RegistryKey regSet = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\RDPs", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
                string server = (string)regSet.GetValue("server", mDefaultServer);
                regSet.Close();
                return server;
            }
            catch (Exception)
            {
                return mDefaultServer;
            }
        }
        /// <summary>
        /// Every request is a form POST that carries the token and FQDN, with pPost appended after
        /// an ampersand. Failures never throw to the caller. They come back as a string starting
        /// with '!', either the exception message or "!Empty return" for a body of one character or
        /// less. Callers test for that prefix.
        /// </summary>
        private string QueryURL(string pURL, string pPost = "")
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            try
            {
                System.Net.HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(pURL);
                request.Timeout = 5000;
                request.UserAgent = mNameHttpAgent;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    string lpost = "token=" + mToken + "&host=" + GetFQDN();
                    if (pPost.Length>0) lpost += ("&" + pPost);
                    streamWriter.Write(lpost);
                }

                Stream s = request.GetResponse().GetResponseStream();// We read
                using (StreamReader sr = new StreamReader(s))
                {                    
                    string result = sr.ReadToEnd();
                    if (result.Length>1)
                        return result;
                    else
                        return "!Empty return";
                }
            }
            catch (Exception e)
            {
                return "!"+e.Message;
            }
        }
        string Base64Encode(string plainText)
        {
            // UTF-8 bytes to Base64; for example, "ab" becomes "YWI=".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }
        private string UploadAccessTries(string pAccessTries)
        {
            return QueryURL(GetServer_FromRegistry() + "reportaccesstries.php", "data=" + Base64Encode(pAccessTries));
        }
        #endregion Query URL, Local IP
       
        #region get IP
        string GetIP_GetItem(string pInput, string pItem)
        {
            string pXML = ".." + pInput + "..";
            int pos1 = pXML.IndexOf("<" + pItem);
            if (pos1 <= 0) return "";
            int pos2 = pXML.IndexOf(">",pos1);
            if (pos2 <= 0) return "";
            string result = pXML.Substring(pos1 + 1 + pItem.Length, pos2 - pos1 - 1 - pItem.Length);
            return result;
        }
        string GetLocalIPAddress()
        {
            string result = "";
            foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    result += (", " + ip.ToString());
                }
            }
            return result.Trim(',', ' ');
        }
        /// <summary>
        /// Both the IP and VER items must be present. Otherwise a '!' error string is returned that
        /// includes the raw reply, and VersionOnServer keeps its old value.
        /// </summary>
        private string GetIP()
        {
            string result = QueryURL(GetServer_FromRegistry() + "getip.php","lastip="+ mIP + "&lanip=" + GetLocalIPAddress());

            // Get IP address
            string ip = GetIP_GetItem(result, "IP=");

            // Get Version
            string ver = GetIP_GetItem(result, "VER=");

            // The result is never empty: it is either a non-empty IP or an error string, so the
            // Substring check in timerCheckIPRun always has a first character.
            if (ip.Length <= 0 | ver.Length <= 0) return "!Error getting IP: (" + result + ")" + ip + ":" + ver;
            else
            {
                VersionOnServer = ver;
                return ip;
            }
        }
        #endregion get IP

        #region Timed IP Check
        /// <summary>
        /// Without a token nothing else runs, so no IP lookup, upload or update happens.
        /// </summary>
        private void timerCheckIPRun()
        {
            // make sure we have a token
            if (!VerifyToken()) return;

            // Get IP
            string newIP = GetIP();
            // Logging happens only on a change, so a repeated failure or an unchanged IP is not
            // logged again on every interval.
            if (newIP != mLastReadIP)
            {
                mLastReadIP = newIP;
                if (newIP.Substring(0, 1) == "!") // Error message
                {
                    AddToLog_Warning("Problem reading IP (" + newIP + ")", event_IPReadError);
                    mIP = "0.0.0.0";
                }
                else
                {
                    AddToLog_Info("IP set to " + newIP, event_IPSet);
                    mIP = newIP;
                }
            }

            // Upload access tries
            string LocalAccessTries = "";
            // The batch is taken and the shared string cleared inside the lock, while the slow
            // upload runs outside it. Honeypot hits that arrive meanwhile go into the fresh
            // string.
            lock (mReportAccessTryLock)
            {
                LocalAccessTries = mReportAccessTry;
                mReportAccessTry = "";
            }
            if (LocalAccessTries.Length > 0)
            {
                string result = UploadAccessTries(LocalAccessTries);
                if (result != "OK")
                {
                    AddToLog_Warning("Problem sending access tries (" + result + ")", event_HoneypotSendError);
                    lock (mReportAccessTryLock)
                    {
                        // After a failure, the batch goes after any entries added during the
                        // upload. Each entry is delimited by semicolons, so this order does not
                        // break the format.
                        mReportAccessTry += LocalAccessTries; // Add back, so it can be sent with next batch
                    }
                }
                else
                {
                    AddToLog_Info("Sending access tries succeeded", event_HoneypotSendOK);
                }
            }

            // Auto update
            if (string.Compare(VersionOnServer, Version)>0)
            {
                AddToLog_Info("New Version on Server (" + Version + " -> " + VersionOnServer + "). Installing Update", event_AutoUpdate_Found);
                try
                {
                    // Download into the service's own folder, not the shared temp folder
                    File.Delete(mSetupFile);
                    using (WebClient webClient = new WebClient())
                    {
                        webClient.DownloadFile(GetServer_FromRegistry() + "RDPsServiceSetup.exe", mSetupFile);
                    }                    

                    // Update
                    var proc1 = Process.Start(mSetupFile, "/VERYSILENT /NORESTART");                    
                    // Process.Start returns null when no new process was started.
                    if (proc1 == null)
                    {
                        AddToLog_Info("Update failed", event_AutoUpdate_ExecFailed);
                    }
                    else
                    {
                        AddToLog_Info("Setup startet - stopping service", event_AutoUpdate_StartSetupAndStopService);
                        // Stops this service, which triggers OnStop. The setup is started with
                        // /VERYSILENT /NORESTART and runs as a separate process.
                        Stop();
                    }
                }
                catch (Exception ex)
                {
                    AddToLog_Error("Exception in Update " + ex.Message, event_AutoUpdate_GeneralError);
                }
            }
        }
        #endregion Timed IP Check

        #region Timed RDP Honeypot Check
        /// <summary>
        /// Accepts every connection already queued at this tick, not just one. Each caller gets a
        /// fixed text message and the socket is closed at once.
        /// </summary>
        private void timerCheckRDPHoneypotRun()
        {
            while (mTcpListener.Pending())
            {
                string tmpIP = "";

                try
                {
                    using (TcpClient client = mTcpListener.AcceptTcpClient())
                    {
                        client.SendTimeout = 500;
                        client.ReceiveTimeout = 500;
                        client.Client.Send(Encoding.ASCII.GetBytes("RDPs - Your connection has been blocked"));
                        // The address is read after Send. If Send throws, tmpIP stays empty and
                        // the attempt is logged as an error but not reported.
                        tmpIP = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                        client.Client.Close();
                    }
                    AddToLog_Warning("Access trial from IP " + tmpIP + " has been blocked", event_HoneypotBlocked);
                }
                catch (Exception e)
                {
                    AddToLog_Error("Exception in timerCheckRDPHoneypotRun " + e.Message, event_HoneypotTCPError);
                }

                if (tmpIP.Length > 0)
                {
                    lock(mReportAccessTryLock)
                    {
                        // Each entry has the form ";yyyyMMddHHmmss_address;" using local time.
                        // Entries are simply concatenated until the next upload.
                        mReportAccessTry += ";" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + tmpIP + ";";
                    }
                }
            }
        }
        #endregion Timed RDP Honeypot Check

        #region AddToLog
        private void AddToLog_Info(string pInfo, int pID)
        {
            AddToLog_Sub(pInfo, pID, EventLogEntryType.Information);
        }
        private void AddToLog_Warning(string pInfo, int pID)
        {
            AddToLog_Sub(pInfo, pID, EventLogEntryType.Warning);
        }
        private void AddToLog_Error(string pInfo, int pID)
        {
            AddToLog_Sub(pInfo, pID, EventLogEntryType.Error);
        }
        /// <summary>
        /// All entries go to the "RDPs Helper" source in the Application log. The source is created
        /// on first use if it is not yet registered.
        /// </summary>
        private void AddToLog_Sub(string pInfo, int pID, EventLogEntryType pType)
        {
            string nameInEventLog = "RDPs Helper";
            string logName = "Application";
            if (!EventLog.SourceExists(nameInEventLog)) EventLog.CreateEventSource(nameInEventLog, logName);
            EventLog.WriteEntry(nameInEventLog, pInfo, pType, pID);
        }
        #endregion AddToLog

        /// <summary>
        /// Designer pattern: the container is disposed only on explicit disposal, then the
        /// ServiceBase cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The service name set here is the name ServiceBase.Run registers with the service
        /// controller.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            // 
            // RDPsHelperService
            // 
            this.ServiceName = "RDPsHelperService";
        }
    }
}
