/*
 * Drives the main form in modifier mode through its DICOM paths: the archive listener that the
 * upload tick starts, the list of images in LocalDir, the Apply and Cancel buttons that write or
 * skip the selected dose row and move the image to CopyImageTo, the send tick that forwards images
 * to nodes, the companion program and the error log. Each test first calls Harness.Settle(true) to
 * get new folders and a free archive port. It then makes images with Harness.Image and uses
 * Harness.Until to pump messages while it waits for work that finishes later. Harness.Start
 * disables the timers, so a tick happens only through Harness.Tick.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SFTPUploader.Properties;
using Xunit;

namespace SFTPUploader.Tests
{
    public class DicomTests
    {
        /// <summary>
        /// Reads the private listViewImages field, the list in which the tests expect each image
        /// from LocalDir to appear.
        /// </summary>
        static ListView Images(frmMain form)
        {
            return Harness.Field<ListView>(form, "listViewImages");
        }

        [Fact]
        public void UploadTickStartsTheArchiveListenerUntilTheFormCloses()
        {
            Harness.Settle(true);
            // ArchivePort is stored as text, and Settle put a port there that was free when it was
            // checked.
            int port = int.Parse(Settings.Default.ArchivePort);
            using (frmMain form = Harness.Start())
            {
                // The archive listener is expected to open on this port only after an upload tick,
                // not when the form is shown.
                Harness.Tick(form, "tmrUpload");
                Assert.True(Harness.Until(() => Harness.Listening(port)));
                string image = Harness.Image(Harness.NewDir(), "sent");
                // storescu sends the image to the listener with ArchiveAET as the called AE title,
                // and Run fails the test unless it exits with 0.
                Harness.Run("storescu", "-aec " + Settings.Default.ArchiveAET + " 127.0.0.1 " + port + " \"" + image + "\"");
                // The received image is expected as exactly one .dcm file in LocalDir.
                Assert.True(Harness.Until(() => Directory.GetFiles(Settings.Default.LocalDir, "*.dcm").Length == 1));
                form.Close();
            }
            // This is checked after the using block, so the listener must stop once the form is
            // closed and disposed.
            Assert.True(Harness.Until(() => !Harness.Listening(port)));
        }

        [Fact]
        public void ListenerStartsAndStopsWhileOtherProcessesComeAndGo()
        {
            // Short processes that end while the program reads the process list.
            Process churn = Harness.Start("bash", "-c 'while :; do /bin/true; done'");
            try
            {
                // Five rounds of start, tick and close, each on a new archive port, so that
                // reading the process list meets processes as they appear and vanish.
                for (int round = 0; round < 5; round++)
                {
                    Harness.Settle(true);
                    int port = int.Parse(Settings.Default.ArchivePort);
                    using (frmMain form = Harness.Start())
                    {
                        Harness.Tick(form, "tmrUpload");
                        Assert.True(Harness.Until(() => Harness.Listening(port)));
                        form.Close();
                    }
                    Assert.True(Harness.Until(() => !Harness.Listening(port)));
                    // Settle deleted griddata.txt at the start of the round, so finding it shows
                    // that the close went on to save the dose rows.
                    Assert.True(File.Exists(Harness.AppPath + "griddata.txt"));
                }
            }
            finally
            {
                // The kill is in finally so that the endless loop does not outlive a failed
                // assertion.
                churn.Kill();
            }
        }

        [Fact]
        public void ImagesLeftFromAnEarlierRunAndNewOnesAreListedWithPatientData()
        {
            Harness.Settle(true);
            // This image exists before the form starts and the one below arrives while it runs,
            // and both must be listed.
            Harness.Image(Settings.Default.LocalDir, "left", "PID1", "LEFT^OVER");
            using (frmMain form = Harness.Start())
            {
                Harness.Image(Settings.Default.LocalDir, "new", "PID2", "NEW^COMER");
                // Until is needed because the new file is listed some time after it is written.
                Assert.True(Harness.Until(() => Images(form).Items.Count == 2));
                // The second column reads (patient ID) patient name - value, where the value is
                // what Harness.Image writes under (0029,1015); for example, PID1 and LEFT^OVER
                // give (PID1) LEFT^OVER - STUDY7.
                Assert.Equal(new[] { "(PID1) LEFT^OVER - STUDY7", "(PID2) NEW^COMER - STUDY7" },
                    Images(form).Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));
                form.Close();
            }
        }

        [Fact]
        public void ApplyWritesTheSelectedDoseRowIntoTheImageAndMovesItOn()
        {
            Harness.Settle(true);
            string image = Harness.Image(Settings.Default.LocalDir, "dose");
            using (frmMain form = Harness.Start())
            {
                DataGridView grid = Harness.Field<DataGridView>(form, "dataGridDosis");
                // One dose row with its four cells filled as text and the last one left empty.
                grid.Rows.Add("70", "2.5", "12.25", "");
                // Apply uses the selected row, so the row is selected before the click.
                grid.Rows[0].Selected = true;
                Harness.Field<Button>(form, "btnApply").PerformClick();

                // After Apply the image has left both the list and LocalDir and is found under the
                // same name in CopyImageTo.
                Assert.Empty(Images(form).Items);
                Assert.False(File.Exists(image));
                string dump = Harness.Run("dcmdump", "\"" + Path.Combine(Settings.Default.CopyImageTo, "dose.dcm") + "\"");
                // dcmdump shows the three row values under three tags with formatting applied: 70
                // reads 70.00, 2.5 reads 2.50 and 12.25 stays 12.25.
                Assert.Contains("(0018,0060) DS [70.00]", dump);
                Assert.Contains("(0018,1152) IS [2.50]", dump);
                Assert.Contains("(0018,115e) DS [12.25]", dump);
                form.Close();
            }
        }

        [Fact]
        public void ApplyWithoutDoseRowsLeavesTheImageListedAndInPlace()
        {
            Harness.Settle(true);
            string image = Harness.Image(Settings.Default.LocalDir, "nodose");
            using (frmMain form = Harness.Start())
            {
                // With no rows there is nothing to select, and the click must leave the image as
                // it was.
                Harness.Field<Button>(form, "btnApply").PerformClick();
                Assert.Single(Images(form).Items);
                Assert.True(File.Exists(image));
                form.Close();
            }
        }

        [Fact]
        public void DoNotApplyMovesTheImageOnUnchanged()
        {
            Harness.Settle(true);
            string image = Harness.Image(Settings.Default.LocalDir, "plain");
            byte[] original = File.ReadAllBytes(image);
            using (frmMain form = Harness.Start())
            {
                // A row exists, but Cancel is pressed, so the row must not be written.
                Harness.Field<DataGridView>(form, "dataGridDosis").Rows.Add("70", "2.5", "12.25", "");
                Harness.Field<Button>(form, "btnCancel").PerformClick();

                Assert.Empty(Images(form).Items);
                // The copy in CopyImageTo must equal the original byte for byte.
                Assert.Equal(original, File.ReadAllBytes(Path.Combine(Settings.Default.CopyImageTo, "plain.dcm")));
                Assert.Equal("Cancelled", Harness.Field<TextBox>(form, "txtStatusModify").Text);
                form.Close();
            }
        }

        [Fact]
        public void SendTickForwardsEachImageToTheNodeAndLogsIt()
        {
            Harness.Settle(true);
            int port = Harness.FreePort();
            string received = Harness.NewDir();
            string log = Harness.AppPath + "storescu.exe.log";
            // The log may already hold lines from earlier runs, so its length is taken now and its
            // growth is checked at the end.
            long logged = File.Exists(log) ? new FileInfo(log).Length : 0;
            // dcmrecv is the receiving node, with AE title NODE on a free port, storing into
            // received and using the Default profile of storescp.cfg.
            Process node = Harness.Start("dcmrecv", port + " -aet NODE -od \"" + received + "\" -xf /etc/dcmtk/storescp.cfg Default");
            try
            {
                Assert.True(Harness.Until(() => Harness.Listening(port)));
                // Four fields split by |: address, port, AE title and a text that shows up in the
                // copy's file name, as in $_1_fwd.dcm below.
                Settings.Default.SendImagesToNodes = "127.0.0.1|" + port + "|NODE|_1_";
                Settings.Default.WriteDICOMLog = true;
                // The image goes straight into CopyImageTo, the folder that the send tick reads.
                Harness.Image(Settings.Default.CopyImageTo, "fwd");
                using (frmMain form = Harness.Start())
                {
                    TextBox counter = Harness.Field<TextBox>(form, "txtSentToNodes");
                    int before = int.Parse(counter.Text);
                    ListView sent = Harness.Field<ListView>(form, "listViewSentToNodes");
                    Harness.Tick(form, "tmrSend");
                    Assert.True(Harness.Until(() => sent.Items.Count == 1));

                    // The row names the file with $ and the fourth field in front of its name,
                    // then the node's AE title, and its status is OK.
                    Assert.Equal(new[] { "$_1_fwd.dcm -> NODE", "OK" }, sent.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(item => item.Text));
                    Assert.Equal((before + 1).ToString(), counter.Text);
                    // Once sent, the copy is gone from CopyImageTo and exactly one file has
                    // arrived at the node.
                    Assert.Empty(Directory.GetFiles(Settings.Default.CopyImageTo));
                    Assert.Single(Directory.GetFiles(received));
                    Assert.True(new FileInfo(log).Length > logged);
                    form.Close();
                }
            }
            finally
            {
                node.Kill();
            }
        }

        [Fact]
        public void NodeThatDoesNotAnswerKeepsItsCopyAndShowsError()
        {
            Harness.Settle(true);
            // Nothing listens on this free port, so the transfer to the node fails.
            Settings.Default.SendImagesToNodes = "127.0.0.1|" + Harness.FreePort() + "|NODE|_1_";
            Harness.Image(Settings.Default.CopyImageTo, "stuck");
            using (frmMain form = Harness.Start())
            {
                ListView sent = Harness.Field<ListView>(form, "listViewSentToNodes");
                Harness.Tick(form, "tmrSend");
                Assert.True(Harness.Until(() => sent.Items.Count == 1));

                Assert.Equal("Error", sent.Items[0].SubItems[1].Text);
                // The copy stays in CopyImageTo, already renamed with the $_1_ prefix.
                Assert.Equal(new[] { "$_1_stuck.dcm" }, Directory.GetFiles(Settings.Default.CopyImageTo).Select(Path.GetFileName));
                form.Close();
            }
        }

        [Fact]
        public void CompanionProgramIsStartedOnceWhileItRuns()
        {
            Harness.Settle(true);
            string dir = Harness.NewDir();
            // A small C program that sleeps for 60 seconds, compiled so that a process named
            // companion runs while the test checks.
            File.WriteAllText(Path.Combine(dir, "companion.c"), "#include <unistd.h>\nint main(void) { sleep(60); return 0; }\n");
            Harness.Run("cc", "-o \"" + Path.Combine(dir, "companion.exe") + "\" \"" + Path.Combine(dir, "companion.c") + "\"");
            Settings.Default.StartProgram = Path.Combine(dir, "companion.exe");
            using (frmMain form = Harness.Start())
            {
                try
                {
                    Harness.Tick(form, "tmrUpload");
                    Assert.True(Harness.Until(() => Process.GetProcessesByName("companion").Length == 1));
                    Harness.Tick(form, "tmrUpload");
                    // Leaves time for a second, unwanted start to show up before the count.
                    System.Threading.Thread.Sleep(500);
                    Assert.Single(Process.GetProcessesByName("companion"));
                }
                finally
                {
                    // Kills every companion process even when an assertion failed, since each one
                    // would otherwise sleep on for a minute.
                    foreach (Process companion in Process.GetProcessesByName("companion"))
                        companion.Kill();
                    form.Close();
                }
            }
        }

        [Fact]
        public void FailureIsAppendedToTheErrorLog()
        {
            Harness.Settle(true);
            // A node is configured so that the send tick has work to do, and deleting CopyImageTo
            // below makes that work fail.
            Settings.Default.SendImagesToNodes = "127.0.0.1|104|NODE|_1_";
            Directory.Delete(Settings.Default.CopyImageTo);
            string log = Harness.AppPath + "Error.log";
            // Tick calls the handler directly, so the program must catch the failure itself and
            // append it to Error.log, which is deleted first so that only this run's entry counts.
            File.Delete(log);
            using (frmMain form = Harness.Start())
            {
                Harness.Tick(form, "tmrSend");
                Assert.Contains(Path.GetFileName(Settings.Default.CopyImageTo), File.ReadAllText(log));
                form.Close();
            }
        }
    }
}
