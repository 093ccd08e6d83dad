namespace WelleTro.ZaldaNix
{
    partial class TestCenter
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestCenter));
            this.lbIntroductionText = new System.Windows.Forms.Label();
            this.lbCodeline = new System.Windows.Forms.Label();
            this.tbCodeline = new System.Windows.Forms.TextBox();
            this.gbResult = new System.Windows.Forms.GroupBox();
            this.tbRefNr = new System.Windows.Forms.TextBox();
            this.tbAmount = new System.Windows.Forms.TextBox();
            this.tbAccount = new System.Windows.Forms.TextBox();
            this.lbRefNr = new System.Windows.Forms.Label();
            this.lbAmount = new System.Windows.Forms.Label();
            this.lbAccount = new System.Windows.Forms.Label();
            this.imgCodeline = new System.Windows.Forms.PictureBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgCodeline)).BeginInit();
            this.SuspendLayout();
            // 
            // lbIntroductionText
            // 
            resources.ApplyResources(this.lbIntroductionText, "lbIntroductionText");
            this.lbIntroductionText.Name = "lbIntroductionText";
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
            this.tbCodeline.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCodeline_KeyPress);
            // 
            // gbResult
            // 
            resources.ApplyResources(this.gbResult, "gbResult");
            this.gbResult.Controls.Add(this.tbRefNr);
            this.gbResult.Controls.Add(this.tbAmount);
            this.gbResult.Controls.Add(this.tbAccount);
            this.gbResult.Controls.Add(this.lbRefNr);
            this.gbResult.Controls.Add(this.lbAmount);
            this.gbResult.Controls.Add(this.lbAccount);
            this.gbResult.Name = "gbResult";
            this.gbResult.TabStop = false;
            // 
            // tbRefNr
            // 
            resources.ApplyResources(this.tbRefNr, "tbRefNr");
            this.tbRefNr.Name = "tbRefNr";
            this.tbRefNr.ReadOnly = true;
            this.tbRefNr.TabStop = false;
            // 
            // tbAmount
            // 
            resources.ApplyResources(this.tbAmount, "tbAmount");
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.ReadOnly = true;
            this.tbAmount.TabStop = false;
            // 
            // tbAccount
            // 
            resources.ApplyResources(this.tbAccount, "tbAccount");
            this.tbAccount.Name = "tbAccount";
            this.tbAccount.ReadOnly = true;
            this.tbAccount.TabStop = false;
            // 
            // lbRefNr
            // 
            resources.ApplyResources(this.lbRefNr, "lbRefNr");
            this.lbRefNr.Name = "lbRefNr";
            // 
            // lbAmount
            // 
            resources.ApplyResources(this.lbAmount, "lbAmount");
            this.lbAmount.Name = "lbAmount";
            // 
            // lbAccount
            // 
            resources.ApplyResources(this.lbAccount, "lbAccount");
            this.lbAccount.Name = "lbAccount";
            // 
            // imgCodeline
            // 
            resources.ApplyResources(this.imgCodeline, "imgCodeline");
            this.imgCodeline.Name = "imgCodeline";
            this.imgCodeline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgCodeline.TabStop = false;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // TestCenter
            // 
            // No AcceptButton: Enter ends each scanned code line in tbCodeline.
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.imgCodeline);
            this.Controls.Add(this.gbResult);
            this.Controls.Add(this.tbCodeline);
            this.Controls.Add(this.lbCodeline);
            this.Controls.Add(this.lbIntroductionText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestCenter";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.TopMost = true;
            this.gbResult.ResumeLayout(false);
            this.gbResult.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgCodeline)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbIntroductionText;
        private System.Windows.Forms.Label lbCodeline;
        private System.Windows.Forms.TextBox tbCodeline;
        private System.Windows.Forms.GroupBox gbResult;
        private System.Windows.Forms.Label lbAccount;
        private System.Windows.Forms.Label lbAmount;
        private System.Windows.Forms.Label lbRefNr;
        private System.Windows.Forms.TextBox tbAccount;
        private System.Windows.Forms.TextBox tbAmount;
        private System.Windows.Forms.TextBox tbRefNr;
        private System.Windows.Forms.PictureBox imgCodeline;
        private System.Windows.Forms.Button btnClose;
    }
}
