using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace JalneTia.Tests
{
    internal static class TestConfiguration
    {
        /// <summary>
        /// Mono's System.Web, loaded by the first SOAP client, swaps ConfigurationManager's
        /// configuration system for a web one that finds no .config when the entry assembly is null,
        /// as in the test host's AppDomain: AppSettings would read empty from then on. Letting the
        /// swap happen now and putting the client configuration system back keeps
        /// JalneTia.Tests.dll.config in force.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepAppConfig()
        {
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object clientSystem = configSystem == null ? null : configSystem.GetValue(null);
            new AnyClient().Dispose();
            if (clientSystem != null)
                configSystem.SetValue(null, clientSystem);
        }

        [System.Web.Services.WebServiceBinding]
        private sealed class AnyClient : System.Web.Services.Protocols.SoapHttpClientProtocol
        {
        }
    }

    /// <summary>
    /// Runs the stand-in of the backup web service (bin/BackupWebService.exe) under mono as a
    /// process of its own, on the port of FileTransferWSUrl in the tests' App.config, with a fresh
    /// data folder holding its one test account. Dispose kills it and removes the folder.
    /// Given a latestVersion, it runs from a copy in the data folder whose .config reports that
    /// version (dnversion.xml) instead of the one in BackupWebService.exe.config.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly Process process;

        public string DataFolder { get; private set; }
        public string UserName { get { return "testuser"; } }
        public string Password { get { return "testpass"; } }
        public string OutboxFolder { get { return Path.Combine(this.DataFolder, "outbox"); } }

        public StandInServer() : this(null)
        {
        }

        internal StandInServer(string latestVersion)
        {
            Uri url = new Uri(ConfigurationManager.AppSettings["FileTransferWSUrl"]);
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "BackupWebService.exe"));
            this.DataFolder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.DataFolder);

            ProcessStartInfo start = new ProcessStartInfo();
            if (latestVersion != null)
            {
                string copy = Path.Combine(this.DataFolder, "BackupWebService.exe");
                File.Copy(exe, copy);
                XmlDocument config = new XmlDocument();
                config.Load(exe + ".config");
                ((XmlElement)config.SelectSingleNode("//add[@key='LatestVersion']")).SetAttribute("value", latestVersion);
                config.Save(copy + ".config");
                start.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(exe);
                exe = copy;
            }
            start.FileName = "mono";
            start.Arguments = "\"" + exe + "\" " + url.Port + " \"" + this.DataFolder + "\"";
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            this.process = Process.Start(start);
            this.process.OutputDataReceived += delegate { };
            this.process.ErrorDataReceived += delegate { };
            this.process.BeginOutputReadLine();
            this.process.BeginErrorReadLine();

            string version = "http://127.0.0.1:" + url.Port + "/dnversion.xml";
            for (DateTime until = DateTime.Now.AddSeconds(30); ; Thread.Sleep(100))
            {
                if (this.process.HasExited)
                    throw new InvalidOperationException("The stand-in exited with " + this.process.ExitCode + " (port " + url.Port + " in use?)");
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadString(version);
                    return;
                }
                catch (WebException)
                {
                    if (DateTime.Now > until)
                    {
                        this.Dispose();
                        throw;
                    }
                }
            }
        }

        public void Dispose()
        {
            try
            {
                if (!this.process.HasExited)
                {
                    this.process.Kill();
                    this.process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            this.process.Dispose();
            try
            {
                Directory.Delete(this.DataFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
