using System;
using System.Configuration;
using System.Windows.Forms;
using SFTPUploader.Properties;

namespace SFTPUploader
{
    /// <summary>
    /// Shows every setting. OK saves them; any other close takes back what was changed.
    /// </summary>
    public partial class frmConfig : Form
    {
        public frmConfig()
        {
            InitializeComponent();
            propertyGrid1.SelectedObject = Settings.Default;
            FormClosed += frmConfig_FormClosed;
        }

        void frmConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Mono writes a setting that still holds its default as an empty value; setting
                // each once has all of them written as they are.
                foreach (SettingsProperty property in Settings.Default.Properties)
                    Settings.Default[property.Name] = Settings.Default[property.Name];
                Settings.Default.Save();
            }
            else
                Settings.Default.Reload();
        }
    }
}
