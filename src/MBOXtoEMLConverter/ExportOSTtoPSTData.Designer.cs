namespace MBOXtoEMLConverter
{
    partial class ExportOSTtoPSTData
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOSTtoPSTData));
            this.txtExportPath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lnkExportPath = new System.Windows.Forms.LinkLabel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lnkStatus = new System.Windows.Forms.LinkLabel();
            this.prgbarExport = new System.Windows.Forms.ProgressBar();
            this.lblProcess = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.CountLabel = new System.Windows.Forms.LinkLabel();
            this.lblPSTVersion = new System.Windows.Forms.Label();
            this.cmbPSTVersion = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtExportPath
            // 
            this.txtExportPath.Enabled = false;
            this.txtExportPath.Location = new System.Drawing.Point(11, 16);
            this.txtExportPath.Multiline = true;
            this.txtExportPath.Name = "txtExportPath";
            this.txtExportPath.Size = new System.Drawing.Size(501, 32);
            this.txtExportPath.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.txtExportPath);
            this.groupBox1.Location = new System.Drawing.Point(9, 44);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(605, 56);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(520, 16);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 32);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lnkExportPath
            // 
            this.lnkExportPath.AutoSize = true;
            this.lnkExportPath.BackColor = System.Drawing.Color.Transparent;
            this.lnkExportPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lnkExportPath.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkExportPath.Location = new System.Drawing.Point(13, 28);
            this.lnkExportPath.Name = "lnkExportPath";
            this.lnkExportPath.Size = new System.Drawing.Size(111, 16);
            this.lnkExportPath.TabIndex = 13;
            this.lnkExportPath.TabStop = true;
            this.lnkExportPath.Text = "Destination Path:";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(222, 328);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(120, 40);
            this.btnOk.TabIndex = 14;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(348, 328);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 40);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lnkStatus
            // 
            this.lnkStatus.AutoSize = true;
            this.lnkStatus.BackColor = System.Drawing.Color.Transparent;
            this.lnkStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lnkStatus.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkStatus.Location = new System.Drawing.Point(13, 176);
            this.lnkStatus.Name = "lnkStatus";
            this.lnkStatus.Size = new System.Drawing.Size(48, 16);
            this.lnkStatus.TabIndex = 16;
            this.lnkStatus.TabStop = true;
            this.lnkStatus.Text = "Status:";
            // 
            // prgbarExport
            // 
            this.prgbarExport.Location = new System.Drawing.Point(14, 296);
            this.prgbarExport.Name = "prgbarExport";
            this.prgbarExport.Size = new System.Drawing.Size(600, 18);
            this.prgbarExport.TabIndex = 17;
            // 
            // lblProcess
            // 
            this.lblProcess.BackColor = System.Drawing.Color.Transparent;
            this.lblProcess.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblProcess.Font = new System.Drawing.Font("Segoe UI", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblProcess.Location = new System.Drawing.Point(13, 244);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(601, 49);
            this.lblProcess.TabIndex = 18;
            // 
            // CountLabel
            // 
            this.CountLabel.BackColor = System.Drawing.Color.Transparent;
            this.CountLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CountLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.CountLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.CountLabel.Location = new System.Drawing.Point(14, 199);
            this.CountLabel.Name = "CountLabel";
            this.CountLabel.Size = new System.Drawing.Size(600, 36);
            this.CountLabel.TabIndex = 19;
            this.CountLabel.TabStop = true;
            this.CountLabel.Text = "...";
            // 
            // lblPSTVersion
            // 
            this.lblPSTVersion.AutoSize = true;
            this.lblPSTVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblPSTVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPSTVersion.Location = new System.Drawing.Point(14, 124);
            this.lblPSTVersion.Name = "lblPSTVersion";
            this.lblPSTVersion.Size = new System.Drawing.Size(100, 16);
            this.lblPSTVersion.TabIndex = 20;
            this.lblPSTVersion.Text = "Save As:";
            // 
            // cmbPSTVersion
            // 
            this.cmbPSTVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPSTVersion.FormattingEnabled = true;
            this.cmbPSTVersion.Items.AddRange(new object[] {
            "PST File",
            "EML File",
            "MSG File",
            "HTML File"});
            this.cmbPSTVersion.Location = new System.Drawing.Point(110, 124);
            this.cmbPSTVersion.Name = "cmbPSTVersion";
            this.cmbPSTVersion.Size = new System.Drawing.Size(504, 21);
            this.cmbPSTVersion.TabIndex = 21;
            // 
            // ExportOSTtoPSTData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(626, 379);
            this.ControlBox = false;
            this.Controls.Add(this.cmbPSTVersion);
            this.Controls.Add(this.lblPSTVersion);
            this.Controls.Add(this.CountLabel);
            this.Controls.Add(this.lblProcess);
            this.Controls.Add(this.prgbarExport);
            this.Controls.Add(this.lnkStatus);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lnkExportPath);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportOSTtoPSTData";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Messages";
            this.Load += new System.EventHandler(this.ExportOSTtoPSTData_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportOSTtoPSTData_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtExportPath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.LinkLabel lnkExportPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.LinkLabel lnkStatus;
        private System.Windows.Forms.ProgressBar prgbarExport;
        private System.Windows.Forms.Label lblProcess;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.LinkLabel CountLabel;
        private System.Windows.Forms.Label lblPSTVersion;
        private System.Windows.Forms.ComboBox cmbPSTVersion;
    }
}
