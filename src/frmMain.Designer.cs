namespace SFTPUploader
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tmrUpload = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.pbar = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGlobalSent = new System.Windows.Forms.TextBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.listViewSentToNodes = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.txtSentToNodes = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.prgForward = new System.Windows.Forms.ProgressBar();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridDosis = new System.Windows.Forms.DataGridView();
            this.colKVP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMAS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDAP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.listViewImages = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.chkAutoApply = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.txtDAP = new System.Windows.Forms.MaskedTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtStatusModify = new System.Windows.Forms.TextBox();
            this.txtMAS = new System.Windows.Forms.MaskedTextBox();
            this.txtKVP = new System.Windows.Forms.MaskedTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.fw = new System.IO.FileSystemWatcher();
            this.tmrSend = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDosis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fw)).BeginInit();
            this.SuspendLayout();
            // 
            // tmrUpload
            // 
            this.tmrUpload.Enabled = true;
            this.tmrUpload.Interval = 5000;
            this.tmrUpload.Tick += new System.EventHandler(this.tmrUpload_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Status:";
            // 
            // txtStatus
            // 
            this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatus.Enabled = false;
            this.txtStatus.Location = new System.Drawing.Point(9, 24);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(485, 13);
            this.txtStatus.TabIndex = 1;
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(556, 110);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 2;
            this.btnStop.Text = "&Close";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Visible = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // pbar
            // 
            this.pbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbar.Location = new System.Drawing.Point(9, 43);
            this.pbar.Name = "pbar";
            this.pbar.Size = new System.Drawing.Size(989, 23);
            this.pbar.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Global sent:";
            // 
            // txtGlobalSent
            // 
            this.txtGlobalSent.BackColor = System.Drawing.SystemColors.Control;
            this.txtGlobalSent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtGlobalSent.Enabled = false;
            this.txtGlobalSent.Location = new System.Drawing.Point(75, 86);
            this.txtGlobalSent.Name = "txtGlobalSent";
            this.txtGlobalSent.Size = new System.Drawing.Size(188, 13);
            this.txtGlobalSent.TabIndex = 5;
            this.txtGlobalSent.Text = "0";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(1021, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 24);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1021, 457);
            this.tabControl1.TabIndex = 8;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.listViewSentToNodes);
            this.tabPage1.Controls.Add(this.txtSentToNodes);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.lblFileName);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.prgForward);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtStatus);
            this.tabPage1.Controls.Add(this.txtGlobalSent);
            this.tabPage1.Controls.Add(this.pbar);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1013, 428);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "SFTP Upload";
            // 
            // listViewSentToNodes
            // 
            this.listViewSentToNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSentToNodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.listViewSentToNodes.FullRowSelect = true;
            this.listViewSentToNodes.GridLines = true;
            this.listViewSentToNodes.Location = new System.Drawing.Point(11, 225);
            this.listViewSentToNodes.MultiSelect = false;
            this.listViewSentToNodes.Name = "listViewSentToNodes";
            this.listViewSentToNodes.Size = new System.Drawing.Size(987, 195);
            this.listViewSentToNodes.TabIndex = 12;
            this.listViewSentToNodes.UseCompatibleStateImageBehavior = false;
            this.listViewSentToNodes.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "File";
            this.columnHeader3.Width = 800;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Status";
            this.columnHeader4.Width = 179;
            // 
            // txtSentToNodes
            // 
            this.txtSentToNodes.BackColor = System.Drawing.SystemColors.Control;
            this.txtSentToNodes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSentToNodes.Enabled = false;
            this.txtSentToNodes.Location = new System.Drawing.Point(77, 206);
            this.txtSentToNodes.Name = "txtSentToNodes";
            this.txtSentToNodes.Size = new System.Drawing.Size(188, 13);
            this.txtSentToNodes.TabIndex = 11;
            this.txtSentToNodes.Text = "0";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 206);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "Global sent:";
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(54, 176);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(67, 13);
            this.lblFileName.TabIndex = 9;
            this.lblFileName.Text = "Starting up...";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "Status:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 114);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(166, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Forward to dicom nodes progress:";
            // 
            // prgForward
            // 
            this.prgForward.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prgForward.Location = new System.Drawing.Point(9, 141);
            this.prgForward.Name = "prgForward";
            this.prgForward.Size = new System.Drawing.Size(989, 23);
            this.prgForward.TabIndex = 7;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.splitContainer1);
            this.tabPage2.Controls.Add(this.button3);
            this.tabPage2.Controls.Add(this.button2);
            this.tabPage2.Controls.Add(this.button1);
            this.tabPage2.Controls.Add(this.chkAutoApply);
            this.tabPage2.Controls.Add(this.btnCancel);
            this.tabPage2.Controls.Add(this.btnApply);
            this.tabPage2.Controls.Add(this.txtDAP);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.txtStatusModify);
            this.tabPage2.Controls.Add(this.txtMAS);
            this.tabPage2.Controls.Add(this.txtKVP);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1013, 428);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Image modification";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(8, 11);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridDosis);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listViewImages);
            this.splitContainer1.Size = new System.Drawing.Size(996, 378);
            this.splitContainer1.SplitterDistance = 332;
            this.splitContainer1.TabIndex = 19;
            // 
            // dataGridDosis
            // 
            this.dataGridDosis.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridDosis.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridDosis.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridDosis.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colKVP,
            this.colMAS,
            this.colDAP,
            this.colComment});
            this.dataGridDosis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridDosis.GridColor = System.Drawing.SystemColors.Control;
            this.dataGridDosis.Location = new System.Drawing.Point(0, 0);
            this.dataGridDosis.Name = "dataGridDosis";
            this.dataGridDosis.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridDosis.Size = new System.Drawing.Size(332, 378);
            this.dataGridDosis.TabIndex = 18;
            this.dataGridDosis.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridDosis_CellValidating);
            this.dataGridDosis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridDosis_KeyDown);
            // 
            // colKVP
            // 
            this.colKVP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = null;
            this.colKVP.DefaultCellStyle = dataGridViewCellStyle2;
            this.colKVP.HeaderText = "kVP";
            this.colKVP.MinimumWidth = 3;
            this.colKVP.Name = "colKVP";
            // 
            // colMAS
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.Format = "N2";
            this.colMAS.DefaultCellStyle = dataGridViewCellStyle3;
            this.colMAS.HeaderText = "mAs";
            this.colMAS.MinimumWidth = 3;
            this.colMAS.Name = "colMAS";
            // 
            // colDAP
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle4.Format = "N2";
            this.colDAP.DefaultCellStyle = dataGridViewCellStyle4;
            this.colDAP.HeaderText = "DAP";
            this.colDAP.MinimumWidth = 3;
            this.colDAP.Name = "colDAP";
            // 
            // colComment
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.colComment.DefaultCellStyle = dataGridViewCellStyle5;
            this.colComment.HeaderText = "Comment";
            this.colComment.Name = "colComment";
            // 
            // listViewImages
            // 
            this.listViewImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewImages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.listViewImages.FullRowSelect = true;
            this.listViewImages.GridLines = true;
            this.listViewImages.Location = new System.Drawing.Point(0, 0);
            this.listViewImages.MultiSelect = false;
            this.listViewImages.Name = "listViewImages";
            this.listViewImages.ShowGroups = false;
            this.listViewImages.Size = new System.Drawing.Size(660, 378);
            this.listViewImages.TabIndex = 17;
            this.listViewImages.UseCompatibleStateImageBehavior = false;
            this.listViewImages.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "File";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Patient name";
            this.columnHeader2.Width = 500;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(477, 11);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(69, 23);
            this.button3.TabIndex = 16;
            this.button3.Text = "Clear";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(303, 11);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(69, 23);
            this.button2.TabIndex = 15;
            this.button2.Text = "Clear";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(129, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(69, 23);
            this.button1.TabIndex = 14;
            this.button1.Text = "Clear";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chkAutoApply
            // 
            this.chkAutoApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.chkAutoApply.AutoSize = true;
            this.chkAutoApply.Location = new System.Drawing.Point(332, 401);
            this.chkAutoApply.Name = "chkAutoApply";
            this.chkAutoApply.Size = new System.Drawing.Size(214, 17);
            this.chkAutoApply.TabIndex = 13;
            this.chkAutoApply.Text = "Auto-apply values for incomming images";
            this.chkAutoApply.UseVisualStyleBackColor = true;
            this.chkAutoApply.Visible = false;
            this.chkAutoApply.CheckedChanged += new System.EventHandler(this.chkAutoApply_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.LightCoral;
            this.btnCancel.Location = new System.Drawing.Point(6, 397);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Do not apply";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.BackColor = System.Drawing.Color.LightGreen;
            this.btnApply.Location = new System.Drawing.Point(929, 395);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // txtDAP
            // 
            this.txtDAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtDAP.ForeColor = System.Drawing.Color.Red;
            this.txtDAP.HidePromptOnLeave = true;
            this.txtDAP.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.txtDAP.Location = new System.Drawing.Point(479, 40);
            this.txtDAP.Name = "txtDAP";
            this.txtDAP.Size = new System.Drawing.Size(67, 44);
            this.txtDAP.TabIndex = 2;
            this.txtDAP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDAP.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label5.Location = new System.Drawing.Point(378, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 37);
            this.label5.TabIndex = 12;
            this.label5.Text = "DAP:";
            this.label5.Visible = false;
            // 
            // txtStatusModify
            // 
            this.txtStatusModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtStatusModify.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatusModify.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatusModify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtStatusModify.Location = new System.Drawing.Point(129, 405);
            this.txtStatusModify.Name = "txtStatusModify";
            this.txtStatusModify.ReadOnly = true;
            this.txtStatusModify.Size = new System.Drawing.Size(417, 13);
            this.txtStatusModify.TabIndex = 11;
            this.txtStatusModify.TabStop = false;
            // 
            // txtMAS
            // 
            this.txtMAS.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMAS.ForeColor = System.Drawing.Color.Red;
            this.txtMAS.HidePromptOnLeave = true;
            this.txtMAS.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.txtMAS.Location = new System.Drawing.Point(305, 40);
            this.txtMAS.Name = "txtMAS";
            this.txtMAS.Size = new System.Drawing.Size(67, 44);
            this.txtMAS.TabIndex = 1;
            this.txtMAS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMAS.Visible = false;
            // 
            // txtKVP
            // 
            this.txtKVP.AllowPromptAsInput = false;
            this.txtKVP.BeepOnError = true;
            this.txtKVP.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtKVP.ForeColor = System.Drawing.Color.Red;
            this.txtKVP.HidePromptOnLeave = true;
            this.txtKVP.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.txtKVP.Location = new System.Drawing.Point(129, 40);
            this.txtKVP.Name = "txtKVP";
            this.txtKVP.Size = new System.Drawing.Size(69, 44);
            this.txtKVP.TabIndex = 0;
            this.txtKVP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtKVP.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label4.Location = new System.Drawing.Point(204, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 37);
            this.label4.TabIndex = 8;
            this.label4.Text = "mAs:";
            this.label4.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.Location = new System.Drawing.Point(34, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 37);
            this.label3.TabIndex = 7;
            this.label3.Text = "kVP:";
            this.label3.Visible = false;
            // 
            // fw
            // 
            this.fw.EnableRaisingEvents = true;
            this.fw.Filter = "*.dcm";
            this.fw.SynchronizingObject = this;
            // 
            // tmrSend
            // 
            this.tmrSend.Enabled = true;
            this.tmrSend.Interval = 10000;
            this.tmrSend.Tick += new System.EventHandler(this.tmrSend_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1021, 481);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "SFTP Uploader";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDosis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Timer tmrUpload;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ProgressBar pbar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGlobalSent;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.IO.FileSystemWatcher fw;
        private System.Windows.Forms.MaskedTextBox txtMAS;
        private System.Windows.Forms.MaskedTextBox txtKVP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MaskedTextBox txtDAP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtStatusModify;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.CheckBox chkAutoApply;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ListView listViewImages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.DataGridView dataGridDosis;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colKVP;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMAS;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDAP;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComment;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ProgressBar prgForward;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtSentToNodes;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ListView listViewSentToNodes;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Timer tmrSend;
    }
}
