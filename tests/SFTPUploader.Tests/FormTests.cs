/*
 * Checks the main form's state at start-up, the saving and loading of dose rows through
 * griddata.txt, the restore from the tray, and the settings dialog, which saves on OK and takes
 * changes back on Cancel.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SFTPUploader.Properties;
using Xunit;

namespace SFTPUploader.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartsInModifierModeWithBothTabsAndTrayIcon()
        {
            Harness.Settle(true);
            using (frmMain form = Harness.Start())
            {
                TabControl tabs = Harness.Field<TabControl>(form, "tabControl1");
                // Both tabs exist in this order, and with WorkAsModifier set the second one is
                // selected at start.
                Assert.Equal(new[] { "SFTP Upload", "Image modification" }, tabs.TabPages.Cast<TabPage>().Select(page => page.Text));
                Assert.Same(Harness.Field<TabPage>(form, "tabPage2"), tabs.SelectedTab);
                Assert.NotNull(Harness.Field<NotifyIcon>(form, "notifyIcon1").Icon);
                // The title must end with ". Version: " followed by a dotted number.
                Assert.Matches(@"\. Version: [0-9.]+$", form.Text);
                form.Close();
            }
        }

        [Fact]
        public void DoseRowsAreKeptBetweenRuns()
        {
            Harness.Settle(true);
            using (frmMain first = Harness.Start())
            {
                Harness.Field<DataGridView>(first, "dataGridDosis").Rows.Add("70", "2.5", "12", "chest");
                first.Close();
            }
            // Closing writes each dose row as one line, with its cells joined by |.
            Assert.Equal(new[] { "70|2.5|12|chest" }, File.ReadAllLines(Harness.AppPath + "griddata.txt"));

            using (frmMain second = Harness.Start())
            {
                DataGridView grid = Harness.Field<DataGridView>(second, "dataGridDosis");
                // The second form reads the file back into the same four cell values.
                Assert.Equal(new object[] { "70", "2.5", "12", "chest" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
                second.Close();
            }
        }

        [Fact]
        public void RestoringFromTheTrayKeepsTheDoseRowsReadOnce()
        {
            Harness.Settle(true);
            // One row is saved before the form starts, so it is loaded at start.
            File.WriteAllText(Harness.AppPath + "griddata.txt", "70|2.5|12|chest");
            using (frmMain form = Harness.Start())
            {
                // Minimizing hides the window from the taskbar; a double-click on the tray icon
                // brings it back, which makes the window anew.
                form.ShowInTaskbar = false;
                Harness.Call(form, "notifyIcon1_DoubleClick", null, EventArgs.Empty);
                Application.DoEvents();
                Assert.True(form.ShowInTaskbar);
                // One row comes from the file, and loading the file again on restore would push
                // the count past two.
                Assert.Equal(2, Harness.Field<DataGridView>(form, "dataGridDosis").Rows.Count);
                form.Close();
            }
        }

        [Fact]
        public void SettingsDialogSavesOnOkAndTakesChangesBackOnCancel()
        {
            Harness.Settle(true);
            EditUserInDialog("saved", "btnOK");
            Settings.Default.Reload();
            Assert.Equal("saved", Settings.Default.SFTPUser);
            // Settle leaves ArchiveAET alone, so this checks that settings nobody changed are also
            // saved intact.
            Assert.Equal("FTPArchive", Settings.Default.ArchiveAET);

            EditUserInDialog("dropped", "btnCancel");
            // Cancel makes the dialog reload, so the value in memory is back to the saved one
            // without a Reload call here.
            Assert.Equal("saved", Settings.Default.SFTPUser);
        }

        /// <summary>
        /// Changes a setting while the dialog shows it, then closes the dialog with a button.
        /// </summary>
        static void EditUserInDialog(string user, string button)
        {
            using (frmConfig config = new frmConfig())
            {
                Assert.Same(Settings.Default, Harness.Field<PropertyGrid>(config, "propertyGrid1").SelectedObject);
                // Shown fires once the modal loop runs; the handler edits the setting and clicks
                // the button, which closes the dialog and lets ShowDialog return.
                config.Shown += (sender, e) =>
                {
                    Settings.Default.SFTPUser = user;
                    Harness.Field<Button>(config, button).PerformClick();
                };
                config.ShowDialog();
            }
        }
    }
}
