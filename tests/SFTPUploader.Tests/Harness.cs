using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SFTPUploader.Properties;
using Xunit;

// The tests share Settings.Default, the archive listener and the FTPS port.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SFTPUploader.Tests
{
    /// <summary>
    /// Drives frmMain as Program starts it, over folders and images that each test makes.
    /// </summary>
    static class Harness
    {
        static Harness()
        {
            // Mono leaves the trailing separator off the test domain's ApplicationBase, which the
            // program's own domain has and to which the program appends file names.
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetMethod("getSetup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(AppDomain.CurrentDomain, null);
            if (!setup.ApplicationBase.EndsWith("/"))
                setup.ApplicationBase += "/";
            // What the tests save goes to a user settings folder of their own.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewDir());
        }

        public static string AppPath
        {
            get { return frmMain.GetApplicationPath(); }
        }

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sftpuploader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Points the settings at new folders and a free archive port, in memory, with no dose rows.
        /// </summary>
        public static void Settle(bool modifier)
        {
            Settings settings = Settings.Default;
            settings.WorkAsModifier = modifier;
            settings.LocalDir = NewDir();
            settings.CopyImageTo = NewDir();
            settings.ArchivePort = FreePort().ToString();
            settings.SFTPServer = "localhost";
            settings.SFTPUser = "dicom";
            settings.StartProgram = "";
            settings.SendImagesToNodes = "";
            settings.SplitFiles = false;
            settings.SendWithMultiThread = false;
            settings.WriteDICOMLog = false;
            File.Delete(AppPath + "griddata.txt");
        }

        /// <summary>
        /// Makes and shows the main form; its timers tick only when a test says so.
        /// </summary>
        public static frmMain Start()
        {
            frmMain form = new frmMain();
            form.Show();
            Field<System.Windows.Forms.Timer>(form, "tmrUpload").Enabled = false;
            Field<System.Windows.Forms.Timer>(form, "tmrSend").Enabled = false;
            Application.DoEvents();
            return form;
        }

        public static void Tick(frmMain form, string timer)
        {
            Call(form, timer + "_Tick", null, EventArgs.Empty);
            Field<System.Windows.Forms.Timer>(form, timer).Enabled = false;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds; false after the time is up.
        /// </summary>
        public static bool Until(Func<bool> condition, int seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Makes a DICOM image with dump2dcm from a few tags.
        /// </summary>
        public static string Image(string dir, string name, string id = "PID42", string patient = "DOE^JOHN")
        {
            string dump = Path.Combine(NewDir(), "dump.txt");
            File.WriteAllLines(dump, new[]
            {
                "(0008,0016) UI =SecondaryCaptureImageStorage",
                "(0008,0018) UI [1.2.826.0.1.3680043.2." + Math.Abs(Guid.NewGuid().GetHashCode()) + "]",
                "(0010,0010) PN [" + patient + "]",
                "(0010,0020) LO [" + id + "]",
                "(0029,0010) LO [CREATOR]",
                "(0029,1015) LO [STUDY7]"
            });
            string path = Path.Combine(dir, name + ".dcm");
            Run("dump2dcm", "-g \"" + dump + "\" \"" + path + "\"");
            return path;
        }

        /// <summary>
        /// Runs a program to its end, checks that it succeeded and returns what it printed.
        /// </summary>
        public static string Run(string file, string arguments)
        {
            Process process = Start(file, arguments, true);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        public static Process Start(string file, string arguments, bool redirect = false)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = redirect });
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static bool Listening(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
