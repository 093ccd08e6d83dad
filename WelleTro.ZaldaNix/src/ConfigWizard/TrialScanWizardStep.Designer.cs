using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    partial class TrialScanWizardStep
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrialScanWizardStep));
            this.btnNext = new System.Windows.Forms.Button();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbIntroductionText = new System.Windows.Forms.Label();
            this.lbTitle2 = new System.Windows.Forms.Label();
            this.lbImportantText = new System.Windows.Forms.Label();
            this.tbCodeline = new System.Windows.Forms.TextBox();
            this.lbCodelinetext = new System.Windows.Forms.Label();
            this.lbArrow = new System.Windows.Forms.Label();
            this.lbGratulationText = new System.Windows.Forms.Label();
            this.lbAccount = new System.Windows.Forms.Label();
            this.lbRefNr = new System.Windows.Forms.Label();
            this.lbAmount = new System.Windows.Forms.Label();
            this.tbAccount = new System.Windows.Forms.TextBox();
            this.tbRefNr = new System.Windows.Forms.TextBox();
            this.tbAmount = new System.Windows.Forms.TextBox();
            this.gbGratulation = new System.Windows.Forms.GroupBox();
            this.imgCodeline = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSkipTrialScan = new System.Windows.Forms.Button();
            this.gbGratulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgCodeline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.Name = "lbTitle";
            // 
            // lbIntroductionText
            // 
            resources.ApplyResources(this.lbIntroductionText, "lbIntroductionText");
            this.lbIntroductionText.Name = "lbIntroductionText";
            // 
            // lbTitle2
            // 
            resources.ApplyResources(this.lbTitle2, "lbTitle2");
            this.lbTitle2.Name = "lbTitle2";
            // 
            // lbImportantText
            // 
            resources.ApplyResources(this.lbImportantText, "lbImportantText");
            this.lbImportantText.Name = "lbImportantText";
            // 
            // tbCodeline
            // 
            resources.ApplyResources(this.tbCodeline, "tbCodeline");
            this.tbCodeline.Name = "tbCodeline";
            this.tbCodeline.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCodeline_KeyPress);
            // 
            // lbCodelinetext
            // 
            resources.ApplyResources(this.lbCodelinetext, "lbCodelinetext");
            this.lbCodelinetext.Name = "lbCodelinetext";
            // 
            // lbArrow
            // 
            resources.ApplyResources(this.lbArrow, "lbArrow");
            this.lbArrow.Name = "lbArrow";
            // 
            // lbGratulationText
            // 
            resources.ApplyResources(this.lbGratulationText, "lbGratulationText");
            this.lbGratulationText.Name = "lbGratulationText";
            // 
            // lbAccount
            // 
            resources.ApplyResources(this.lbAccount, "lbAccount");
            this.lbAccount.Name = "lbAccount";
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
            // tbAccount
            // 
            resources.ApplyResources(this.tbAccount, "tbAccount");
            this.tbAccount.Name = "tbAccount";
            this.tbAccount.ReadOnly = true;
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
            // 
            // gbGratulation
            // 
            resources.ApplyResources(this.gbGratulation, "gbGratulation");
            this.gbGratulation.Controls.Add(this.tbAmount);
            this.gbGratulation.Controls.Add(this.tbRefNr);
            this.gbGratulation.Controls.Add(this.tbAccount);
            this.gbGratulation.Controls.Add(this.lbAmount);
            this.gbGratulation.Controls.Add(this.lbRefNr);
            this.gbGratulation.Controls.Add(this.lbAccount);
            this.gbGratulation.Controls.Add(this.lbGratulationText);
            this.gbGratulation.Name = "gbGratulation";
            this.gbGratulation.TabStop = false;
            // 
            // imgCodeline
            // 
            resources.ApplyResources(this.imgCodeline, "imgCodeline");
            this.imgCodeline.Name = "imgCodeline";
            this.imgCodeline.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Image = ResourceImageAudio.Pfeil;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = ResourceImageAudio.ESR_En;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSkipTrialScan
            // 
            resources.ApplyResources(this.btnSkipTrialScan, "btnSkipTrialScan");
            this.btnSkipTrialScan.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSkipTrialScan.Name = "btnSkipTrialScan";
            this.btnSkipTrialScan.UseVisualStyleBackColor = true;
            this.btnSkipTrialScan.Click += new System.EventHandler(this.btnSkipTrialScan_Click);
            // 
            // TrialScanWizardStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnSkipTrialScan);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbGratulation);
            this.Controls.Add(this.imgCodeline);
            this.Controls.Add(this.lbArrow);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lbCodelinetext);
            this.Controls.Add(this.tbCodeline);
            this.Controls.Add(this.lbImportantText);
            this.Controls.Add(this.lbTitle2);
            this.Controls.Add(this.lbIntroductionText);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.btnNext);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrialScanWizardStep";
            this.ShowIcon = true;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.gbGratulation.ResumeLayout(false);
            this.gbGratulation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgCodeline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbIntroductionText;
        private System.Windows.Forms.Label lbTitle2;
        private System.Windows.Forms.Label lbImportantText;
        private System.Windows.Forms.TextBox tbCodeline;
        private System.Windows.Forms.Label lbCodelinetext;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lbArrow;
        private System.Windows.Forms.PictureBox imgCodeline;
        private System.Windows.Forms.Label lbGratulationText;
        private System.Windows.Forms.Label lbAccount;
        private System.Windows.Forms.Label lbRefNr;
        private System.Windows.Forms.Label lbAmount;
        private System.Windows.Forms.TextBox tbAccount;
        private System.Windows.Forms.TextBox tbRefNr;
        private System.Windows.Forms.TextBox tbAmount;
        private System.Windows.Forms.GroupBox gbGratulation;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSkipTrialScan;
    }
}
