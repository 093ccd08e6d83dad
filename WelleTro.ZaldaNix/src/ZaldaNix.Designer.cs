namespace WelleTro.ZaldaNix
{
    partial class ZaldaNix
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZaldaNix));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbGeneral = new System.Windows.Forms.TabPage();
            this.imgcbReaderType = new System.Windows.Forms.ImageCombox();
            this.gbMisc = new System.Windows.Forms.GroupBox();
            this.checkBoxAutostart = new System.Windows.Forms.CheckBox();
            this.gbMenuLanguage = new System.Windows.Forms.GroupBox();
            this.lbMenuLanguage = new System.Windows.Forms.Label();
            this.cbMenuLanguage = new System.Windows.Forms.ComboBox();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.lbIP = new System.Windows.Forms.Label();
            this.lbModel = new System.Windows.Forms.Label();
            this.tbPayablesSoftware = new System.Windows.Forms.TabPage();
            this.btnHelpSW6 = new System.Windows.Forms.Button();
            this.btnHelpSW5 = new System.Windows.Forms.Button();
            this.btnHelpSW4 = new System.Windows.Forms.Button();
            this.btnHelpSW3 = new System.Windows.Forms.Button();
            this.btnHelpSW2 = new System.Windows.Forms.Button();
            this.btnHelpSW1 = new System.Windows.Forms.Button();
            this.rbPayableSoftware6 = new System.Windows.Forms.RadioButton();
            this.rbPayableSoftware5 = new System.Windows.Forms.RadioButton();
            this.rbPayableSoftware4 = new System.Windows.Forms.RadioButton();
            this.rbPayableSoftware3 = new System.Windows.Forms.RadioButton();
            this.rbPayableSoftware2 = new System.Windows.Forms.RadioButton();
            this.rbPayableSoftware1 = new System.Windows.Forms.RadioButton();
            this.cbPayableSoftware6 = new System.Windows.Forms.ComboBox();
            this.cbPayableSoftware5 = new System.Windows.Forms.ComboBox();
            this.cbPayableSoftware4 = new System.Windows.Forms.ComboBox();
            this.cbPayableSoftware3 = new System.Windows.Forms.ComboBox();
            this.cbPayableSoftware2 = new System.Windows.Forms.ComboBox();
            this.cbPayableSoftware1 = new System.Windows.Forms.ComboBox();
            this.lbPayableSoftwareText = new System.Windows.Forms.Label();
            this.tbLanguage = new System.Windows.Forms.TabPage();
            this.gbSeparator = new System.Windows.Forms.GroupBox();
            this.rbTextNone = new System.Windows.Forms.RadioButton();
            this.rbTextTab = new System.Windows.Forms.RadioButton();
            this.rbTextSpace = new System.Windows.Forms.RadioButton();
            this.rbTextReturn = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.gbReadLanguage = new System.Windows.Forms.GroupBox();
            this.lbReadLanguage = new System.Windows.Forms.Label();
            this.cbReadLanguage = new System.Windows.Forms.ComboBox();
            this.tbReaderSetting = new System.Windows.Forms.TabPage();
            this.gbRight = new System.Windows.Forms.GroupBox();
            this.checkBoxShowOnOk = new System.Windows.Forms.CheckBox();
            this.checkBoxBeepOnOk = new System.Windows.Forms.CheckBox();
            this.gbFalse = new System.Windows.Forms.GroupBox();
            this.txtShowOnError = new System.Windows.Forms.TextBox();
            this.checkBoxTextOnError = new System.Windows.Forms.CheckBox();
            this.checkBoxBeepOnError = new System.Windows.Forms.CheckBox();
            this.checkBoxShowOnError = new System.Windows.Forms.CheckBox();
            this.gbResolution = new System.Windows.Forms.GroupBox();
            this.rb256GS = new System.Windows.Forms.RadioButton();
            this.rb16GS = new System.Windows.Forms.RadioButton();
            this.gbImage = new System.Windows.Forms.GroupBox();
            this.btBrowseDir = new System.Windows.Forms.Button();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.lbImageDir = new System.Windows.Forms.Label();
            this.checkBoxSaveImage = new System.Windows.Forms.CheckBox();
            this.tbMode = new System.Windows.Forms.TabPage();
            this.gbDocument = new System.Windows.Forms.GroupBox();
            this.checkBoxSortDocument = new System.Windows.Forms.CheckBox();
            this.gbOperatingMode = new System.Windows.Forms.GroupBox();
            this.lbALT = new System.Windows.Forms.Label();
            this.lbSHIFT = new System.Windows.Forms.Label();
            this.lbCTRL = new System.Windows.Forms.Label();
            this.cbStartKey = new System.Windows.Forms.ComboBox();
            this.checkBoxALT = new System.Windows.Forms.CheckBox();
            this.checkBoxSHIFT = new System.Windows.Forms.CheckBox();
            this.checkBoxCTRL = new System.Windows.Forms.CheckBox();
            this.lbStartKey = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rbModeContinue = new System.Windows.Forms.RadioButton();
            this.rbModeSingle = new System.Windows.Forms.RadioButton();
            this.rbModeAuto = new System.Windows.Forms.RadioButton();
            this.tbFuncButton = new System.Windows.Forms.TabPage();
            this.gbFuncButton = new System.Windows.Forms.GroupBox();
            this.btnModeRemove = new System.Windows.Forms.Button();
            this.btnModeDown = new System.Windows.Forms.Button();
            this.btnModeUp = new System.Windows.Forms.Button();
            this.btnModeAdd = new System.Windows.Forms.Button();
            this.lbSelectedMode = new System.Windows.Forms.Label();
            this.lbAvailableMode = new System.Windows.Forms.Label();
            this.listBoxSelectedMode = new System.Windows.Forms.ListBox();
            this.listBoxAvailableMode = new System.Windows.Forms.ListBox();
            this.txtInsertText = new System.Windows.Forms.TextBox();
            this.rbButtonModeSwitch = new System.Windows.Forms.RadioButton();
            this.rbButtonInsert = new System.Windows.Forms.RadioButton();
            this.rbButtonEscape = new System.Windows.Forms.RadioButton();
            this.rbButtonBackspace = new System.Windows.Forms.RadioButton();
            this.rbButtonReturn = new System.Windows.Forms.RadioButton();
            this.rbButtonTab = new System.Windows.Forms.RadioButton();
            this.rbButtonNone = new System.Windows.Forms.RadioButton();
            this.lbFuncButton = new System.Windows.Forms.Label();
            this.tbBarcode = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.gbBarcodeSeparator = new System.Windows.Forms.GroupBox();
            this.lbBarcodeSeparator = new System.Windows.Forms.Label();
            this.rbBarcodeNone = new System.Windows.Forms.RadioButton();
            this.rbBarcodeTab = new System.Windows.Forms.RadioButton();
            this.rbBarcodeSpace = new System.Windows.Forms.RadioButton();
            this.rbBarcodeReturn = new System.Windows.Forms.RadioButton();
            this.tbBrowser = new System.Windows.Forms.TabPage();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.tbBluetooth = new System.Windows.Forms.TabPage();
            this.loadingBateryIconBox = new System.Windows.Forms.PictureBox();
            this.lbBatteryState = new System.Windows.Forms.Label();
            this.lbBattery = new System.Windows.Forms.Label();
            this.progressBarBluetooth = new System.Windows.Forms.ProgressBar();
            this.lbActionText0 = new System.Windows.Forms.Label();
            this.lbConnectionText = new System.Windows.Forms.Label();
            this.lbAction3 = new System.Windows.Forms.Label();
            this.lbActionText2 = new System.Windows.Forms.Label();
            this.lbActionText1 = new System.Windows.Forms.Label();
            this.lbBluetoothConnectionState = new System.Windows.Forms.Label();
            this.lbUSBConnectionState = new System.Windows.Forms.Label();
            this.lbBluetoothConnection = new System.Windows.Forms.Label();
            this.lbUSBConnection = new System.Windows.Forms.Label();
            this.lbState = new System.Windows.Forms.Label();
            this.lbIntroductionText = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.timerConnectionState = new System.Windows.Forms.Timer(this.components);
            this.bw = new System.ComponentModel.BackgroundWorker();
            this.tabControl1.SuspendLayout();
            this.tbGeneral.SuspendLayout();
            this.gbMisc.SuspendLayout();
            this.gbMenuLanguage.SuspendLayout();
            this.tbPayablesSoftware.SuspendLayout();
            this.tbLanguage.SuspendLayout();
            this.gbSeparator.SuspendLayout();
            this.gbReadLanguage.SuspendLayout();
            this.tbReaderSetting.SuspendLayout();
            this.gbRight.SuspendLayout();
            this.gbFalse.SuspendLayout();
            this.gbResolution.SuspendLayout();
            this.gbImage.SuspendLayout();
            this.tbMode.SuspendLayout();
            this.gbDocument.SuspendLayout();
            this.gbOperatingMode.SuspendLayout();
            this.tbFuncButton.SuspendLayout();
            this.gbFuncButton.SuspendLayout();
            this.tbBarcode.SuspendLayout();
            this.gbBarcodeSeparator.SuspendLayout();
            this.tbBrowser.SuspendLayout();
            this.tbBluetooth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingBateryIconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tbGeneral);
            this.tabControl1.Controls.Add(this.tbPayablesSoftware);
            this.tabControl1.Controls.Add(this.tbLanguage);
            this.tabControl1.Controls.Add(this.tbReaderSetting);
            this.tabControl1.Controls.Add(this.tbMode);
            this.tabControl1.Controls.Add(this.tbFuncButton);
            this.tabControl1.Controls.Add(this.tbBarcode);
            this.tabControl1.Controls.Add(this.tbBrowser);
            this.tabControl1.Controls.Add(this.tbBluetooth);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.OnTabControlChanged);
            // 
            // tbGeneral
            // 
            resources.ApplyResources(this.tbGeneral, "tbGeneral");
            this.tbGeneral.Controls.Add(this.imgcbReaderType);
            this.tbGeneral.Controls.Add(this.gbMisc);
            this.tbGeneral.Controls.Add(this.gbMenuLanguage);
            this.tbGeneral.Controls.Add(this.tbIP);
            this.tbGeneral.Controls.Add(this.lbIP);
            this.tbGeneral.Controls.Add(this.lbModel);
            this.tbGeneral.Name = "tbGeneral";
            this.tbGeneral.UseVisualStyleBackColor = true;
            // 
            // imgcbReaderType
            // 
            resources.ApplyResources(this.imgcbReaderType, "imgcbReaderType");
            this.imgcbReaderType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.imgcbReaderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.imgcbReaderType.FormattingEnabled = true;
            this.imgcbReaderType.Name = "imgcbReaderType";
            this.imgcbReaderType.SelectedIndexChanged += new System.EventHandler(this.OnReaderTypeChanged);
            // 
            // gbMisc
            // 
            resources.ApplyResources(this.gbMisc, "gbMisc");
            this.gbMisc.Controls.Add(this.checkBoxAutostart);
            this.gbMisc.Name = "gbMisc";
            this.gbMisc.TabStop = false;
            // 
            // checkBoxAutostart
            // 
            resources.ApplyResources(this.checkBoxAutostart, "checkBoxAutostart");
            this.checkBoxAutostart.Name = "checkBoxAutostart";
            this.checkBoxAutostart.UseVisualStyleBackColor = true;
            this.checkBoxAutostart.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // gbMenuLanguage
            // 
            resources.ApplyResources(this.gbMenuLanguage, "gbMenuLanguage");
            this.gbMenuLanguage.Controls.Add(this.lbMenuLanguage);
            this.gbMenuLanguage.Controls.Add(this.cbMenuLanguage);
            this.gbMenuLanguage.Name = "gbMenuLanguage";
            this.gbMenuLanguage.TabStop = false;
            // 
            // lbMenuLanguage
            // 
            resources.ApplyResources(this.lbMenuLanguage, "lbMenuLanguage");
            this.lbMenuLanguage.Name = "lbMenuLanguage";
            // 
            // cbMenuLanguage
            // 
            resources.ApplyResources(this.cbMenuLanguage, "cbMenuLanguage");
            this.cbMenuLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMenuLanguage.FormattingEnabled = true;
            this.cbMenuLanguage.Name = "cbMenuLanguage";
            this.cbMenuLanguage.SelectedIndexChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // tbIP
            // 
            resources.ApplyResources(this.tbIP, "tbIP");
            this.tbIP.Name = "tbIP";
            this.tbIP.TextChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // lbIP
            // 
            resources.ApplyResources(this.lbIP, "lbIP");
            this.lbIP.Name = "lbIP";
            // 
            // lbModel
            // 
            resources.ApplyResources(this.lbModel, "lbModel");
            this.lbModel.Name = "lbModel";
            // 
            // tbPayablesSoftware
            // 
            resources.ApplyResources(this.tbPayablesSoftware, "tbPayablesSoftware");
            this.tbPayablesSoftware.Controls.Add(this.btnHelpSW6);
            this.tbPayablesSoftware.Controls.Add(this.btnHelpSW5);
            this.tbPayablesSoftware.Controls.Add(this.btnHelpSW4);
            this.tbPayablesSoftware.Controls.Add(this.btnHelpSW3);
            this.tbPayablesSoftware.Controls.Add(this.btnHelpSW2);
            this.tbPayablesSoftware.Controls.Add(this.btnHelpSW1);
            this.tbPayablesSoftware.Controls.Add(this.rbPayableSoftware6);
            this.tbPayablesSoftware.Controls.Add(this.rbPayableSoftware5);
            this.tbPayablesSoftware.Controls.Add(this.rbPayableSoftware4);
            this.tbPayablesSoftware.Controls.Add(this.rbPayableSoftware3);
            this.tbPayablesSoftware.Controls.Add(this.rbPayableSoftware2);
            this.tbPayablesSoftware.Controls.Add(this.rbPayableSoftware1);
            this.tbPayablesSoftware.Controls.Add(this.cbPayableSoftware6);
            this.tbPayablesSoftware.Controls.Add(this.cbPayableSoftware5);
            this.tbPayablesSoftware.Controls.Add(this.cbPayableSoftware4);
            this.tbPayablesSoftware.Controls.Add(this.cbPayableSoftware3);
            this.tbPayablesSoftware.Controls.Add(this.cbPayableSoftware2);
            this.tbPayablesSoftware.Controls.Add(this.cbPayableSoftware1);
            this.tbPayablesSoftware.Controls.Add(this.lbPayableSoftwareText);
            this.tbPayablesSoftware.Name = "tbPayablesSoftware";
            this.tbPayablesSoftware.UseVisualStyleBackColor = true;
            // 
            // btnHelpSW6
            // 
            resources.ApplyResources(this.btnHelpSW6, "btnHelpSW6");
            this.btnHelpSW6.Name = "btnHelpSW6";
            this.btnHelpSW6.UseVisualStyleBackColor = true;
            this.btnHelpSW6.Click += new System.EventHandler(this.btnHelpSW6_Click);
            // 
            // btnHelpSW5
            // 
            resources.ApplyResources(this.btnHelpSW5, "btnHelpSW5");
            this.btnHelpSW5.Name = "btnHelpSW5";
            this.btnHelpSW5.UseVisualStyleBackColor = true;
            this.btnHelpSW5.Click += new System.EventHandler(this.btnHelpSW5_Click);
            // 
            // btnHelpSW4
            // 
            resources.ApplyResources(this.btnHelpSW4, "btnHelpSW4");
            this.btnHelpSW4.Name = "btnHelpSW4";
            this.btnHelpSW4.UseVisualStyleBackColor = true;
            this.btnHelpSW4.Click += new System.EventHandler(this.btnHelpSW4_Click);
            // 
            // btnHelpSW3
            // 
            resources.ApplyResources(this.btnHelpSW3, "btnHelpSW3");
            this.btnHelpSW3.Name = "btnHelpSW3";
            this.btnHelpSW3.UseVisualStyleBackColor = true;
            this.btnHelpSW3.Click += new System.EventHandler(this.btnHelpSW3_Click);
            // 
            // btnHelpSW2
            // 
            resources.ApplyResources(this.btnHelpSW2, "btnHelpSW2");
            this.btnHelpSW2.Name = "btnHelpSW2";
            this.btnHelpSW2.UseVisualStyleBackColor = true;
            this.btnHelpSW2.Click += new System.EventHandler(this.btnHelpSW2_Click);
            // 
            // btnHelpSW1
            // 
            resources.ApplyResources(this.btnHelpSW1, "btnHelpSW1");
            this.btnHelpSW1.Name = "btnHelpSW1";
            this.btnHelpSW1.UseVisualStyleBackColor = true;
            this.btnHelpSW1.Click += new System.EventHandler(this.btnHelpSW1_Click);
            // 
            // rbPayableSoftware6
            // 
            resources.ApplyResources(this.rbPayableSoftware6, "rbPayableSoftware6");
            this.rbPayableSoftware6.Name = "rbPayableSoftware6";
            this.rbPayableSoftware6.UseVisualStyleBackColor = true;
            this.rbPayableSoftware6.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbPayableSoftware5
            // 
            resources.ApplyResources(this.rbPayableSoftware5, "rbPayableSoftware5");
            this.rbPayableSoftware5.Name = "rbPayableSoftware5";
            this.rbPayableSoftware5.UseVisualStyleBackColor = true;
            this.rbPayableSoftware5.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbPayableSoftware4
            // 
            resources.ApplyResources(this.rbPayableSoftware4, "rbPayableSoftware4");
            this.rbPayableSoftware4.Name = "rbPayableSoftware4";
            this.rbPayableSoftware4.UseVisualStyleBackColor = true;
            this.rbPayableSoftware4.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbPayableSoftware3
            // 
            resources.ApplyResources(this.rbPayableSoftware3, "rbPayableSoftware3");
            this.rbPayableSoftware3.Name = "rbPayableSoftware3";
            this.rbPayableSoftware3.UseVisualStyleBackColor = true;
            this.rbPayableSoftware3.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbPayableSoftware2
            // 
            resources.ApplyResources(this.rbPayableSoftware2, "rbPayableSoftware2");
            this.rbPayableSoftware2.Name = "rbPayableSoftware2";
            this.rbPayableSoftware2.UseVisualStyleBackColor = true;
            this.rbPayableSoftware2.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbPayableSoftware1
            // 
            resources.ApplyResources(this.rbPayableSoftware1, "rbPayableSoftware1");
            this.rbPayableSoftware1.Checked = true;
            this.rbPayableSoftware1.Name = "rbPayableSoftware1";
            this.rbPayableSoftware1.TabStop = true;
            this.rbPayableSoftware1.UseVisualStyleBackColor = true;
            this.rbPayableSoftware1.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // cbPayableSoftware6
            // 
            resources.ApplyResources(this.cbPayableSoftware6, "cbPayableSoftware6");
            this.cbPayableSoftware6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware6.FormattingEnabled = true;
            this.cbPayableSoftware6.Name = "cbPayableSoftware6";
            this.cbPayableSoftware6.Sorted = true;
            this.cbPayableSoftware6.Tag = "6";
            this.cbPayableSoftware6.SelectedIndexChanged += new System.EventHandler(this.OnPayableSoftwareChanged);
            // 
            // cbPayableSoftware5
            // 
            resources.ApplyResources(this.cbPayableSoftware5, "cbPayableSoftware5");
            this.cbPayableSoftware5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware5.FormattingEnabled = true;
            this.cbPayableSoftware5.Name = "cbPayableSoftware5";
            this.cbPayableSoftware5.Sorted = true;
            this.cbPayableSoftware5.Tag = "5";
            this.cbPayableSoftware5.SelectedIndexChanged += new System.EventHandler(this.OnPayableSoftwareChanged);
            // 
            // cbPayableSoftware4
            // 
            resources.ApplyResources(this.cbPayableSoftware4, "cbPayableSoftware4");
            this.cbPayableSoftware4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware4.FormattingEnabled = true;
            this.cbPayableSoftware4.Name = "cbPayableSoftware4";
            this.cbPayableSoftware4.Sorted = true;
            this.cbPayableSoftware4.Tag = "4";
            this.cbPayableSoftware4.SelectedIndexChanged += new System.EventHandler(this.OnPayableSoftwareChanged);
            // 
            // cbPayableSoftware3
            // 
            resources.ApplyResources(this.cbPayableSoftware3, "cbPayableSoftware3");
            this.cbPayableSoftware3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware3.FormattingEnabled = true;
            this.cbPayableSoftware3.Name = "cbPayableSoftware3";
            this.cbPayableSoftware3.Sorted = true;
            this.cbPayableSoftware3.Tag = "3";
            this.cbPayableSoftware3.SelectedIndexChanged += new System.EventHandler(this.OnPayableSoftwareChanged);
            // 
            // cbPayableSoftware2
            // 
            resources.ApplyResources(this.cbPayableSoftware2, "cbPayableSoftware2");
            this.cbPayableSoftware2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware2.FormattingEnabled = true;
            this.cbPayableSoftware2.Name = "cbPayableSoftware2";
            this.cbPayableSoftware2.Sorted = true;
            this.cbPayableSoftware2.Tag = "2";
            this.cbPayableSoftware2.SelectedIndexChanged += new System.EventHandler(this.OnPayableSoftwareChanged);
            // 
            // cbPayableSoftware1
            // 
            resources.ApplyResources(this.cbPayableSoftware1, "cbPayableSoftware1");
            this.cbPayableSoftware1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayableSoftware1.FormattingEnabled = true;
            this.cbPayableSoftware1.Name = "cbPayableSoftware1";
            this.cbPayableSoftware1.Sorted = true;
            this.cbPayableSoftware1.Tag = "1";
            this.cbPayableSoftware1.SelectedIndexChanged += new System.EventHandler(this.OnPayableSoftwareChanged);
            // 
            // lbPayableSoftwareText
            // 
            resources.ApplyResources(this.lbPayableSoftwareText, "lbPayableSoftwareText");
            this.lbPayableSoftwareText.Name = "lbPayableSoftwareText";
            // 
            // tbLanguage
            // 
            resources.ApplyResources(this.tbLanguage, "tbLanguage");
            this.tbLanguage.Controls.Add(this.gbSeparator);
            this.tbLanguage.Controls.Add(this.gbReadLanguage);
            this.tbLanguage.Name = "tbLanguage";
            this.tbLanguage.UseVisualStyleBackColor = true;
            // 
            // gbSeparator
            // 
            resources.ApplyResources(this.gbSeparator, "gbSeparator");
            this.gbSeparator.Controls.Add(this.rbTextNone);
            this.gbSeparator.Controls.Add(this.rbTextTab);
            this.gbSeparator.Controls.Add(this.rbTextSpace);
            this.gbSeparator.Controls.Add(this.rbTextReturn);
            this.gbSeparator.Controls.Add(this.label1);
            this.gbSeparator.Name = "gbSeparator";
            this.gbSeparator.TabStop = false;
            // 
            // rbTextNone
            // 
            resources.ApplyResources(this.rbTextNone, "rbTextNone");
            this.rbTextNone.Name = "rbTextNone";
            this.rbTextNone.TabStop = true;
            this.rbTextNone.UseVisualStyleBackColor = true;
            this.rbTextNone.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbTextTab
            // 
            resources.ApplyResources(this.rbTextTab, "rbTextTab");
            this.rbTextTab.Name = "rbTextTab";
            this.rbTextTab.TabStop = true;
            this.rbTextTab.UseVisualStyleBackColor = true;
            this.rbTextTab.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbTextSpace
            // 
            resources.ApplyResources(this.rbTextSpace, "rbTextSpace");
            this.rbTextSpace.Name = "rbTextSpace";
            this.rbTextSpace.TabStop = true;
            this.rbTextSpace.UseVisualStyleBackColor = true;
            this.rbTextSpace.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbTextReturn
            // 
            resources.ApplyResources(this.rbTextReturn, "rbTextReturn");
            this.rbTextReturn.Name = "rbTextReturn";
            this.rbTextReturn.TabStop = true;
            this.rbTextReturn.UseVisualStyleBackColor = true;
            this.rbTextReturn.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbReadLanguage
            // 
            resources.ApplyResources(this.gbReadLanguage, "gbReadLanguage");
            this.gbReadLanguage.Controls.Add(this.lbReadLanguage);
            this.gbReadLanguage.Controls.Add(this.cbReadLanguage);
            this.gbReadLanguage.Name = "gbReadLanguage";
            this.gbReadLanguage.TabStop = false;
            // 
            // lbReadLanguage
            // 
            resources.ApplyResources(this.lbReadLanguage, "lbReadLanguage");
            this.lbReadLanguage.Name = "lbReadLanguage";
            // 
            // cbReadLanguage
            // 
            resources.ApplyResources(this.cbReadLanguage, "cbReadLanguage");
            this.cbReadLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReadLanguage.FormattingEnabled = true;
            this.cbReadLanguage.Name = "cbReadLanguage";
            this.cbReadLanguage.Sorted = true;
            this.cbReadLanguage.SelectedIndexChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // tbReaderSetting
            // 
            resources.ApplyResources(this.tbReaderSetting, "tbReaderSetting");
            this.tbReaderSetting.Controls.Add(this.gbRight);
            this.tbReaderSetting.Controls.Add(this.gbFalse);
            this.tbReaderSetting.Controls.Add(this.gbResolution);
            this.tbReaderSetting.Controls.Add(this.gbImage);
            this.tbReaderSetting.Name = "tbReaderSetting";
            this.tbReaderSetting.UseVisualStyleBackColor = true;
            this.tbReaderSetting.Click += new System.EventHandler(this.tbReaderSetting_Click);
            // 
            // gbRight
            // 
            resources.ApplyResources(this.gbRight, "gbRight");
            this.gbRight.Controls.Add(this.checkBoxShowOnOk);
            this.gbRight.Controls.Add(this.checkBoxBeepOnOk);
            this.gbRight.Name = "gbRight";
            this.gbRight.TabStop = false;
            // 
            // checkBoxShowOnOk
            // 
            resources.ApplyResources(this.checkBoxShowOnOk, "checkBoxShowOnOk");
            this.checkBoxShowOnOk.Name = "checkBoxShowOnOk";
            this.checkBoxShowOnOk.UseVisualStyleBackColor = true;
            this.checkBoxShowOnOk.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // checkBoxBeepOnOk
            // 
            resources.ApplyResources(this.checkBoxBeepOnOk, "checkBoxBeepOnOk");
            this.checkBoxBeepOnOk.Name = "checkBoxBeepOnOk";
            this.checkBoxBeepOnOk.TabStop = false;
            this.checkBoxBeepOnOk.UseVisualStyleBackColor = true;
            this.checkBoxBeepOnOk.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // gbFalse
            // 
            resources.ApplyResources(this.gbFalse, "gbFalse");
            this.gbFalse.Controls.Add(this.txtShowOnError);
            this.gbFalse.Controls.Add(this.checkBoxTextOnError);
            this.gbFalse.Controls.Add(this.checkBoxBeepOnError);
            this.gbFalse.Controls.Add(this.checkBoxShowOnError);
            this.gbFalse.Name = "gbFalse";
            this.gbFalse.TabStop = false;
            // 
            // txtShowOnError
            // 
            resources.ApplyResources(this.txtShowOnError, "txtShowOnError");
            this.txtShowOnError.Name = "txtShowOnError";
            this.txtShowOnError.TextChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // checkBoxTextOnError
            // 
            resources.ApplyResources(this.checkBoxTextOnError, "checkBoxTextOnError");
            this.checkBoxTextOnError.Name = "checkBoxTextOnError";
            this.checkBoxTextOnError.UseVisualStyleBackColor = true;
            this.checkBoxTextOnError.CheckedChanged += new System.EventHandler(this.checkBoxTextOnError_CheckedChanged);
            // 
            // checkBoxBeepOnError
            // 
            resources.ApplyResources(this.checkBoxBeepOnError, "checkBoxBeepOnError");
            this.checkBoxBeepOnError.Name = "checkBoxBeepOnError";
            this.checkBoxBeepOnError.TabStop = false;
            this.checkBoxBeepOnError.UseVisualStyleBackColor = true;
            this.checkBoxBeepOnError.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // checkBoxShowOnError
            // 
            resources.ApplyResources(this.checkBoxShowOnError, "checkBoxShowOnError");
            this.checkBoxShowOnError.Name = "checkBoxShowOnError";
            this.checkBoxShowOnError.UseVisualStyleBackColor = true;
            this.checkBoxShowOnError.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // gbResolution
            // 
            resources.ApplyResources(this.gbResolution, "gbResolution");
            this.gbResolution.Controls.Add(this.rb256GS);
            this.gbResolution.Controls.Add(this.rb16GS);
            this.gbResolution.Name = "gbResolution";
            this.gbResolution.TabStop = false;
            // 
            // rb256GS
            // 
            resources.ApplyResources(this.rb256GS, "rb256GS");
            this.rb256GS.Name = "rb256GS";
            this.rb256GS.UseVisualStyleBackColor = true;
            this.rb256GS.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rb16GS
            // 
            resources.ApplyResources(this.rb16GS, "rb16GS");
            this.rb16GS.Checked = true;
            this.rb16GS.Name = "rb16GS";
            this.rb16GS.TabStop = true;
            this.rb16GS.UseVisualStyleBackColor = true;
            this.rb16GS.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // gbImage
            // 
            resources.ApplyResources(this.gbImage, "gbImage");
            this.gbImage.Controls.Add(this.btBrowseDir);
            this.gbImage.Controls.Add(this.tbFile);
            this.gbImage.Controls.Add(this.lbImageDir);
            this.gbImage.Controls.Add(this.checkBoxSaveImage);
            this.gbImage.Name = "gbImage";
            this.gbImage.TabStop = false;
            // 
            // btBrowseDir
            // 
            resources.ApplyResources(this.btBrowseDir, "btBrowseDir");
            this.btBrowseDir.Name = "btBrowseDir";
            this.btBrowseDir.UseVisualStyleBackColor = true;
            this.btBrowseDir.Click += new System.EventHandler(this.OnBrowseDirectory);
            // 
            // tbFile
            // 
            resources.ApplyResources(this.tbFile, "tbFile");
            this.tbFile.Name = "tbFile";
            this.tbFile.ReadOnly = true;
            // 
            // lbImageDir
            // 
            resources.ApplyResources(this.lbImageDir, "lbImageDir");
            this.lbImageDir.Name = "lbImageDir";
            // 
            // checkBoxSaveImage
            // 
            resources.ApplyResources(this.checkBoxSaveImage, "checkBoxSaveImage");
            this.checkBoxSaveImage.Name = "checkBoxSaveImage";
            this.checkBoxSaveImage.UseVisualStyleBackColor = true;
            this.checkBoxSaveImage.CheckedChanged += new System.EventHandler(this.checkBoxSaveImage_CheckedChanged);
            // 
            // tbMode
            // 
            resources.ApplyResources(this.tbMode, "tbMode");
            this.tbMode.Controls.Add(this.gbDocument);
            this.tbMode.Controls.Add(this.gbOperatingMode);
            this.tbMode.Name = "tbMode";
            this.tbMode.UseVisualStyleBackColor = true;
            // 
            // gbDocument
            // 
            resources.ApplyResources(this.gbDocument, "gbDocument");
            this.gbDocument.Controls.Add(this.checkBoxSortDocument);
            this.gbDocument.Name = "gbDocument";
            this.gbDocument.TabStop = false;
            // 
            // checkBoxSortDocument
            // 
            resources.ApplyResources(this.checkBoxSortDocument, "checkBoxSortDocument");
            this.checkBoxSortDocument.Name = "checkBoxSortDocument";
            this.checkBoxSortDocument.UseVisualStyleBackColor = true;
            this.checkBoxSortDocument.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // gbOperatingMode
            // 
            resources.ApplyResources(this.gbOperatingMode, "gbOperatingMode");
            this.gbOperatingMode.Controls.Add(this.lbALT);
            this.gbOperatingMode.Controls.Add(this.lbSHIFT);
            this.gbOperatingMode.Controls.Add(this.lbCTRL);
            this.gbOperatingMode.Controls.Add(this.cbStartKey);
            this.gbOperatingMode.Controls.Add(this.checkBoxALT);
            this.gbOperatingMode.Controls.Add(this.checkBoxSHIFT);
            this.gbOperatingMode.Controls.Add(this.checkBoxCTRL);
            this.gbOperatingMode.Controls.Add(this.lbStartKey);
            this.gbOperatingMode.Controls.Add(this.label4);
            this.gbOperatingMode.Controls.Add(this.label3);
            this.gbOperatingMode.Controls.Add(this.label2);
            this.gbOperatingMode.Controls.Add(this.rbModeContinue);
            this.gbOperatingMode.Controls.Add(this.rbModeSingle);
            this.gbOperatingMode.Controls.Add(this.rbModeAuto);
            this.gbOperatingMode.Name = "gbOperatingMode";
            this.gbOperatingMode.TabStop = false;
            // 
            // lbALT
            // 
            resources.ApplyResources(this.lbALT, "lbALT");
            this.lbALT.Name = "lbALT";
            // 
            // lbSHIFT
            // 
            resources.ApplyResources(this.lbSHIFT, "lbSHIFT");
            this.lbSHIFT.Name = "lbSHIFT";
            // 
            // lbCTRL
            // 
            resources.ApplyResources(this.lbCTRL, "lbCTRL");
            this.lbCTRL.Name = "lbCTRL";
            // 
            // cbStartKey
            // 
            resources.ApplyResources(this.cbStartKey, "cbStartKey");
            this.cbStartKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartKey.FormattingEnabled = true;
            this.cbStartKey.Name = "cbStartKey";
            this.cbStartKey.SelectedIndexChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // checkBoxALT
            // 
            resources.ApplyResources(this.checkBoxALT, "checkBoxALT");
            this.checkBoxALT.Name = "checkBoxALT";
            this.checkBoxALT.UseVisualStyleBackColor = true;
            this.checkBoxALT.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // checkBoxSHIFT
            // 
            resources.ApplyResources(this.checkBoxSHIFT, "checkBoxSHIFT");
            this.checkBoxSHIFT.Name = "checkBoxSHIFT";
            this.checkBoxSHIFT.UseVisualStyleBackColor = true;
            this.checkBoxSHIFT.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // checkBoxCTRL
            // 
            resources.ApplyResources(this.checkBoxCTRL, "checkBoxCTRL");
            this.checkBoxCTRL.Name = "checkBoxCTRL";
            this.checkBoxCTRL.UseVisualStyleBackColor = true;
            this.checkBoxCTRL.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // lbStartKey
            // 
            resources.ApplyResources(this.lbStartKey, "lbStartKey");
            this.lbStartKey.Name = "lbStartKey";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbModeContinue
            // 
            resources.ApplyResources(this.rbModeContinue, "rbModeContinue");
            this.rbModeContinue.Name = "rbModeContinue";
            this.rbModeContinue.UseVisualStyleBackColor = true;
            this.rbModeContinue.CheckedChanged += new System.EventHandler(this.rbModeAuto_CheckedChanged);
            // 
            // rbModeSingle
            // 
            resources.ApplyResources(this.rbModeSingle, "rbModeSingle");
            this.rbModeSingle.Name = "rbModeSingle";
            this.rbModeSingle.UseVisualStyleBackColor = true;
            this.rbModeSingle.CheckedChanged += new System.EventHandler(this.rbModeAuto_CheckedChanged);
            // 
            // rbModeAuto
            // 
            resources.ApplyResources(this.rbModeAuto, "rbModeAuto");
            this.rbModeAuto.Checked = true;
            this.rbModeAuto.Name = "rbModeAuto";
            this.rbModeAuto.TabStop = true;
            this.rbModeAuto.UseVisualStyleBackColor = true;
            this.rbModeAuto.CheckedChanged += new System.EventHandler(this.rbModeAuto_CheckedChanged);
            // 
            // tbFuncButton
            // 
            resources.ApplyResources(this.tbFuncButton, "tbFuncButton");
            this.tbFuncButton.Controls.Add(this.gbFuncButton);
            this.tbFuncButton.Name = "tbFuncButton";
            this.tbFuncButton.UseVisualStyleBackColor = true;
            // 
            // gbFuncButton
            // 
            resources.ApplyResources(this.gbFuncButton, "gbFuncButton");
            this.gbFuncButton.Controls.Add(this.btnModeRemove);
            this.gbFuncButton.Controls.Add(this.btnModeDown);
            this.gbFuncButton.Controls.Add(this.btnModeUp);
            this.gbFuncButton.Controls.Add(this.btnModeAdd);
            this.gbFuncButton.Controls.Add(this.lbSelectedMode);
            this.gbFuncButton.Controls.Add(this.lbAvailableMode);
            this.gbFuncButton.Controls.Add(this.listBoxSelectedMode);
            this.gbFuncButton.Controls.Add(this.listBoxAvailableMode);
            this.gbFuncButton.Controls.Add(this.txtInsertText);
            this.gbFuncButton.Controls.Add(this.rbButtonModeSwitch);
            this.gbFuncButton.Controls.Add(this.rbButtonInsert);
            this.gbFuncButton.Controls.Add(this.rbButtonEscape);
            this.gbFuncButton.Controls.Add(this.rbButtonBackspace);
            this.gbFuncButton.Controls.Add(this.rbButtonReturn);
            this.gbFuncButton.Controls.Add(this.rbButtonTab);
            this.gbFuncButton.Controls.Add(this.rbButtonNone);
            this.gbFuncButton.Controls.Add(this.lbFuncButton);
            this.gbFuncButton.Name = "gbFuncButton";
            this.gbFuncButton.TabStop = false;
            this.gbFuncButton.Leave += new System.EventHandler(this.OnFunctionButtonLeave);
            // 
            // btnModeRemove
            // 
            resources.ApplyResources(this.btnModeRemove, "btnModeRemove");
            this.btnModeRemove.BackgroundImage = global::WelleTro.ZaldaNix.ResourceImageAudio.ArrowLeft;
            this.btnModeRemove.Name = "btnModeRemove";
            this.btnModeRemove.TabStop = false;
            this.btnModeRemove.UseVisualStyleBackColor = true;
            this.btnModeRemove.Click += new System.EventHandler(this.OnModeRemove);
            // 
            // btnModeDown
            // 
            resources.ApplyResources(this.btnModeDown, "btnModeDown");
            this.btnModeDown.BackgroundImage = global::WelleTro.ZaldaNix.ResourceImageAudio.ArrowDown;
            this.btnModeDown.Name = "btnModeDown";
            this.btnModeDown.TabStop = false;
            this.btnModeDown.UseVisualStyleBackColor = true;
            this.btnModeDown.Click += new System.EventHandler(this.OnModeDown);
            // 
            // btnModeUp
            // 
            resources.ApplyResources(this.btnModeUp, "btnModeUp");
            this.btnModeUp.BackgroundImage = global::WelleTro.ZaldaNix.ResourceImageAudio.ArrowUp;
            this.btnModeUp.Name = "btnModeUp";
            this.btnModeUp.TabStop = false;
            this.btnModeUp.UseVisualStyleBackColor = true;
            this.btnModeUp.Click += new System.EventHandler(this.OnModeUp);
            // 
            // btnModeAdd
            // 
            resources.ApplyResources(this.btnModeAdd, "btnModeAdd");
            this.btnModeAdd.BackgroundImage = global::WelleTro.ZaldaNix.ResourceImageAudio.ArrowRight;
            this.btnModeAdd.Name = "btnModeAdd";
            this.btnModeAdd.TabStop = false;
            this.btnModeAdd.UseVisualStyleBackColor = true;
            this.btnModeAdd.Click += new System.EventHandler(this.OnModeAdd);
            // 
            // lbSelectedMode
            // 
            resources.ApplyResources(this.lbSelectedMode, "lbSelectedMode");
            this.lbSelectedMode.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbSelectedMode.Name = "lbSelectedMode";
            // 
            // lbAvailableMode
            // 
            resources.ApplyResources(this.lbAvailableMode, "lbAvailableMode");
            this.lbAvailableMode.Name = "lbAvailableMode";
            // 
            // listBoxSelectedMode
            // 
            resources.ApplyResources(this.listBoxSelectedMode, "listBoxSelectedMode");
            this.listBoxSelectedMode.FormattingEnabled = true;
            this.listBoxSelectedMode.Name = "listBoxSelectedMode";
            this.listBoxSelectedMode.TabStop = false;
            this.listBoxSelectedMode.DoubleClick += new System.EventHandler(this.listBoxSelectedMode_DoubleClick);
            // 
            // listBoxAvailableMode
            // 
            resources.ApplyResources(this.listBoxAvailableMode, "listBoxAvailableMode");
            this.listBoxAvailableMode.FormattingEnabled = true;
            this.listBoxAvailableMode.Name = "listBoxAvailableMode";
            this.listBoxAvailableMode.TabStop = false;
            this.listBoxAvailableMode.DoubleClick += new System.EventHandler(this.listBoxAvailableMode_DoubleClick);
            // 
            // txtInsertText
            // 
            resources.ApplyResources(this.txtInsertText, "txtInsertText");
            this.txtInsertText.Name = "txtInsertText";
            this.txtInsertText.TabStop = false;
            this.txtInsertText.TextChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbButtonModeSwitch
            // 
            resources.ApplyResources(this.rbButtonModeSwitch, "rbButtonModeSwitch");
            this.rbButtonModeSwitch.Name = "rbButtonModeSwitch";
            this.rbButtonModeSwitch.UseVisualStyleBackColor = true;
            this.rbButtonModeSwitch.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // rbButtonInsert
            // 
            resources.ApplyResources(this.rbButtonInsert, "rbButtonInsert");
            this.rbButtonInsert.Name = "rbButtonInsert";
            this.rbButtonInsert.TabStop = true;
            this.rbButtonInsert.UseVisualStyleBackColor = true;
            this.rbButtonInsert.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // rbButtonEscape
            // 
            resources.ApplyResources(this.rbButtonEscape, "rbButtonEscape");
            this.rbButtonEscape.Name = "rbButtonEscape";
            this.rbButtonEscape.TabStop = true;
            this.rbButtonEscape.UseVisualStyleBackColor = true;
            this.rbButtonEscape.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // rbButtonBackspace
            // 
            resources.ApplyResources(this.rbButtonBackspace, "rbButtonBackspace");
            this.rbButtonBackspace.Name = "rbButtonBackspace";
            this.rbButtonBackspace.TabStop = true;
            this.rbButtonBackspace.UseVisualStyleBackColor = true;
            this.rbButtonBackspace.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // rbButtonReturn
            // 
            resources.ApplyResources(this.rbButtonReturn, "rbButtonReturn");
            this.rbButtonReturn.Name = "rbButtonReturn";
            this.rbButtonReturn.TabStop = true;
            this.rbButtonReturn.UseVisualStyleBackColor = true;
            this.rbButtonReturn.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // rbButtonTab
            // 
            resources.ApplyResources(this.rbButtonTab, "rbButtonTab");
            this.rbButtonTab.Name = "rbButtonTab";
            this.rbButtonTab.TabStop = true;
            this.rbButtonTab.UseVisualStyleBackColor = true;
            this.rbButtonTab.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // rbButtonNone
            // 
            resources.ApplyResources(this.rbButtonNone, "rbButtonNone");
            this.rbButtonNone.Name = "rbButtonNone";
            this.rbButtonNone.TabStop = true;
            this.rbButtonNone.UseVisualStyleBackColor = true;
            this.rbButtonNone.CheckedChanged += new System.EventHandler(this.OnFuctionModeChanged);
            // 
            // lbFuncButton
            // 
            resources.ApplyResources(this.lbFuncButton, "lbFuncButton");
            this.lbFuncButton.Name = "lbFuncButton";
            // 
            // tbBarcode
            // 
            resources.ApplyResources(this.tbBarcode, "tbBarcode");
            this.tbBarcode.Controls.Add(this.label5);
            this.tbBarcode.Controls.Add(this.gbBarcodeSeparator);
            this.tbBarcode.Name = "tbBarcode";
            this.tbBarcode.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // gbBarcodeSeparator
            // 
            resources.ApplyResources(this.gbBarcodeSeparator, "gbBarcodeSeparator");
            this.gbBarcodeSeparator.Controls.Add(this.lbBarcodeSeparator);
            this.gbBarcodeSeparator.Controls.Add(this.rbBarcodeNone);
            this.gbBarcodeSeparator.Controls.Add(this.rbBarcodeTab);
            this.gbBarcodeSeparator.Controls.Add(this.rbBarcodeSpace);
            this.gbBarcodeSeparator.Controls.Add(this.rbBarcodeReturn);
            this.gbBarcodeSeparator.Name = "gbBarcodeSeparator";
            this.gbBarcodeSeparator.TabStop = false;
            // 
            // lbBarcodeSeparator
            // 
            resources.ApplyResources(this.lbBarcodeSeparator, "lbBarcodeSeparator");
            this.lbBarcodeSeparator.Name = "lbBarcodeSeparator";
            // 
            // rbBarcodeNone
            // 
            resources.ApplyResources(this.rbBarcodeNone, "rbBarcodeNone");
            this.rbBarcodeNone.Name = "rbBarcodeNone";
            this.rbBarcodeNone.TabStop = true;
            this.rbBarcodeNone.UseVisualStyleBackColor = true;
            this.rbBarcodeNone.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbBarcodeTab
            // 
            resources.ApplyResources(this.rbBarcodeTab, "rbBarcodeTab");
            this.rbBarcodeTab.Name = "rbBarcodeTab";
            this.rbBarcodeTab.TabStop = true;
            this.rbBarcodeTab.UseVisualStyleBackColor = true;
            this.rbBarcodeTab.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbBarcodeSpace
            // 
            resources.ApplyResources(this.rbBarcodeSpace, "rbBarcodeSpace");
            this.rbBarcodeSpace.Name = "rbBarcodeSpace";
            this.rbBarcodeSpace.TabStop = true;
            this.rbBarcodeSpace.UseVisualStyleBackColor = true;
            this.rbBarcodeSpace.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // rbBarcodeReturn
            // 
            resources.ApplyResources(this.rbBarcodeReturn, "rbBarcodeReturn");
            this.rbBarcodeReturn.Name = "rbBarcodeReturn";
            this.rbBarcodeReturn.TabStop = true;
            this.rbBarcodeReturn.UseVisualStyleBackColor = true;
            this.rbBarcodeReturn.CheckedChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // tbBrowser
            // 
            resources.ApplyResources(this.tbBrowser, "tbBrowser");
            this.tbBrowser.Controls.Add(this.webBrowser);
            this.tbBrowser.Name = "tbBrowser";
            this.tbBrowser.UseVisualStyleBackColor = true;
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            // 
            // tbBluetooth
            // 
            resources.ApplyResources(this.tbBluetooth, "tbBluetooth");
            this.tbBluetooth.Controls.Add(this.loadingBateryIconBox);
            this.tbBluetooth.Controls.Add(this.lbBatteryState);
            this.tbBluetooth.Controls.Add(this.lbBattery);
            this.tbBluetooth.Controls.Add(this.progressBarBluetooth);
            this.tbBluetooth.Controls.Add(this.lbActionText0);
            this.tbBluetooth.Controls.Add(this.lbConnectionText);
            this.tbBluetooth.Controls.Add(this.lbAction3);
            this.tbBluetooth.Controls.Add(this.lbActionText2);
            this.tbBluetooth.Controls.Add(this.lbActionText1);
            this.tbBluetooth.Controls.Add(this.lbBluetoothConnectionState);
            this.tbBluetooth.Controls.Add(this.lbUSBConnectionState);
            this.tbBluetooth.Controls.Add(this.lbBluetoothConnection);
            this.tbBluetooth.Controls.Add(this.lbUSBConnection);
            this.tbBluetooth.Controls.Add(this.lbState);
            this.tbBluetooth.Controls.Add(this.lbIntroductionText);
            this.tbBluetooth.Controls.Add(this.btnConnect);
            this.tbBluetooth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbBluetooth.Name = "tbBluetooth";
            this.tbBluetooth.UseVisualStyleBackColor = true;
            // 
            // loadingBateryIconBox
            // 
            resources.ApplyResources(this.loadingBateryIconBox, "loadingBateryIconBox");
            this.loadingBateryIconBox.Image = global::WelleTro.ZaldaNix.ResourceImageAudio.paypen_wifi_battery;
            this.loadingBateryIconBox.Name = "loadingBateryIconBox";
            this.loadingBateryIconBox.TabStop = false;
            // 
            // lbBatteryState
            // 
            resources.ApplyResources(this.lbBatteryState, "lbBatteryState");
            this.lbBatteryState.Name = "lbBatteryState";
            // 
            // lbBattery
            // 
            resources.ApplyResources(this.lbBattery, "lbBattery");
            this.lbBattery.Name = "lbBattery";
            // 
            // progressBarBluetooth
            // 
            resources.ApplyResources(this.progressBarBluetooth, "progressBarBluetooth");
            this.progressBarBluetooth.Name = "progressBarBluetooth";
            this.progressBarBluetooth.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // lbActionText0
            // 
            resources.ApplyResources(this.lbActionText0, "lbActionText0");
            this.lbActionText0.Name = "lbActionText0";
            // 
            // lbConnectionText
            // 
            resources.ApplyResources(this.lbConnectionText, "lbConnectionText");
            this.lbConnectionText.ForeColor = System.Drawing.Color.Green;
            this.lbConnectionText.Name = "lbConnectionText";
            // 
            // lbAction3
            // 
            resources.ApplyResources(this.lbAction3, "lbAction3");
            this.lbAction3.Name = "lbAction3";
            // 
            // lbActionText2
            // 
            resources.ApplyResources(this.lbActionText2, "lbActionText2");
            this.lbActionText2.Name = "lbActionText2";
            // 
            // lbActionText1
            // 
            resources.ApplyResources(this.lbActionText1, "lbActionText1");
            this.lbActionText1.Name = "lbActionText1";
            // 
            // lbBluetoothConnectionState
            // 
            resources.ApplyResources(this.lbBluetoothConnectionState, "lbBluetoothConnectionState");
            this.lbBluetoothConnectionState.Name = "lbBluetoothConnectionState";
            // 
            // lbUSBConnectionState
            // 
            resources.ApplyResources(this.lbUSBConnectionState, "lbUSBConnectionState");
            this.lbUSBConnectionState.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbUSBConnectionState.Name = "lbUSBConnectionState";
            // 
            // lbBluetoothConnection
            // 
            resources.ApplyResources(this.lbBluetoothConnection, "lbBluetoothConnection");
            this.lbBluetoothConnection.Name = "lbBluetoothConnection";
            // 
            // lbUSBConnection
            // 
            resources.ApplyResources(this.lbUSBConnection, "lbUSBConnection");
            this.lbUSBConnection.Name = "lbUSBConnection";
            // 
            // lbState
            // 
            resources.ApplyResources(this.lbState, "lbState");
            this.lbState.Name = "lbState";
            // 
            // lbIntroductionText
            // 
            resources.ApplyResources(this.lbIntroductionText, "lbIntroductionText");
            this.lbIntroductionText.Name = "lbIntroductionText";
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.TabStop = false;
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.OnConnectClick);
            // 
            // timerConnectionState
            // 
            this.timerConnectionState.Enabled = true;
            this.timerConnectionState.Interval = 500;
            this.timerConnectionState.Tick += new System.EventHandler(this.timerConnectionState_Tick);
            // 
            // bw
            // 
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;
            // 
            // ZaldaNix
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "ZaldaNix";
            this.Load += new System.EventHandler(this.OnLoad);
            this.tabControl1.ResumeLayout(false);
            this.tbGeneral.ResumeLayout(false);
            this.tbGeneral.PerformLayout();
            this.gbMisc.ResumeLayout(false);
            this.gbMisc.PerformLayout();
            this.gbMenuLanguage.ResumeLayout(false);
            this.tbPayablesSoftware.ResumeLayout(false);
            this.tbPayablesSoftware.PerformLayout();
            this.tbLanguage.ResumeLayout(false);
            this.gbSeparator.ResumeLayout(false);
            this.gbSeparator.PerformLayout();
            this.gbReadLanguage.ResumeLayout(false);
            this.tbReaderSetting.ResumeLayout(false);
            this.tbReaderSetting.PerformLayout();
            this.gbRight.ResumeLayout(false);
            this.gbRight.PerformLayout();
            this.gbFalse.ResumeLayout(false);
            this.gbFalse.PerformLayout();
            this.gbResolution.ResumeLayout(false);
            this.gbResolution.PerformLayout();
            this.gbImage.ResumeLayout(false);
            this.gbImage.PerformLayout();
            this.tbMode.ResumeLayout(false);
            this.gbDocument.ResumeLayout(false);
            this.gbDocument.PerformLayout();
            this.gbOperatingMode.ResumeLayout(false);
            this.gbOperatingMode.PerformLayout();
            this.tbFuncButton.ResumeLayout(false);
            this.gbFuncButton.ResumeLayout(false);
            this.gbFuncButton.PerformLayout();
            this.tbBarcode.ResumeLayout(false);
            this.gbBarcodeSeparator.ResumeLayout(false);
            this.gbBarcodeSeparator.PerformLayout();
            this.tbBrowser.ResumeLayout(false);
            this.tbBluetooth.ResumeLayout(false);
            this.tbBluetooth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingBateryIconBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbGeneral;
        private System.Windows.Forms.CheckBox checkBoxAutostart;
        private System.Windows.Forms.Label lbModel;
        private System.Windows.Forms.TabPage tbPayablesSoftware;
        private System.Windows.Forms.Label lbPayableSoftwareText;
        private System.Windows.Forms.TabPage tbLanguage;
        private System.Windows.Forms.GroupBox gbReadLanguage;
        private System.Windows.Forms.Label lbReadLanguage;
        private System.Windows.Forms.ComboBox cbReadLanguage;
        private System.Windows.Forms.ComboBox cbPayableSoftware1;
        private System.Windows.Forms.TabPage tbReaderSetting;
        private System.Windows.Forms.TabPage tbMode;
        private System.Windows.Forms.CheckBox checkBoxSaveImage;
        private System.Windows.Forms.GroupBox gbImage;
        private System.Windows.Forms.Label lbImageDir;
        private System.Windows.Forms.TextBox tbFile;
        private System.Windows.Forms.GroupBox gbResolution;
        private System.Windows.Forms.RadioButton rb256GS;
        private System.Windows.Forms.RadioButton rb16GS;
        private System.Windows.Forms.GroupBox gbFalse;
        private System.Windows.Forms.CheckBox checkBoxBeepOnError;
        private System.Windows.Forms.CheckBox checkBoxShowOnError;
        private System.Windows.Forms.GroupBox gbOperatingMode;
        private System.Windows.Forms.RadioButton rbModeContinue;
        private System.Windows.Forms.RadioButton rbModeSingle;
        private System.Windows.Forms.RadioButton rbModeAuto;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbStartKey;
        private System.Windows.Forms.CheckBox checkBoxALT;
        private System.Windows.Forms.CheckBox checkBoxSHIFT;
        private System.Windows.Forms.CheckBox checkBoxCTRL;
        private System.Windows.Forms.Label lbStartKey;
        private System.Windows.Forms.Label lbALT;
        private System.Windows.Forms.Label lbSHIFT;
        private System.Windows.Forms.Label lbCTRL;
        internal System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label lbIP;
        private System.Windows.Forms.Button btBrowseDir;
        private System.Windows.Forms.CheckBox checkBoxShowOnOk;
        private System.Windows.Forms.ComboBox cbPayableSoftware2;
        private System.Windows.Forms.GroupBox gbMenuLanguage;
        private System.Windows.Forms.Label lbMenuLanguage;
        private System.Windows.Forms.ComboBox cbMenuLanguage;
        private System.Windows.Forms.GroupBox gbMisc;
        private System.Windows.Forms.GroupBox gbRight;
        private System.Windows.Forms.CheckBox checkBoxBeepOnOk;
        private System.Windows.Forms.GroupBox gbSeparator;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbTextNone;
        private System.Windows.Forms.RadioButton rbTextTab;
        private System.Windows.Forms.RadioButton rbTextSpace;
        private System.Windows.Forms.RadioButton rbTextReturn;
        private System.Windows.Forms.TabPage tbFuncButton;
        private System.Windows.Forms.TabPage tbBarcode;
        private System.Windows.Forms.GroupBox gbFuncButton;
        private System.Windows.Forms.Label lbFuncButton;
        private System.Windows.Forms.RadioButton rbButtonNone;
        private System.Windows.Forms.RadioButton rbButtonModeSwitch;
        private System.Windows.Forms.RadioButton rbButtonInsert;
        private System.Windows.Forms.RadioButton rbButtonEscape;
        private System.Windows.Forms.RadioButton rbButtonBackspace;
        private System.Windows.Forms.RadioButton rbButtonReturn;
        private System.Windows.Forms.RadioButton rbButtonTab;
        private System.Windows.Forms.TextBox txtInsertText;
        private System.Windows.Forms.ListBox listBoxAvailableMode;
        private System.Windows.Forms.ListBox listBoxSelectedMode;
        private System.Windows.Forms.Button btnModeAdd;
        private System.Windows.Forms.Label lbSelectedMode;
        private System.Windows.Forms.Label lbAvailableMode;
        private System.Windows.Forms.Button btnModeRemove;
        private System.Windows.Forms.Button btnModeDown;
        private System.Windows.Forms.Button btnModeUp;
        private System.Windows.Forms.GroupBox gbBarcodeSeparator;
        private System.Windows.Forms.RadioButton rbBarcodeNone;
        private System.Windows.Forms.RadioButton rbBarcodeTab;
        private System.Windows.Forms.RadioButton rbBarcodeSpace;
        private System.Windows.Forms.RadioButton rbBarcodeReturn;
        private System.Windows.Forms.ComboBox cbPayableSoftware6;
        private System.Windows.Forms.ComboBox cbPayableSoftware5;
        private System.Windows.Forms.ComboBox cbPayableSoftware4;
        private System.Windows.Forms.ComboBox cbPayableSoftware3;
        private System.Windows.Forms.ImageCombox imgcbReaderType;
        private System.Windows.Forms.RadioButton rbPayableSoftware2;
        private System.Windows.Forms.RadioButton rbPayableSoftware1;
        private System.Windows.Forms.RadioButton rbPayableSoftware3;
        private System.Windows.Forms.RadioButton rbPayableSoftware4;
        private System.Windows.Forms.RadioButton rbPayableSoftware5;
        private System.Windows.Forms.RadioButton rbPayableSoftware6;
        private System.Windows.Forms.TabPage tbBrowser;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.GroupBox gbDocument;
        private System.Windows.Forms.CheckBox checkBoxSortDocument;
        private System.Windows.Forms.TabPage tbBluetooth;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lbIntroductionText;
        private System.Windows.Forms.Label lbState;
        private System.Windows.Forms.Label lbBluetoothConnection;
        private System.Windows.Forms.Label lbUSBConnection;
        private System.Windows.Forms.Label lbBluetoothConnectionState;
        private System.Windows.Forms.Label lbUSBConnectionState;
        private System.Windows.Forms.Timer timerConnectionState;
        private System.Windows.Forms.Label lbAction3;
        private System.Windows.Forms.Label lbActionText2;
        private System.Windows.Forms.Label lbActionText1;
        private System.Windows.Forms.Label lbConnectionText;
        private System.Windows.Forms.Button btnHelpSW2;
        private System.Windows.Forms.Button btnHelpSW1;
        private System.Windows.Forms.Button btnHelpSW6;
        private System.Windows.Forms.Button btnHelpSW5;
        private System.Windows.Forms.Button btnHelpSW4;
        private System.Windows.Forms.Button btnHelpSW3;
        private System.Windows.Forms.Label lbActionText0;
        private System.ComponentModel.BackgroundWorker bw;
        private System.Windows.Forms.ProgressBar progressBarBluetooth;
        private System.Windows.Forms.Label lbBatteryState;
        private System.Windows.Forms.Label lbBattery;
        private System.Windows.Forms.PictureBox loadingBateryIconBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbBarcodeSeparator;
        private System.Windows.Forms.TextBox txtShowOnError;
        private System.Windows.Forms.CheckBox checkBoxTextOnError;
    }
}
