namespace WelleTro.ZaldaNix
{
    using System.ComponentModel;

    /// <summary>
    /// Represents the setting page of the program.
    /// </summary>
    partial class Settings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Releases all resources used by the System.Windows.Forms.Form.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
#region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pbApply = new System.Windows.Forms.Button();
            this.pbOK = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.timerButtonClicked = new System.Windows.Forms.Timer(this.components);
            this.zaldaNix = new WelleTro.ZaldaNix.ZaldaNix();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.ContextMenuStrip = this.trayMenu;
            // 
            // trayMenu
            // 
            resources.ApplyResources(this.trayMenu, "trayMenu");
            this.trayMenu.Name = "trayMenu";
            // 
            // pbApply
            // 
            resources.ApplyResources(this.pbApply, "pbApply");
            this.pbApply.Name = "pbApply";
            this.pbApply.UseVisualStyleBackColor = true;
            this.pbApply.Click += new System.EventHandler(this.OnApplyClick);
            // 
            // pbOK
            // 
            resources.ApplyResources(this.pbOK, "pbOK");
            this.pbOK.Name = "pbOK";
            this.pbOK.UseVisualStyleBackColor = true;
            this.pbOK.Click += new System.EventHandler(this.OnOKClick);
            // 
            // pbCancel
            // 
            resources.ApplyResources(this.pbCancel, "pbCancel");
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.UseVisualStyleBackColor = true;
            this.pbCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // timerButtonClicked
            // 
            this.timerButtonClicked.Enabled = true;
            this.timerButtonClicked.Interval = 1500;
            this.timerButtonClicked.Tick += new System.EventHandler(this.timerButtonClicked_Tick);
            // 
            // zaldaNix
            // 
            resources.ApplyResources(this.zaldaNix, "zaldaNix");
            this.zaldaNix.Name = "zaldaNix";
            this.zaldaNix.ConnectionStatusChanged += new ConnectionStatusChangedHandler(this.OnConnectionStatusChanged);
            this.zaldaNix.BatteryStatusChanged += new BatteryStatusChangedHandler(this.OnBatteryStatusChanged);
            this.zaldaNix.Load += new System.EventHandler(this.OnZaldaNixLoad);
            // 
            // Settings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.pbApply);
            this.Controls.Add(this.zaldaNix);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Settings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// the NotifyIcon control to display in the tray
        /// </summary>  
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.Button pbApply;
        private System.Windows.Forms.Button pbOK;
        /// <summary>
        /// the context menu strup
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.Button pbCancel;
        private ZaldaNix zaldaNix;
        private System.Windows.Forms.Timer timerButtonClicked;
    }
}
