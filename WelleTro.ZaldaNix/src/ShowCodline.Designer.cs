namespace WelleTro.ZaldaNix
{
    partial class ShowCodline
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowCodline));
            this.lbInfo = new System.Windows.Forms.Label();
            this.imgCodeline = new System.Windows.Forms.PictureBox();
            this.lbCodeline = new System.Windows.Forms.Label();
            this.tbCodeline = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.imgCodeline)).BeginInit();
            this.SuspendLayout();
            // 
            // lbInfo
            // 
            resources.ApplyResources(this.lbInfo, "lbInfo");
            this.lbInfo.Name = "lbInfo";
            // 
            // imgCodeline
            // 
            resources.ApplyResources(this.imgCodeline, "imgCodeline");
            this.imgCodeline.BackColor = System.Drawing.SystemColors.Window;
            this.imgCodeline.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgCodeline.Name = "imgCodeline";
            this.imgCodeline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgCodeline.TabStop = false;
            // 
            // lbCodeline
            // 
            resources.ApplyResources(this.lbCodeline, "lbCodeline");
            this.lbCodeline.Name = "lbCodeline";
            // 
            // tbCodeline
            // 
            resources.ApplyResources(this.tbCodeline, "tbCodeline");
            this.tbCodeline.Name = "tbCodeline";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ShowCodline
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbCodeline);
            this.Controls.Add(this.lbCodeline);
            this.Controls.Add(this.imgCodeline);
            this.Controls.Add(this.lbInfo);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowCodline";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.imgCodeline)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.PictureBox imgCodeline;
        private System.Windows.Forms.Label lbCodeline;
        private System.Windows.Forms.TextBox tbCodeline;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
