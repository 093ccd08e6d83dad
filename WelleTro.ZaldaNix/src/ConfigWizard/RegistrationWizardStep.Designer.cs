namespace WelleTro.ZaldaNix.ConfigWizard
{
    partial class RegistrationWizardStep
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationWizardStep));
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbText = new System.Windows.Forms.Label();
            this.lbSerialNumber = new System.Windows.Forms.Label();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnLater = new System.Windows.Forms.Button();
            this.btnNever = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.Name = "lbTitle";
            // 
            // lbText
            // 
            resources.ApplyResources(this.lbText, "lbText");
            this.lbText.Name = "lbText";
            // 
            // lbSerialNumber
            // 
            resources.ApplyResources(this.lbSerialNumber, "lbSerialNumber");
            this.lbSerialNumber.Name = "lbSerialNumber";
            // 
            // btnRegister
            // 
            resources.ApplyResources(this.btnRegister, "btnRegister");
            this.btnRegister.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnLater
            // 
            resources.ApplyResources(this.btnLater, "btnLater");
            this.btnLater.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnLater.Name = "btnLater";
            this.btnLater.UseVisualStyleBackColor = true;
            this.btnLater.Click += new System.EventHandler(this.btnLater_Click);
            // 
            // btnNever
            // 
            resources.ApplyResources(this.btnNever, "btnNever");
            this.btnNever.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnNever.Name = "btnNever";
            this.btnNever.UseVisualStyleBackColor = true;
            this.btnNever.Click += new System.EventHandler(this.btnNever_Click);
            // 
            // RegistrationWizardStep
            // 
            this.AcceptButton = this.btnRegister;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnLater;
            this.Controls.Add(this.btnNever);
            this.Controls.Add(this.btnLater);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.lbSerialNumber);
            this.Controls.Add(this.lbText);
            this.Controls.Add(this.lbTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpId = 0;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrationWizardStep";
            this.ShowIcon = true;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbText;
        private System.Windows.Forms.Label lbSerialNumber;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnLater;
        private System.Windows.Forms.Button btnNever;
    }
}
