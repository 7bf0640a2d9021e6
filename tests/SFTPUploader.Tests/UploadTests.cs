/*
 * Exercises the main form's FTPS upload path with WorkAsModifier off. FtpsServer runs a Python
 * FTPS server on port 21 once for all of UploadTests and stops it afterwards, so uploads can be
 * compared byte for byte with the files in its folder. The tests cover a single upload, split
 * uploads, uploads on threads and a failing thread. UploadWithoutServerTests covers the case with
 * nothing on port 21 and checks Tools.SplitFile by itself.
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
    /// <summary>
    /// The FTPS server stand-in on localhost:21, serving a folder of its own.
    /// </summary>
    public sealed class FtpsServer : IDisposable
    {
        /// <summary>
        /// Files the program uploads end up here, where the tests read them back.
        /// </summary>
        public readonly string Folder = Harness.NewDir();
        readonly Process server;

        public FtpsServer()
        {
            Assert.False(Harness.Listening(21), "Port 21 is taken by another server.");
            // The script path is found by going five folders up from the program's folder.
            string script = Path.GetFullPath(Harness.AppPath + "../../../../../stubs/ftps_server.py");
            server = Harness.Start("/usr/bin/python3", "\"" + script + "\" \"" + Folder + "\"");
            // Waits up to 60 seconds, since the Python server may take longer to start than the
            // default wait allows.
            Assert.True(Harness.Until(() => Harness.Listening(21), 60));
        }

        public void Dispose()
        {
            // WaitForExit makes sure port 21 is free again before tests that expect nothing there.
            server.Kill();
            server.WaitForExit();
        }
    }

    static class Upload
    {
        public static string[] LastSent(frmMain form)
        {
            ListView sent = Harness.Field<ListView>(form, "listViewSentToNodes");
            // The texts of the newest row's cells, in column order.
            return sent.Items[sent.Items.Count - 1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(item => item.Text).ToArray();
        }
    }

    public class UploadTests : IClassFixture<FtpsServer>
    {
        readonly FtpsServer server;

        public UploadTests(FtpsServer server)
        {
            this.server = server;
        }

        [Fact]
        public void UploadTickSendsTheImageAndTheNextTickDeletesIt()
        {
            Harness.Settle(false);
            using (frmMain form = Harness.Start())
            {
                // The image is written after start, and the program is expected to copy it into
                // CopyImageTo on its own, which Until waits for.
                string image = Harness.Image(Settings.Default.LocalDir, "up");
                Assert.True(Harness.Until(() => File.Exists(Path.Combine(Settings.Default.CopyImageTo, "up.dcm"))));
                TextBox counter = Harness.Field<TextBox>(form, "txtGlobalSent");
                int before = int.Parse(counter.Text);

                Harness.Tick(form, "tmrUpload");
                // One tick uploads the file unchanged, lists it as path -> FTP with status OK and
                // adds one to txtGlobalSent.
                Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(Path.Combine(server.Folder, "up.dcm")));
                Assert.Equal(new[] { image + " -> FTP", "OK" }, Upload.LastSent(form));
                Assert.Equal((before + 1).ToString(), counter.Text);

                // Only the next tick deletes the local image.
                Harness.Tick(form, "tmrUpload");
                Assert.False(File.Exists(image));
                form.Close();
            }
        }

        [Fact]
        public void SplitUploadSendsTheLengthAndChunksThatJoinIntoTheImage()
        {
            Harness.Settle(false);
            Settings.Default.SplitFiles = true;
            Settings.Default.ChunkSize = 100;
            byte[] image = File.ReadAllBytes(Harness.Image(Settings.Default.LocalDir, "split"));
            using (frmMain form = Harness.Start())
            {
                Harness.Tick(form, "tmrUpload");
                string first = Path.Combine(server.Folder, "split.dcm.");
                // Part 0 holds the file length as text, and parts 1 onward hold the bytes.
                Assert.Equal(image.Length.ToString(), File.ReadAllText(first + "0.part"));
                // Rounds up, so a 250-byte image gives (250 + 99) / 100 = 3 chunks.
                int chunks = (image.Length + 99) / 100;
                Assert.Equal(image, Enumerable.Range(1, chunks).SelectMany(part => File.ReadAllBytes(first + part + ".part")));

                Harness.Tick(form, "tmrUpload");
                Assert.Empty(Directory.GetFiles(Settings.Default.LocalDir));
                form.Close();
            }
        }

        [Fact]
        public void MultiThreadedUploadSendsEachFileAndDeletesIt()
        {
            Harness.Settle(false);
            Settings.Default.SendWithMultiThread = true;
            string[] images = { Harness.Image(Settings.Default.LocalDir, "one"), Harness.Image(Settings.Default.LocalDir, "two") };
            byte[][] contents = images.Select(File.ReadAllBytes).ToArray();
            using (frmMain form = Harness.Start())
            {
                Harness.Tick(form, "tmrUpload");
                // This is checked right after the tick with no wait, so both threads must be done
                // when the tick returns.
                Assert.Equal(contents, images.Select(image => File.ReadAllBytes(Path.Combine(server.Folder, Path.GetFileName(image)))));
                Assert.Empty(Directory.GetFiles(Settings.Default.LocalDir));
                form.Close();
            }
        }

        [Fact]
        public void UploadThreadThatFailsKeepsTheImageAndClosesTheConnection()
        {
            Harness.Settle(false);
            Settings.Default.SendWithMultiThread = true;
            string image = Harness.Image(Settings.Default.LocalDir, "refused");
            // A folder of the same name on the server makes it refuse the upload.
            Directory.CreateDirectory(Path.Combine(server.Folder, "refused.dcm"));
            using (frmMain form = Harness.Start())
            {
                // SendFile starts each upload thread: what it lets out ends the program.
                Harness.Call(form, "SendFile", image);
                // A failed upload leaves the local image in place.
                Assert.True(File.Exists(image));
                // No socket is left in state 01 (established) towards port 21 (0015).
                Assert.DoesNotContain(File.ReadAllLines("/proc/net/tcp").Concat(File.ReadAllLines("/proc/net/tcp6")), line => line.Contains(":0015 01 "));
                form.Close();
            }
        }
    }

    public class UploadWithoutServerTests
    {
        [Fact]
        public void UploadWithoutConnectionIsListedAndKeepsTheImage()
        {
            Harness.Settle(false);
            // Nothing may listen on port 21 here, because the FtpsServer fixture belongs only to
            // UploadTests.
            Assert.False(Harness.Listening(21));
            string image = Harness.Image(Settings.Default.LocalDir, "kept");
            using (frmMain form = Harness.Start())
            {
                Harness.Tick(form, "tmrUpload");
                // With no connection, the row names the failure in place of a file and has status
                // Error.
                Assert.Equal(new[] { "No FTP Connection! -> FTP", "Error" }, Upload.LastSent(form));
                Assert.True(File.Exists(image));
                form.Close();
            }
        }

        [Fact]
        public void SplitFileCutsAtChunkBoundariesWithAShortLastChunk()
        {
            string file = Path.Combine(Harness.NewDir(), "data");
            byte[] data = Enumerable.Range(0, 250).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, data);

            // 250 bytes at 100 per chunk give two full chunks and a last one of 50, which joined
            // give back the data.
            byte[][] chunks = Tools.SplitFile(file, 100);
            Assert.Equal(new[] { 100, 100, 50 }, chunks.Select(chunk => chunk.Length));
            Assert.Equal(data, chunks.SelectMany(chunk => chunk));
        }
    }
}
