/*
 * Runs a Windows Forms service that starts a storescp receiver writing DICOM files into the local
 * directory. In normal mode it uploads those files over explicit FTPS; in modifier mode it lets
 * the user write dose values into each image with dcmodify and then moves the image into a copy
 * directory. Two designer timers drive the work on the UI thread. The upload tick keeps storescp
 * and an optional program running, deletes files queued after the previous upload and sends every
 * .dcm in the local folder. The send tick copies each file in the copy directory once per
 * configured node under a "$<tag>" prefix and starts one BackgroundWorker per node to push those
 * copies with storescu. The static counters, the sent-items list and the progress bars are shared
 * by all paths; worker threads reach them through ReportProgress or BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Threading;
using SFTPUploader.Properties;
using AlexPilotti.FTPS.Client;
using System.Xml;
using System.Globalization;
using System.ComponentModel;

namespace SFTPUploader
{
    // Used to pass multiple parameters to the sender working thread;
    class ThreadStartParams
    {
        /// <summary>
        /// Path of the image that the sender thread passes to storescu as its last argument.
        /// </summary>
        public string fileName;
        /// <summary>
        /// Node fields split from one settings entry: [0] and [1] go to storescu as its two
        /// positional arguments, and [2] goes after -aec as the called title.
        /// </summary>
        public string[] nodeParams;
    }

    /// <summary>
    /// Progress payload passed from the senders and the upload loop to AddToListSentToNodes, which
    /// shows it as "FileNameProcessed -&gt; NodeProcessed" and colours it green or red by Success.
    /// </summary>
    class UserData
    {
        public bool Success;
        /// <summary>
        /// Usually a file name or path; a failed connection puts the text "No FTP Connection!" here
        /// instead.
        /// </summary>
        public string FileNameProcessed;
        /// <summary>
        /// The node's called title, "FTP" for uploads, or a status suffix such as " : enqueued...".
        /// </summary>
        public string NodeProcessed;
    }

    public partial class frmMain : Form
    {
        /// <summary>
        /// Static daily counters. globalCount counts the files the upload loop reached and
        /// sentToNodesCount counts successful node sends; UploadSecure zeroes both when the day
        /// changes (see lastReset).
        /// </summary>
        static int globalCount, sentToNodesCount;
        /// <summary>
        /// One BackgroundWorker per configured node, indexed like the '$'-split node list.
        /// CreateSenderThreads grows the array and reuses idle workers across ticks.
        /// </summary>
        BackgroundWorker[] workerThreads = null;
        /// <summary>
        /// Threads started for one file, or for its parts, in multi-thread upload mode;
        /// UploadSecure spins until each has ended before it moves on.
        /// </summary>
        List<Thread> activeThreads;
        /// <summary>
        /// Set when an upload pass begins and cleared when the pass ends through a failed
        /// connection, a failed PutFile or the finally block.
        /// </summary>
        bool isUploading;
        public frmMain()
        {
            // The designer must build the controls first, because every line below uses them.
            InitializeComponent();
            // UI-thread exceptions that no handler catches are written to Error.log through this
            // handler, in place of the default exception dialog.
            Application.ThreadException += Application_ThreadException;
            // The placeholders are filled once, here. For example, port 104, LocalDir C:\in and
            // title ARCH turn the template into: 104 -od "C:\in" -fe .dcm -aet ARCH. Later changes
            // in the settings do not reach storescp until the form is built again.
            STORESCPCommandLineArguments = STORESCPCommandLineArguments.Replace("<PORT>", Settings.Default.ArchivePort);
            STORESCPCommandLineArguments = STORESCPCommandLineArguments.Replace("<PATH>", Settings.Default.LocalDir);
            STORESCPCommandLineArguments = STORESCPCommandLineArguments.Replace("<AET>", Settings.Default.ArchiveAET);
            FormClosing += frmMain_FormClosing;
            Load += frmMain_Load;
            Resize += frmMain_Resize;
            // The title shows the version, LocalDir and port, and adds the copy target only when
            // CopyImageTo is not blank.
            Text += " v" + Application.ProductVersion + ": " + Settings.Default.LocalDir + "; Port " + Settings.Default.ArchivePort + (Settings.Default.CopyImageTo.Trim() != "" ? "; Copy: " + Settings.Default.CopyImageTo : "");
            notifyIcon1.DoubleClick += notifyIcon1_DoubleClick;
            notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
            notifyIcon1.BalloonTipText = this.Text;
            notifyIcon1.BalloonTipTitle = txtStatus.Text;
            notifyIcon1.Icon = this.Icon;
            notifyIcon1.Text = "Initializing...";
            // dicomSend is the single worker started by SpawnSenderProcess. Its DoWork runs
            // SendFilesToDICOMNodes off the UI thread and reports per-file progress back to the UI
            // thread.
            dicomSend.WorkerReportsProgress = true;
            dicomSend.ProgressChanged += dicomSend_ProgressChanged;
            dicomSend.DoWork += dicomSend_DoWork;
            dicomSend.RunWorkerCompleted += dicomSend_RunWorkerCompleted;
            // Modifier mode opens the modification tab, focuses the kVP box and replaces the
            // title. It also lists the .dcm files left in LocalDir from an earlier run, so those
            // files can still be applied or dropped.
            if (SFTPUploader.Properties.Settings.Default.WorkAsModifier)
            {
                tabControl1.SelectedTab = tabPage2;
                txtKVP.Select();
                Text = "CALRATRO Dose 2. Version: " + Application.ProductVersion;
                FillListAfterShutDown();
            }
            // These lines repeat the designer's filter and add the path read from the settings, so
            // the watcher follows LocalDir only as it stood when the form was built.
            fw.Filter = "*.dcm";
            fw.IncludeSubdirectories = false;
            fw.Path = SFTPUploader.Properties.Settings.Default.LocalDir;
            // The event buffer is 262144 bytes (256 × 1024), so a burst of incoming files is less
            // likely to overflow the watcher.
            fw.InternalBufferSize = 262144;
            fw.EnableRaisingEvents = true;
            // Only file-name changes are watched. That covers newly created files, and Created is
            // the only event this form handles.
            fw.NotifyFilter = System.IO.NotifyFilters.FileName;
            fw.Created += fw_Created;
        }
        
        void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Only the exception message is logged; the stack trace is not kept.
            ErrorLog(e.Exception.Message);
        }

        // Server certificate validation
        RemoteCertificateValidationCallback callback = new RemoteCertificateValidationCallback(OnCertificateValidation);
        /// <summary>
        /// The &lt;PORT&gt;, &lt;PATH&gt; and &lt;AET&gt; placeholders are replaced in the
        /// constructor from ArchivePort, LocalDir and ArchiveAET.
        /// </summary>
        string STORESCPCommandLineArguments = "<PORT> -od \"<PATH>\" -fe .dcm -aet <AET>";
        BackgroundWorker dicomSend = new BackgroundWorker();
        /// <summary>
        /// Files that were fully uploaded in single-thread mode. CleanUploadedFiles deletes them at
        /// the start of the next upload tick and then empties the list.
        /// </summary>
        List<string> filesToDelete = new List<string>();
        /// <summary>
        /// DICOMSend.exe processes started by RunSenderApps. They are looked up by their argument
        /// string, so each node has at most one process started from here.
        /// </summary>
        List<Process> senderProcesses = new List<Process>();
        /// <summary>
        /// Call counter for CleanCopyDirectory, which deletes *.done files only when the counter is
        /// a multiple of ten.
        /// </summary>
        int cleanCounter = 1;

        /// <summary>
        /// Runs on the UI thread for dicomSend. A null UserState only moves the bar; otherwise the
        /// UserData updates the label, the count and the list.
        /// </summary>
        void dicomSend_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.prgForward.Value = e.ProgressPercentage;
            if (e.UserState != null)
            {
                UserData data = e.UserState as UserData;
                lblFileName.Text = data.FileNameProcessed + " -> " + data.NodeProcessed;
                lblFileName.ForeColor = data.Success ? Color.Green : Color.Red;
                // Only successful sends are counted; failures are still listed, in red.
                if (data.Success)
                    sentToNodesCount++;

                AddToListSentToNodes(data);
                
                txtSentToNodes.Text = sentToNodesCount.ToString();
            }
        }

        void frmMain_Load(object sender, EventArgs e)
        {
            // Mono raises Load again each time the window is made anew (ShowInTaskbar changes
            // on the way to and from the tray); the saved rows are read once.
            Load -= frmMain_Load;
            // Read extra data that is saved from previous sessions of the software.
            GetGridData(dataGridDosis);
        }

        /// <summary>
        /// Returns 0 on success and 1 on any failure; both buttons remove the image from the list
        /// only on 0. With Cancelled true, no tags are written and no message is shown, but the
        /// file is still moved into CopyImageTo when that setting is filled.
        /// </summary>
        int ModifyDicomFile(string pathToFile, bool Cancelled)
        {
            int ret = 0;
            FileInfo fi = new FileInfo(pathToFile);
            decimal kvp = 0, mas = 0, dap = 0;
            bool valid = true;
            // Needs a selected grid row; the kVP, mAs and DAP cells of that row supply the values
            // that are written.
            DataGridViewRow selectedRow = dataGridDosis.SelectedRows[0];

            // A null cell throws on ToString. Each empty cell therefore leaves its text box empty,
            // and the conversion below then fails.
            try 
            {
                txtKVP.Text = selectedRow.Cells["colKVP"].Value.ToString();
            }
            catch
            {
                txtKVP.Text = "";
            }

            try
            {
                txtMAS.Text = selectedRow.Cells["colMAS"].Value.ToString();
            }
            catch
            {
                txtMAS.Text = "";
            }

            try
            {
                txtDAP.Text = selectedRow.Cells["colDAP"].Value.ToString();
            }
            catch
            {
                txtDAP.Text = "";
            }

            try
            {
                // Conversion uses the current culture. All three values must parse and be above
                // zero; for example, 70, 2.5 and 0 make the set invalid.
                kvp = Convert.ToDecimal(txtKVP.Text);
                mas = Convert.ToDecimal(txtMAS.Text);
                dap = Convert.ToDecimal(txtDAP.Text);
                valid = kvp > 0 && mas > 0 && dap > 0;
            }
            catch
            {
                valid = false;
            }

            NumberFormatInfo numFormat = new NumberFormatInfo();

            // Values are written with '.' as the decimal separator and two decimals whatever the
            // culture, so 2.5 becomes "2.50".
            numFormat.NumberDecimalSeparator = ".";
            if (valid && !Cancelled)
            {
                // Waits until the file opens with write access, that is, until no other process
                // still holds it.
                while (IsFileInUse(pathToFile))
                {
                }

                // kVp, mAs and DAP are written by three separate dcmodify runs in that order. Each
                // run must exit with code 0 within 2 s before the next one starts, so a failure
                // leaves the later tags unwritten.
                String arguments = string.Format(" -nb -i \"(0018,0060)={0}\" \"{1}\"", kvp.ToString("0.00", numFormat), pathToFile);
                bool run = StartProcessWithSTDOut(GetApplicationPath() + "dcmodify.exe", arguments, 2000);
                if (run)
                {
                    arguments = string.Format(" -nb -i \"(0018,1152)={0}\" \"{1}\"", mas.ToString("0.00", numFormat), pathToFile);
                    run = StartProcessWithSTDOut(GetApplicationPath() + "dcmodify.exe", arguments, 2000);
                    if (run)
                    {
                        arguments = string.Format(" -nb -i \"(0018,115E)={0}\" \"{1}\"", dap.ToString("0.00", numFormat), pathToFile);
                        run = StartProcessWithSTDOut(GetApplicationPath() + "dcmodify.exe", arguments, 2000);
                    }
                }

                if (run)
                {
                    txtStatusModify.Text = "Successfully forwarded to archive.";
                }
                else
                {
                    txtStatusModify.Text = "Modifying error!";
                    // A failed write keeps the image listed and skips the move below.
                    ret = 1;
                }

                // Lets the window paint the new status text before the file is moved.
                Application.DoEvents();
            }

            if (!valid && !Cancelled)
            {
                // Invalid values stop the apply: the image stays in the list and the file is not
                // moved.
                MessageBox.Show("One of the entered values is empty or zero.");
                ret = 1;
            }
            
            // If value copy directory is set and the modifying was successful, move the modified file into 
            // the copy directory
            if(Settings.Default.CopyImageTo.Trim() != "" && ret == 0)
            {
                // Example: C:\in\a.dcm with CopyImageTo D:\out is moved to D:\out\a.dcm, replacing
                // any file of that name. A failed delete or move returns 1, so the image stays
                // listed.
                if (!Directory.Exists(Settings.Default.CopyImageTo))
                {
                    Directory.CreateDirectory(Settings.Default.CopyImageTo);
                }

                try
                {
                    if(File.Exists(Settings.Default.CopyImageTo + "\\" + fi.Name)) File.Delete(Settings.Default.CopyImageTo + "\\" + fi.Name);
                    File.Move(pathToFile, Settings.Default.CopyImageTo + "\\" + fi.Name);
                }
                catch
                {
                    ret = 1;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds the file path as an item with a patient summary from GetPatientData, which runs
        /// dcm2xml for up to 2 s per file. It then selects and focuses the item, because Apply and
        /// Do not apply act on FocusedItem.
        /// </summary>
        void AddItemToList(string filename)
        {
            ListViewItem lv = new ListViewItem(filename);
            listViewImages.Items.Add(lv);
            lv.SubItems.Add(new ListViewItem.ListViewSubItem(lv, GetPatientData(filename)));
            listViewImages.Focus();
            listViewImages.Select();
            listViewImages.FocusedItem = lv;
            lv.Selected = true;
        }

        /// <summary>
        /// destdir is joined by plain concatenation, so it must end with a separator: "D:\out\"
        /// plus "a.dcm" gives D:\out\a.dcm. A failed move is logged and the loop goes on to the
        /// next file.
        /// </summary>
        void MoveFiles(string sourcedir, string destdir, string pattern)
        {
            string[] files = Directory.GetFiles(sourcedir, pattern);
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                try
                {
                    File.Move(file, destdir + fi.Name);
                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
            }
        }

        /// <summary>
        /// A missing or unreadable LocalDir leaves the list empty without any message.
        /// </summary>
        void FillListAfterShutDown()
        {
            try
            {
                string[] files = Directory.GetFiles(Settings.Default.LocalDir, "*.dcm");

                foreach (string file in files)
                {
                    AddItemToList(file);
                }
            }
            catch { }
        }

        /// <summary>
        /// Converts the image into a temporary XML file, named by a new GUID, in the application
        /// folder. It reads the patient name, the patient ID and element (0029,1015), deletes the
        /// XML file and returns "(ID) NAME - VALUE". A missing element leaves its part empty, for
        /// example "() NAME - ".
        /// </summary>
        string GetPatientData(string imagePath)
        {
            string name = "", id = "", studyid = "";
            // The same variable later holds the returned text, not the path.
            string xmlpath = Path.Combine(GetApplicationPath(), Guid.NewGuid().ToString() + ".xml");
            try
            {
                // dcm2xml gets 2 s. A timeout or a non-zero exit code yields the "could not be
                // extracted" text.
                bool success = StartProcessWithSTDOut(GetApplicationPath() + "dcm2xml.exe", "\"" + imagePath + "\" \"" + xmlpath + "\"", 2000);
                if (success)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlpath);
                    
                    try
                    {
                        // SelectNodes returns an empty list when the element is absent, so [0]
                        // throws and the empty catch keeps the default empty string.
                        name = doc.SelectNodes("/file-format/data-set/element[@tag='0010,0010']")[0].InnerText;
                    }
                    catch { }

                    try
                    {
                        id = doc.SelectNodes("/file-format/data-set/element[@tag='0010,0020']")[0].InnerText;
                    }
                    catch { }

                    try
                    {
                        studyid = doc.SelectNodes("/file-format/data-set/element[@tag='0029,1015']")[0].InnerText;
                    }
                    catch { }
                    File.Delete(xmlpath);

                    xmlpath = string.Format(@"({0}) {1} - {2}", id, name, studyid);
                }
                else
                {
                    xmlpath = "Patient name could not be extracted";
                }
            }
            catch
            {
                xmlpath = "ERROR GETTING PATIENT INFO!";
            }  
            return xmlpath;
        }

        /// <summary>
        /// Processing new images forwarded by DcmSCP - either modification or copy
        /// </summary>
        void fw_Created(object sender, FileSystemEventArgs e)
        {
            // Runs on the UI thread, because the designer sets the watcher's SynchronizingObject
            // to this form.
            if (e.ChangeType == WatcherChangeTypes.Created && e.Name.EndsWith(".dcm"))
            {
                txtStatusModify.Text = "Received image...";
                // DoEvents keeps the window responsive while another process still holds the new
                // file.
                while (IsFileInUse(e.FullPath))
                {
                    Application.DoEvents();
                }

                // In modifier mode the file only joins the list. Otherwise it is copied into
                // CopyImageTo, and the original stays in LocalDir for the upload tick.
                if (SFTPUploader.Properties.Settings.Default.WorkAsModifier)
                {
                    AddItemToList(e.FullPath);
                }
                else
                {
                    // Overwrite is false, so a file of the same name already in the copy directory
                    // makes Copy throw, and the label reports the failure.
                    try
                    {
                        // If an image copy directory is set, copy the the images in it.
                        if (Settings.Default.CopyImageTo != "" && Directory.Exists(Settings.Default.CopyImageTo))
                            File.Copy(e.FullPath, Settings.Default.CopyImageTo + "\\" + e.Name, false);
                    }
                    catch
                    {
                        lblFileName.Text = "Failure copying file " + e.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after dicomSend finishes. It prunes *.done files on every tenth call and resets the
        /// progress display.
        /// </summary>
        void dicomSend_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CleanCopyDirectory();
            prgForward.Value = 0;
            lblFileName.Text = "";
        }

        void dicomSend_DoWork(object sender, DoWorkEventArgs e)
        {
            SendFilesToDICOMNodes();
        }

        void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // Reverses the minimise-to-tray step in frmMain_Resize.
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            notifyIcon1.Visible = false;
        }

        void frmMain_Resize(object sender, EventArgs e)
        {
            // Minimising hides the window from the taskbar and shows the tray icon with a 3 s
            // balloon that carries the form title.
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon1.Visible = true;
                notifyIcon1.ShowBalloonTip(3000);
                ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// Kill the storescp.exe process and save the grid data
        /// </summary>
        void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // KillProcess matches names by substring, so every process whose name contains
            // "storescp" is ended. The grid rows are then saved to griddata.txt.
            KillProcess("storescp");
            SaveGridData(dataGridDosis);
            notifyIcon1.Visible = false;
        }

        // Create and setup FTP client for use
        private FTPSClient CreateFTPSClient()
        {
            // Create FTP client
            FTPSClient theFTPSClient = new FTPSClient();
            // Stays empty when Connect throws; that path returns null before any comparison.
            string stResponse = "";

            // Connect to the server
            try
            {
                // Connects on port 21 with the configured server and user. TLS is required on the
                // control channel and requested on the data channel, the mode is passive, and
                // OnCertificateValidation judges the certificate. Any exception returns null.
                stResponse = theFTPSClient.Connect(Settings.Default.SFTPServer, 21, new NetworkCredential(Settings.Default.SFTPUser, "FTP_PASSWORD_PLACEHOLDER"), ESSLSupportMode.ControlChannelRequired | ESSLSupportMode.DataChannelRequested, this.callback, null, 128, 128, 128, 3000, true, EDataConnectionMode.Passive);
            }
            catch
            {
                return null;
            }
            // Return the client only if logged on
            if (stResponse.ToUpper().Replace(" ", "_") == "LOGGED_ON")
            {
                // The reply is compared after upper-casing it and turning spaces into underscores,
                // so "Logged on" becomes LOGGED_ON. Any other reply returns null.
                return theFTPSClient;
            }
            else
                return null;
        }

        /// <summary>
        /// Accepts the server certificate only if it has no policy errors
        /// </summary>
        static bool OnCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Static because the callback field initializer cannot refer to an instance method.
            // Any chain or name error rejects the server.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Dirty hack to check whether the image is entirely copied into the image directory
        /// </summary>
        static bool IsFileInUse(string path)
        {
            // FileMode.Open asks for read and write access. An IOException, such as a sharing
            // violation while the receiver is still writing the file, counts as in use.
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open))
                {
                    return !stream.CanWrite;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
        
        /// <summary>
        /// Thread body for multi-thread uploads. Each call opens its own FTPS connection, skips a
        /// locked file and uploads it under its local name. The local file is deleted at once when
        /// the byte count equals its length, unlike the single-thread path, which queues deletions.
        /// </summary>
        void SendFile(object filePath)
        {
            ulong nBytesUploaded = 0;
            FTPSClient theFTPSClient = CreateFTPSClient();
            if (theFTPSClient == null)
                return;
            if (IsFileInUse(filePath.ToString()))
            {
                theFTPSClient.Close();
                return;
            }
            FileInfo fi = new FileInfo(filePath.ToString());
            try
            {
                nBytesUploaded = theFTPSClient.PutFile(filePath.ToString(), fi.Name);
            }
            catch
            {
                // A failed upload keeps the file for the next tick, as in the single-threaded pass.
                nBytesUploaded = 0;
            }
            // Reads the file info again after the upload. A count of 0 or a mismatch keeps the
            // file for a later tick.
            fi = new FileInfo(filePath.ToString());
            // Did something go wrong (whilst uploading the file, or with the server)
            if (nBytesUploaded != 0 && (long)nBytesUploaded == fi.Length)
            {
                try
                {
                    File.Delete(filePath.ToString());
                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
            }
            theFTPSClient.Close();
        }

        /// <summary>
        /// Initiates a connection and upload of the images to SFTP
        /// </summary>
        /// <param name="directoryPath">Local path of the image directory</param>
        /// <param name="remoteDir">Remote path of the SFTP server</param>
        void UploadSecure(string directoryPath, string remoteDir)
        {
            // In modifier mode nothing is uploaded.
            if (SFTPUploader.Properties.Settings.Default.WorkAsModifier) return;
            isUploading = true;
            // Only top-level *.dcm files are taken. The progress bar counts these files, not their
            // parts.
            string[] files = Directory.GetFiles(directoryPath, "*.dcm");
            if (files.Length == 0)
                return;

            pbar.Minimum = 0;
            pbar.Maximum = files.Length;
            pbar.Value = 0;
            // The timer stays off for the whole pass; tmrUpload_Tick turns it back on.
            tmrUpload.Enabled = false;

            // One shared connection serves the single-thread path. Multi-thread mode opens one
            // connection per part inside SendFile.
            FTPSClient theFTPSClient = CreateFTPSClient();
            if (theFTPSClient == null)
            {
                // A failed connection is shown as one red entry per tick, and all files stay in
                // place.
                AddToListSentToNodes( new UserData(){ Success = false, NodeProcessed = "FTP", FileNameProcessed = "No FTP Connection!" });
                isUploading = false;
            } 
            else
            {
                try
                {
                    // Files are uploaded into the remote directory given by the caller; the tick
                    // passes "/".
                    theFTPSClient.SetCurrentDirectory(remoteDir);
                    // Reset the sent counters once a day
                    if (files.Length != 0 && lastReset.Day != DateTime.Today.Day)
                    {
                        // Only the day of the month is compared. For example, a last reset on the
                        // 3rd and today on the 4th zeroes both counters.
                        globalCount = 0;
                        sentToNodesCount = 0;
                        lastReset = DateTime.Today;
                    }

                    foreach (string filePath in files)
                    {
                        // If the file is currently being forwarded by DCMSCP, skip the send loop until the next iteration
                        // in which the file hopefully will not be in use
                        if (IsFileInUse(filePath))
                            continue;

                        // Without splitting, the file itself is the only item sent.
                        string[] fileArray = new string[] { filePath };

                        if (SFTPUploader.Properties.Settings.Default.SplitFiles)
                        {
                            // Writes a ".0.part" file that holds the original length as text, then
                            // writes the chunks from Tools.SplitFile as ".1.part", ".2.part" and
                            // so on, and deletes the original. The send list then becomes every
                            // *.part file now in the directory, including parts left from earlier
                            // files.
                            FileInfo fi = new FileInfo(filePath);
                            File.WriteAllText(filePath + ".0.part", fi.Length.ToString());
                            byte[][] chunks = Tools.SplitFile(filePath, SFTPUploader.Properties.Settings.Default.ChunkSize);
                            int j = 1;
                            foreach (byte[] chunk in chunks)
                            {
                                File.WriteAllBytes(filePath + "." + j + ".part", chunk);
                                j++;
                            }
                            File.Delete(filePath);
                            fileArray = Directory.GetFiles(directoryPath, "*.part", SearchOption.TopDirectoryOnly);
                            // Sorting and then reversing puts each file's ".0.part" after its
                            // chunks, for example a.dcm.2.part, a.dcm.1.part, a.dcm.0.part.
                            Array.Sort(fileArray, StringComparer.InvariantCulture);
                            Array.Reverse(fileArray);
                        }
                        ulong nBytesUploaded = 0;

                        if (SFTPUploader.Properties.Settings.Default.SendWithMultiThread)
                        {
                            // A new list is made per file. Each thread gets one path and runs
                            // SendFile.
                            activeThreads = new List<Thread>();
                            foreach (string str in fileArray)
                            {
                                ParameterizedThreadStart ps = new ParameterizedThreadStart(SendFile);
                                Thread t = new Thread(ps);
                                activeThreads.Add(t);
                                t.Start(str);
                            }
                            // Spins until every thread started for this file has ended, removing
                            // finished threads from the front of the list.
                            while (activeThreads.Count != 0)
                                if (!activeThreads[0].IsAlive) activeThreads.Remove(activeThreads[0]);
                            Application.DoEvents();
                        }
                        else
                        {
                            foreach (string str in fileArray)
                            {
                                nBytesUploaded = 0;
                                
                                FileInfo fi = new FileInfo(str);
                                
                                try
                                {
                                    txtStatus.Text = "Sending file: " + fi.Name;
                                    // The remote name is the local file name without its folder.
                                    nBytesUploaded = theFTPSClient.PutFile(str, fi.Name);
                                    Application.DoEvents();
                                }
                                catch
                                {
                                    // Any exception ends the whole pass; files not yet sent stay
                                    // in LocalDir for the next tick.
                                    nBytesUploaded = 0;
                                    theFTPSClient.Close();
                                    isUploading = false;
                                    return;
                                }
                                // Did something go wrong (whilst uploading the file, or with the server).
                                fi = new FileInfo(str);
                                if (nBytesUploaded != 0 && (long)nBytesUploaded == fi.Length)
                                {
                                    // Sent files are not deleted immediately. They are queued and
                                    // removed at the start of the next upload tick by
                                    // CleanUploadedFiles.
                                    filesToDelete.Add(str);
                                    AddToListSentToNodes(new UserData() { Success = true, NodeProcessed = "FTP", FileNameProcessed = str });
                                }
                                else
                                {
                                    AddToListSentToNodes(new UserData() { Success = false, NodeProcessed = "FTP", FileNameProcessed = str });
                                }
                            }

                        }

                        // The tray text uses the count before this file. The third of four files
                        // therefore shows 2/4 as a percentage, and only then does the bar advance.
                        if (pbar.Maximum > 0)
                            notifyIcon1.Text = string.Format("{0:p0} done", decimal.Divide(pbar.Value, pbar.Maximum));
                        pbar.Value += 1;
                        // Counts each file the loop reached, whatever the outcome of its upload.
                        globalCount++;
                        txtGlobalSent.Text = globalCount.ToString();

                    }
                    theFTPSClient.Close();
                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
                finally
                {
                    // Runs after a normal end and after logged errors alike, so the connection is
                    // closed and isUploading is cleared in both cases.
                    theFTPSClient.Close();
                    isUploading = false;
                }

                pbar.Value = 0;
            }
        }

        void tmrUpload_Tick(object sender, EventArgs e)
        {
            // Disabling the timer first stops new ticks from arriving while DoEvents runs inside
            // the pass. The designer interval is 5 s.
            tmrUpload.Enabled = false;
            Icon = Resources.shield_green;
            // Queued deletions run before the new pass, so files sent on the previous tick are not
            // found again.
            CleanUploadedFiles();
            // storescp and the optional start program are started again whenever they are found
            // not running.
            SpawnArchiveProcess();
            SpawnProgramProcess();
            txtStatus.Text = "Send attampt...";
            
            // Uploads LocalDir into "/" on the server. The icon is green for the duration of the
            // pass and is restored afterwards.
            UploadSecure(SFTPUploader.Properties.Settings.Default.LocalDir, "/");
            Application.DoEvents();
            txtStatus.Text = "Ready...";
            notifyIcon1.Text = txtStatus.Text;
            Icon = Resources.shield;
            tmrUpload.Enabled = true;
        }

        /// <summary>
        /// Example: C:\Tools\viewer.exe looks for processes named "viewer" whose main module path
        /// starts with C:\Tools. A missing executable returns false.
        /// </summary>
        bool IsSpecificExeRunning(string exePath)
        {
            if (File.Exists(exePath))
            {
                FileInfo fi = new FileInfo(exePath);
                return Process.GetProcessesByName(fi.Name.Replace(fi.Extension, "")).FirstOrDefault(p => p.MainModule.FileName.StartsWith(fi.DirectoryName, System.StringComparison.InvariantCultureIgnoreCase)) != null;
            }
            else
                return false;
        }

        /// <summary>
        /// Matches by substring, so "storescp" also matches any longer process name that contains
        /// it.
        /// </summary>
        bool IsProcessOpen(string name)
        {
            Process[] processes = Process.GetProcesses();

            foreach (Process process in processes)
            {
                try
                {
                    if (process.ProcessName.Contains(name))
                    {
                        return true;
                    }
                }
                // A process that ended after the list was taken is not open.
                catch (InvalidOperationException) { }
            }
            return false;
        }
        
        /// <summary>
        /// Deletes every path queued by the last single-thread upload and then empties the queue. A
        /// file that could not be deleted is only logged; it stays in LocalDir and the next pass
        /// uploads it again.
        /// </summary>
        void CleanUploadedFiles()
        {
            foreach (string file in filesToDelete)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    ErrorLog(ex.Message);
                }
            }

            filesToDelete.Clear();
        }

        /// <summary>
        /// Deletes *.done files in CopyImageTo only on a call where the counter is a multiple of
        /// ten. Starting from 1, nine calls only count up to 10, and the tenth call deletes.
        /// </summary>
        void CleanCopyDirectory()
        {
            if (cleanCounter % 10 != 0)
            {
                cleanCounter++;
                return;
            }
            string[] files = Directory.GetFiles(Settings.Default.CopyImageTo, "*.done");

            foreach (string file in files)
                File.Delete(file);
            cleanCounter = 0;
        }

        /// <summary>
        /// Runs SendFileToDICOMNode on a new thread with the file and node fields packed into
        /// ThreadStartParams.
        /// </summary>
        void StartSenderProcess(string fileName, string[] nodeParams)
        {
            ThreadStartParams startparams = new ThreadStartParams { fileName = fileName, nodeParams = nodeParams };
            ParameterizedThreadStart threadstart = new ParameterizedThreadStart(SendFileToDICOMNode);
            Thread thread = new Thread(threadstart);
            thread.Start(startparams);
        }

        /// <summary>
        /// Files that SendFileToDICOMNode threads are sending right now. A path is added before
        /// storescu starts and removed when its thread ends.
        /// </summary>
        List<string> filesProcessed = new List<string>();
        void SendFileToDICOMNode(object threadStartParams)
        {

            // Get parameters from thread object container
            ThreadStartParams startparams = (ThreadStartParams)threadStartParams;
            // Skip files that are already being sent
            object alreadySent = filesProcessed.FirstOrDefault(v => v == startparams.fileName);
            if (alreadySent != null)
                return;

            // Adding the path before the send makes a second thread for the same file return at
            // the check above.
            filesProcessed.Add(startparams.fileName);

            string execStrPath = GetApplicationPath() + "storescu.exe";
            // storescu gets 3 s. Our ArchiveAET goes after -aet, node field 2 after -aec, fields 0
            // and 1 as positional arguments, and the file last.
            bool success = StartProcessWithSTDOut(execStrPath, string.Format("-to 3 -td 3 -lc log2file.cfg -aet {0} -aec {1} {2} {3} \"{4}\"",
                SFTPUploader.Properties.Settings.Default.ArchiveAET, startparams.nodeParams[2],
                startparams.nodeParams[0], startparams.nodeParams[1], startparams.fileName), 3000);
            if (success)
            {
                try
                {
                    File.Delete(startparams.fileName);
                    // The counter and the list belong to the UI thread, so this thread updates
                    // them through BeginInvoke.
                    txtSentToNodes.BeginInvoke(new MethodInvoker(() =>
                    {
                        sentToNodesCount++;
                        txtSentToNodes.Text = sentToNodesCount.ToString();
                        
                    }));
                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
            }
            try
            {
                listViewSentToNodes.BeginInvoke(new MethodInvoker(() =>
                {

                    UserData data = new UserData
                    {
                        FileNameProcessed = startparams.fileName,
                        NodeProcessed = startparams.nodeParams[2],
                        Success = success
                    };

                    AddToListSentToNodes(data);

                }));
            }
            catch (SystemException ex)
            {
                ErrorLog(ex.Message);
            }

            try
            {
                // Removing the path lets a later call send the same file again when it is still
                // present.
                filesProcessed.Remove(startparams.fileName);
            }
            catch (SystemException ex)
            {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// dicomSend worker body. Nodes are separated by '$', and each needs exactly four '|'
        /// fields. Every valid node gets its own copy of an original file, named '$' + field 3 +
        /// name; storescu sends that copy, which is deleted on success. Example: node
        /// "pacs|104|NODEA|N1" and file img.dcm give $N1img.dcm.
        /// </summary>
        void SendFilesToDICOMNodes()
        {
            string[] destinationNodes = SFTPUploader.Properties.Settings.Default.SendImagesToNodes.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // No configured nodes means no work, and the copy directory is not read.
            if (destinationNodes.Length == 0) return;

            string execStrPath = GetApplicationPath() + "storescu.exe";
            string[] files = Directory.GetFiles(SFTPUploader.Properties.Settings.Default.CopyImageTo, "*.dcm");
            Array.Sort(files);
            // Files are processed in descending path order.
            Array.Reverse(files);
            int fileCount = files.Length;
            int currfile = 0;
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                bool removeFile = true;
                // Counted before the in-use check, so skipped files still advance the percentage;
                // for example, file 2 of 4 reports 50.
                currfile++;
                if (IsFileInUse(file))
                    continue;

                foreach (string node in destinationNodes)
                {
                    bool success = false;
                    string[] strNode = node.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (strNode.Length == 4)
                    {
                        string currFile = file;
                        // A file that already has the '$' prefix is sent only to nodes whose field
                        // 3 appears in its name.
                        if (!fi.Name.StartsWith("$"))
                        {
                            currFile = fi.DirectoryName + @"\$" + strNode[3] + fi.Name;
                            try
                            {
                                // Overwrite is false. A failed copy is logged and keeps the
                                // original, while this node is still tried with the copy path.
                                File.Copy(file, currFile, false);
                            }
                            catch (SystemException ex)
                            {
                                ErrorLog(ex.Message);
                                // A failed copy keeps this file's original.
                                removeFile = false;
                            }
                        }
                        else if (!fi.Name.Contains(strNode[3]))
                            continue;

                        success = StartProcessWithSTDOut(execStrPath, string.Format("-to 2 -td 2 -lc log2file.cfg -aet {0} -aec {1} {2} {3} \"{4}\"",
                        SFTPUploader.Properties.Settings.Default.ArchiveAET, strNode[2], strNode[0], strNode[1], currFile), 2000);

                        if (success)
                        {
                            try
                            {
                                File.Delete(currFile);
                            }
                            catch (SystemException ex)
                            {
                                ErrorLog(ex.Message);
                            }

                        }

                        UserData data = new UserData();
                        data.Success = success;
                        data.FileNameProcessed = fi.Name;
                        data.NodeProcessed = strNode[2];
                        // The percentage is currfile/fileCount × 100, rounded; 1 of 3 reports 33.
                        dicomSend.ReportProgress((int)Math.Round((decimal.Divide(currfile, fileCount) * 100), 0), data);
                    }
                }

                try
                {
                    // The original is deleted only when every copy succeeded. Files with the '$'
                    // prefix are removed only by a successful send.
                    if (removeFile && !fi.Name.StartsWith("$"))
                    {
                        File.Delete(file);
                        UserData data = new UserData();
                        data.Success = true;
                        data.FileNameProcessed = fi.Name;
                        data.NodeProcessed = " : enqueued...";
                        dicomSend.ReportProgress((int)Math.Round((decimal.Divide(currfile, fileCount) * 100), 0), data);
                    }

                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
            }

        }

        /// <summary>
        /// Processes and waits for process initialized with a given start info object
        /// </summary>
        Process OpenFileFromPath(string filePath, string Argument, bool waitforexit)
        {
            // Starts without the shell and without a window, and waits only when asked. A failure
            // to start is swallowed, and the Process object is returned either way.
            Process NewProcess = new Process();
            NewProcess.StartInfo.RedirectStandardInput = false;
            NewProcess.StartInfo.RedirectStandardOutput = false;
            NewProcess.StartInfo.UseShellExecute = false;

            NewProcess.StartInfo.FileName = filePath;
            NewProcess.StartInfo.Arguments = Argument;
            NewProcess.StartInfo.CreateNoWindow = true;

            try
            {
                NewProcess.Start();

                if (waitforexit)
                {
                    NewProcess.WaitForExit();
                }
            }
            catch { }

            return NewProcess;
        }

        /// <summary>
        /// Callers append file names directly, for example "&lt;base&gt;storescu.exe", so they
        /// depend on this path ending with a separator.
        /// </summary>
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }

        void StartProcess(string executable)
        {
            OpenFileFromPath(executable, "", false);
        }

        /// <summary>
        /// Appends "timestamp - message" to Error.log in the application folder. Any failure while
        /// writing is ignored, so logging never throws to its caller, worker threads included.
        /// </summary>
        void ErrorLog(string message)
        {
            try
            {
                string file = GetApplicationPath() + "Error.log";
                message = System.DateTime.Now.ToString() + " - " + message + Environment.NewLine;
                File.AppendAllText(file, message);
            }
            catch { }

        }
        bool StartProcessWithSTDOut(string executable, string arguments, int waitTimeout)
        {
            // Executes the process and returns true if it exited in time with exit code 0.

            int code = 0;
            // Collected standard output is kept only inside this method.
            string output = "";
            Process p = new Process();
            // The working directory is the application folder, so relative names in the arguments,
            // such as log2file.cfg, resolve there.
            p.StartInfo.WorkingDirectory = GetApplicationPath();
            p.StartInfo.RedirectStandardInput = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.FileName = executable;
            p.StartInfo.Arguments = arguments;
            p.StartInfo.CreateNoWindow = true;

            p.StartInfo.Verb = "runas";

            try
            {
                p.Start();
                // Standard output is read in the background, so a child that fills the pipe
                // cannot block, and the timeout counts from the start.
                p.OutputDataReceived += (sender, e) => output += e.Data;
                p.BeginOutputReadLine();
                // On timeout the child is killed and counted as a failure, so a storescu still
                // running after its limit makes the call return false.
                if (!p.WaitForExit(waitTimeout))
                {
                    p.Kill();
                    code = 1;
                }
                else
                {
                    code = p.ExitCode;
                }
                p.Close();
            }
            catch // if it fails, return false
            {
                // A failure to start, or an error while waiting or killing, also counts as
                // failure.
                code = 1;
            }

            return code == 0;

        }

        void StartProcess(string executable, string arguments, bool waitForExit)
        {

            // Runs an executable given by full path, with optional waiting.
            OpenFileFromPath(executable, arguments, waitForExit);
        }

        void StartProcess(string executable, string arguments)
        {
            // Builds the path from the application folder, so "storescp" starts <base>storescp.exe
            // without waiting.
            OpenFileFromPath(GetApplicationPath() + executable + ".exe", arguments, false);
        }

        void SpawnSenderProcess()
        {
            // Only one dicomSend pass runs at a time.
            if (dicomSend.IsBusy)
                return;

            // The sent list is cleared only when no SendFileToDICOMNode thread has a file in
            // flight.
            if (filesProcessed.Count == 0)
                listViewSentToNodes.Items.Clear();
            dicomSend.RunWorkerAsync();
        }

        void SpawnProgramProcess()
        {
            // Starts the configured StartProgram when its file exists and no process of the same
            // name is running from its folder.
            if (SFTPUploader.Properties.Settings.Default.StartProgram.Trim() != "" && File.Exists(SFTPUploader.Properties.Settings.Default.StartProgram))
            {
                bool processOpen = IsSpecificExeRunning(SFTPUploader.Properties.Settings.Default.StartProgram);
                if (processOpen)
                    return;

                StartProcess(SFTPUploader.Properties.Settings.Default.StartProgram);
            }
        }

        void SpawnArchiveProcess()
        {
            // Starts storescp from the application folder, with the argument string built in the
            // constructor, whenever no process name contains "storescp".
            bool processOpen = IsProcessOpen("storescp");

            if (processOpen)
                return;
            StartProcess("storescp", STORESCPCommandLineArguments);
        }

        void KillProcess(string name)
        {
            // Every process whose name contains the given text is ended, not only processes
            // started by this form.
            Process[] processes = Process.GetProcesses();

            foreach (Process process in processes)
            {
                try
                {
                    if (process.ProcessName.Contains(name))
                    {
                        process.Kill();
                    }
                }
                // A process that ended after the list was taken has nothing left to kill.
                catch (InvalidOperationException) { }
            }
        }

        void btnStop_Click(object sender, EventArgs e)
        {
            Close();
        }

        void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the settings dialog modally, centred on this form, and disposes it when it
            // closes.
            using (frmConfig config = new frmConfig())
            {
                config.StartPosition = FormStartPosition.CenterParent;
                config.ShowDialog(this);
            }
        }

        void maskedTextBox2_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {

        }

        /// <summary>
        /// Drops the focused image without writing tags. ModifyDicomFile still moves the image to
        /// CopyImageTo when that is set, and a failed move keeps it listed. After removal the first
        /// remaining item is selected so the next image is ready.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            int success = 0;
            if (listViewImages.Items.Count == 0)
                return;
            string filePath = listViewImages.FocusedItem.Text;
            if (filePath != "" && File.Exists(filePath))
                success = ModifyDicomFile(filePath, true);
            if (success == 0)
            {
                listViewImages.Items.Remove(listViewImages.FocusedItem);
                if (listViewImages.Items.Count != 0)
                {
                    listViewImages.Focus();
                    listViewImages.Select();
                    listViewImages.Items[0].Selected = true;
                    listViewImages.Items[0].Focused = true;
                }
            }

            // This status text is shown whether or not the image was removed.
            txtStatusModify.Text = "Cancelled";
        }

        /// <summary>
        /// Returns early when no image is listed or the grid holds only its empty new row, because
        /// ModifyDicomFile needs a selected data row.
        /// </summary>
        void btnApply_Click(object sender, EventArgs e)
        {
            int success = 0;
            if (listViewImages.Items.Count == 0 || (dataGridDosis.RowCount == 1 && dataGridDosis.Rows[0].IsNewRow))
                return;
            string filePath = listViewImages.FocusedItem.Text;
            if (filePath != "" && File.Exists(filePath))
            {
                success = ModifyDicomFile(filePath, false);
            }

            if (success == 0)
            {
                // The image leaves the list only when the tags were written and any move
                // succeeded.
                listViewImages.Items.Remove(listViewImages.FocusedItem);
                if (listViewImages.Items.Count != 0)
                {
                    listViewImages.Focus();
                    listViewImages.Select();
                    listViewImages.Items[0].Selected = true;
                    listViewImages.Items[0].Focused = true;
                }
            }
        }

        void chkAutoApply_CheckedChanged(object sender, EventArgs e)
        {
            // When auto-apply is checked, both manual buttons are disabled.
            btnCancel.Enabled = btnApply.Enabled = !chkAutoApply.Checked;
        }

        void button1_Click(object sender, EventArgs e)
        {
            // Clears the kVP box and puts the cursor in it; button2 and button3 do the same for
            // mAs and DAP.
            txtKVP.Text = "";
            txtKVP.Select();
            txtKVP.Focus();
        }

        void button2_Click(object sender, EventArgs e)
        {
            txtMAS.Text = "";
            txtMAS.Select();
            txtMAS.Focus();
        }

        void button3_Click(object sender, EventArgs e)
        {
            txtDAP.Text = "";
            txtDAP.Select();
            txtDAP.Focus();
        }

        void dataGridDosis_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Columns 0 to 2 are kVP, mAs and DAP in the designer's order. Empty cells and the
            // comment column pass without a check.
            if (e.ColumnIndex > 2 || e.FormattedValue == null || e.FormattedValue.ToString() == "")
                return;
            try
            {
                // The value must convert to decimal under the current culture; otherwise the edit
                // is cancelled and the user stays in the cell.
                decimal value = Convert.ToDecimal(e.FormattedValue);
                e.Cancel = false;
            }
            catch
            {
                MessageBox.Show("The entered value is of wrong type. Expected numeric.");
                e.Cancel = true;
            }

        }

        void GetGridData(DataGridView grid)
        {
            // Reads griddata.txt from the application folder, one '|'-separated row per line, as
            // SaveGridData writes it. When the file is absent, the grid stays empty.
            string path = GetApplicationPath() + @"griddata.txt";
            if (!File.Exists(path))
                return;

            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] row = lines[i].Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                grid.Rows.Add(row);
            }

        }

        void SaveGridData(DataGridView grid)
        {
            // Writes every row except the new-row placeholder as its cell texts joined by '|',
            // with null cells as empty text, for example 70|2.5|12|chest. The file is replaced on
            // each save.
            string path = GetApplicationPath() + @"griddata.txt";
            List<string> lines = new List<string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                lines.Add(string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))));
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Subscribed by the designer to the grid's KeyDown. The body is empty, so keys get the
        /// grid's default handling.
        /// </summary>
        void dataGridDosis_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Adds an entry in the list to show as progress in the sent items
        /// </summary>
        void AddToListSentToNodes(UserData data)
        {
            try
            {
                // Entry text is "file -> node" with OK or Error, coloured green or red, and the
                // newest item is scrolled into view. It must run on the UI thread, which is why
                // worker threads reach it through BeginInvoke or ReportProgress.
                ListViewItem lv = new ListViewItem(new string[] { data.FileNameProcessed + " -> " + data.NodeProcessed, data.Success ? "OK" : "Error" });
                lv.ForeColor = data.Success ? Color.Green : Color.Red;
                listViewSentToNodes.Items.Add(lv);
                listViewSentToNodes.Items[listViewSentToNodes.Items.Count - 1].EnsureVisible();
            }
            catch (SystemException ex)
            {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Starts a DICOMSend process for each destination node unless one is still running for it.
        /// </summary>
        void RunSenderApps()
        {
           try
            {
                // The list is cleared once it holds more than 50 entries.
                if (listViewSentToNodes.Items.Count > 50)
                    listViewSentToNodes.Items.Clear();
                
                string execStrPath = GetApplicationPath() + @"DICOMSend.exe";
                string[] destinationNodes = SFTPUploader.Properties.Settings.Default.SendImagesToNodes.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Per-node copies are made before the processes start, so each process finds its
                // '$<tag>' files.
                EnqueueFiles(destinationNodes);
                for (int i = 0; i < destinationNodes.Length; i++)
                {
                    string node = destinationNodes[i];
                    ProcessStartInfo sif = new ProcessStartInfo(execStrPath);

                    // Each process gets the copy directory, the node entry, the log flag, the send
                    // interval and our title. The same string also serves as its key in
                    // senderProcesses.
                    sif.Arguments = string.Format("{0} {1} {2} {3} {4}", SFTPUploader.Properties.Settings.Default.CopyImageTo, node, SFTPUploader.Properties.Settings.Default.WriteDICOMLog, SFTPUploader.Properties.Settings.Default.ImageSendInterval, SFTPUploader.Properties.Settings.Default.ArchiveAET);
                    sif.UseShellExecute = true;
                    sif.WorkingDirectory = GetApplicationPath();
                    // Reuses the Process recorded for these arguments. A running process is left
                    // alone, and one that has exited is started again with the same start info.
                    Process process = senderProcesses.FirstOrDefault(v => v.StartInfo.Arguments == sif.Arguments);

                    if (process == null)
                    {
                        process = new Process();
                        process.StartInfo = sif;
                        senderProcesses.Add(process);
                        process.Start();
                    }
                    else if (process.HasExited)
                    {
                        process.Start();
                    }
                    else 
                        continue;
                }
                
            }
            catch (SystemException ex)
            {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Day on which the counters were last zeroed. It starts at today when the type is first
        /// used.
        /// </summary>
        static DateTime lastReset = DateTime.Today;

        /// <summary>
        /// Send images to the DICOM nodes configured in the settings
        /// </summary>
        void tmrSend_Tick(object sender, EventArgs e)
        {
            // The designer interval is 10 s. The timer is off only while the workers are being
            // started; the workers keep running after this handler returns.
            tmrSend.Enabled = false;
            CreateSenderThreads();
            tmrSend.Enabled = true;
        }

        /// <summary>
        /// Creates a worker thread for each DICOM node configured in the settings
        /// </summary>
        void CreateSenderThreads()
        {
            try
            {
                // The list is cleared once it holds more than 50 entries.
                if (listViewSentToNodes.Items.Count > 50)
                    listViewSentToNodes.Items.Clear();

                // Hook up events for each worker thread
                string[] destinationNodes = SFTPUploader.Properties.Settings.Default.SendImagesToNodes.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                
                // Per-node copies are made first, so each worker finds its '$<tag>' files.
                EnqueueFiles(destinationNodes);
                
                // Ensure we have enough workerThreads objects available
                if (workerThreads == null || workerThreads.Length < destinationNodes.Length)
                    Array.Resize(ref workerThreads, destinationNodes.Length);
                
                // Iterate through the DestinationNodes array and create workerThreads objects with hooked-up events
                for (int i = 0; i < destinationNodes.Length; i++) 
                {
                    // Worker i serves the i-th '$' entry on every tick. Array.Resize above creates
                    // the array when it is null and keeps the existing workers in their slots.
                    string node = destinationNodes[i];
                    if (workerThreads[i] == null)
                    { 
                        workerThreads[i] = new BackgroundWorker();
                        workerThreads[i].WorkerReportsProgress = true;
                        workerThreads[i].DoWork += frmMain_DoWork;
                        workerThreads[i].ProgressChanged += frmMain_ProgressChanged;
                        workerThreads[i].RunWorkerCompleted += frmMain_RunWorkerCompleted;
                    }
                    else if (workerThreads[i].IsBusy) 
                        continue; // Previous session is busy transmitting, skip..
                    // A new or idle worker is started with the node string as its argument.
                    workerThreads[i].RunWorkerAsync(node);
                }
            }
            catch (SystemException ex) 
            { 
                ErrorLog(ex.Message);
            }

        }

        void frmMain_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions from DoWork arrive here and are logged; the label is then cleared and the
            // count refreshed.
            if (e.Error != null)
                ErrorLog(e.Error.Message);
            lblFileName.Text = "";
            txtSentToNodes.Text = sentToNodesCount.ToString();
        }

        void frmMain_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Raised on the UI thread for each file result. It counts successes and shows the file
            // name and the progress.
            UserData args = e.UserState as UserData;
            if (args != null)
            {
                try
                {
                    if(args.Success)
                            sentToNodesCount++;
                    txtSentToNodes.Text = sentToNodesCount.ToString();
                    lblFileName.Text = args.FileNameProcessed;
                    prgForward.Value = e.ProgressPercentage;
                    Application.DoEvents();

                    AddToListSentToNodes(args);
                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
            }
        }

        /// <summary>
        /// Starts a thread that contains all the logic to read the path to the file in storage (identified by its modality and 
        /// associated folder), including checks for presence and accessability, and then instructs the DICOM Send instance to 
        /// execute and send the image to the specific node(s).
        /// </summary>
        void frmMain_DoWork(object sender, DoWorkEventArgs e)
        {
            // The node string passed to RunWorkerAsync arrives here as e.Argument.
            SendFilesToDICOMNode((BackgroundWorker)sender, e.Argument.ToString());
        }
        /// <summary>
        /// Find all image files that should be routed to destination nodes and rename them
        /// for consistency
        /// </summary>
        void EnqueueFiles(string[] nodes)
        {
            // Makes per-node copies in CopyImageTo. Each unlocked original .dcm is copied, with
            // overwrite, to '$' + field 3 + name for every node with four fields, and it is
            // deleted once all copies succeed. Example: nodes tagged A and B turn x.dcm into
            // $Ax.dcm and $Bx.dcm.
            if (nodes.Length == 0)
                return;

            string[] files = Directory.GetFiles(SFTPUploader.Properties.Settings.Default.CopyImageTo, "*.dcm");
            // Paths that contain "$_" are left out.
            files = files.Where(v => !v.Contains(@"$_")).ToArray();
            foreach (string file in files)
            { 
                FileInfo fi = new FileInfo(file);
                bool removeFile = true;
                if (IsFileInUse(file))
                    continue;

                foreach (string node in nodes)
                {
                    string[] strNode = node.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (strNode.Length == 4)
                    {
                        string currFile = file;
                        if (!fi.Name.StartsWith("$"))
                        {
                            currFile = fi.DirectoryName + "\\$" + strNode[3] + fi.Name;
                            try
                            {
                                File.Copy(file, currFile, true);
                            }
                            catch
                            {
                                // A failed copy keeps the original so that it is enqueued again on
                                // the next tick.
                                removeFile = false;
                            }
                        }
                        else if (!fi.Name.Contains(strNode[3]))
                            continue;
                    }
                }
                
                try 
                {
                    // Files with the '$' prefix are never deleted here; they wait for the workers.
                    if (removeFile && !fi.Name.StartsWith("$"))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (SystemException ex)
                        {
                            ErrorLog(ex.Message);
                        }
                    }
                }
                catch (SystemException ex)
                {
                    ErrorLog(ex.Message);
                }
            }
        }

        /// <summary>
        /// This should be in a function of its own, but the speed is needed...
        /// All logic is contained in executing a command line for a send process.
        /// </summary>
        void SendFilesToDICOMNode(BackgroundWorker sender, string node)
        {
            // Worker body for one node. It sends every '$' + tag file in CopyImageTo with storescu
            // and deletes each file on success. Field 3 is read to build the search pattern, so
            // the entry must have at least four fields.
            string[] strNode = node.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string execStrPath = GetApplicationPath() + "storescu.exe";
            string[] files = Directory.GetFiles(SFTPUploader.Properties.Settings.Default.CopyImageTo, @"$" + strNode[3] + "*.dcm");
            int fileCount = files.Length;
            int currFile = 0, sentSuccessCount = 0;
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                // Counted before the in-use check, so skipped files still advance the percentage.
                currFile++;
                bool success = false;
                if (IsFileInUse(file))
                    continue;


                if (strNode.Length == 4)
                {
                    if (!fi.Name.Contains(strNode[3]))
                        continue;

                    string arguments = "";
                    // The log configuration is passed only when WriteDICOMLog is set; the timeouts
                    // are the same in both forms.
                    if (SFTPUploader.Properties.Settings.Default.WriteDICOMLog)
                        arguments = "-to 10 -td 10 -lc log2file.cfg -aet {0} -aec {1} {2} {3} \"{4}\"";
                    else
                        arguments = "-to 10 -td 10 -aet {0} -aec {1} {2} {3} \"{4}\"";

                    // Each file gets up to 30 s before its storescu process is killed and the send
                    // counts as failed.
                    success = StartProcessWithSTDOut(execStrPath, string.Format(arguments,
                    SFTPUploader.Properties.Settings.Default.ArchiveAET, strNode[2], strNode[0], strNode[1], file), 30000);

                    if (success)
                    {
                        try
                        {
                            sentSuccessCount++;
                            File.Delete(file);
                        }
                        catch (SystemException ex)
                        {
                            ErrorLog(ex.Message);
                        }
                    }

                    // Progress reaches the UI only when ReportProgress is set. For example, file 1
                    // of 3 reports 33.
                    if (SFTPUploader.Properties.Settings.Default.ReportProgress)
                    {
                        try
                        {
                            UserData data = new UserData()
                            {
                                Success = success,
                                FileNameProcessed = fi.Name,
                                NodeProcessed = strNode[2]
                            };

                            if (fileCount > 0)
                                sender.ReportProgress((int)Math.Round(decimal.Divide(currFile, fileCount) * 100, 0), data);

                        }
                        catch (SystemException ex)
                        {
                            ErrorLog(ex.Message);
                        }
                    }
                }

                // Waits ImageSendInterval milliseconds after each file that was not skipped as in
                // use.
                if (SFTPUploader.Properties.Settings.Default.ImageSendInterval > 0)
                {
                    Thread.Sleep(SFTPUploader.Properties.Settings.Default.ImageSendInterval);
                }

            }

        }
    }
}
