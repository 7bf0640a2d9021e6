using System;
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
                Settings.Default.Save();
            else
                Settings.Default.Reload();
        }
    }
}
