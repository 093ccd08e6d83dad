namespace WelleTro.ZaldaNix.ConfigWizard
{
    partial class AskBluethoothDesired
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskBluethoothDesired));
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbQuestion = new System.Windows.Forms.Label();
            this.gbOperationMode = new System.Windows.Forms.GroupBox();
            this.rbBluetoothStick = new System.Windows.Forms.RadioButton();
            this.rbUSBCable = new System.Windows.Forms.RadioButton();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbOperationMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.Name = "lbTitle";
            // 
            // lbQuestion
            // 
            resources.ApplyResources(this.lbQuestion, "lbQuestion");
            this.lbQuestion.Name = "lbQuestion";
            // 
            // gbOperationMode
            // 
            resources.ApplyResources(this.gbOperationMode, "gbOperationMode");
            this.gbOperationMode.Controls.Add(this.rbUSBCable);
            this.gbOperationMode.Controls.Add(this.rbBluetoothStick);
            this.gbOperationMode.Name = "gbOperationMode";
            this.gbOperationMode.TabStop = false;
            // 
            // rbBluetoothStick
            // 
            resources.ApplyResources(this.rbBluetoothStick, "rbBluetoothStick");
            this.rbBluetoothStick.Checked = true;
            this.rbBluetoothStick.Name = "rbBluetoothStick";
            this.rbBluetoothStick.TabStop = true;
            this.rbBluetoothStick.UseVisualStyleBackColor = true;
            // 
            // rbUSBCable
            // 
            resources.ApplyResources(this.rbUSBCable, "rbUSBCable");
            this.rbUSBCable.Name = "rbUSBCable";
            this.rbUSBCable.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AskBluethoothDesired
            // 
            this.AcceptButton = this.btnNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.gbOperationMode);
            this.Controls.Add(this.lbQuestion);
            this.Controls.Add(this.lbTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpId = 0;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AskBluethoothDesired";
            this.ShowIcon = true;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.gbOperationMode.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbQuestion;
        private System.Windows.Forms.GroupBox gbOperationMode;
        private System.Windows.Forms.RadioButton rbBluetoothStick;
        private System.Windows.Forms.RadioButton rbUSBCable;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
    }
}
