using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    partial class FinalWizardStep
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinalWizardStep));
            this.btnFinish = new System.Windows.Forms.Button();
            this.lbIntroductionTitle = new System.Windows.Forms.Label();
            this.lbIntroductionText = new System.Windows.Forms.Label();
            this.cbPayableSoftware = new System.Windows.Forms.ComboBox();
            this.gbSelection = new System.Windows.Forms.GroupBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lbImportantTitle = new System.Windows.Forms.Label();
            this.lbImportantText = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbExample = new System.Windows.Forms.Label();
            this.lbExampleText = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // lbIntroductionTitle
            // 
            resources.ApplyResources(this.lbIntroductionTitle, "lbIntroductionTitle");
            this.lbIntroductionTitle.Name = "lbIntroductionTitle";
            // 
            // lbIntroductionText
            // 
            resources.ApplyResources(this.lbIntroductionText, "lbIntroductionText");
            this.lbIntroductionText.Name = "lbIntroductionText";
            // 
            // cbPayableSoftware
            // 
            resources.ApplyResources(this.cbPayableSoftware, "cbPayableSoftware");
            this.cbPayableSoftware.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware.FormattingEnabled = true;
            this.cbPayableSoftware.Name = "cbPayableSoftware";
            this.cbPayableSoftware.Sorted = true;
            // 
            // gbSelection
            // 
            resources.ApplyResources(this.gbSelection, "gbSelection");
            this.gbSelection.Controls.Add(this.btnHelp);
            this.gbSelection.Controls.Add(this.cbPayableSoftware);
            this.gbSelection.Name = "gbSelection";
            this.gbSelection.TabStop = false;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lbImportantTitle
            // 
            resources.ApplyResources(this.lbImportantTitle, "lbImportantTitle");
            this.lbImportantTitle.Name = "lbImportantTitle";
            // 
            // lbImportantText
            // 
            resources.ApplyResources(this.lbImportantText, "lbImportantText");
            this.lbImportantText.Name = "lbImportantText";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = ResourceImageAudio.BspDemoBank;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbExample
            // 
            resources.ApplyResources(this.lbExample, "lbExample");
            this.lbExample.Name = "lbExample";
            // 
            // lbExampleText
            // 
            resources.ApplyResources(this.lbExampleText, "lbExampleText");
            this.lbExampleText.Name = "lbExampleText";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FinalWizardStep
            // 
            this.AcceptButton = this.btnFinish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lbExampleText);
            this.Controls.Add(this.lbExample);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lbImportantText);
            this.Controls.Add(this.lbImportantTitle);
            this.Controls.Add(this.gbSelection);
            this.Controls.Add(this.lbIntroductionText);
            this.Controls.Add(this.lbIntroductionTitle);
            this.Controls.Add(this.btnFinish);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FinalWizardStep";
            this.ShowIcon = true;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.gbSelection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Label lbIntroductionTitle;
        private System.Windows.Forms.Label lbIntroductionText;
        private System.Windows.Forms.ComboBox cbPayableSoftware;
        private System.Windows.Forms.GroupBox gbSelection;
        private System.Windows.Forms.Label lbImportantTitle;
        private System.Windows.Forms.Label lbImportantText;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbExample;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lbExampleText;
        private System.Windows.Forms.Button btnCancel;
    }
}
