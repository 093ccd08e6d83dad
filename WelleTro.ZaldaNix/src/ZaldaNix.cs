/*
 * Lets a user view and edit the settings of a reader device in a tabbed UserControl, and runs the
 * first-start setup dialogs. Loading runs OnLoad, InitializeControl, ReaderTypeChange and
 * InitializeReader in that order. Settings files are read, the lists are filled, and a reader host
 * (CPenHost or GiromatHost) is built and wired to this control's forwarding methods;
 * SetControlValue then copies ReaderContext.Instance into the controls. Edits only raise
 * SettingsChanged: SetSettingsByApply copies the controls back into ReaderContext.Instance and
 * readerSettings, and SaveSettings writes readerSettings out. ReaderContext.Instance is the state
 * every method shares, and most members need the host to exist. A 500 ms timer repaints the
 * connection and battery labels, and a BackgroundWorker runs manual Bluetooth pairing off the UI
 * thread.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WelleTro.ZaldaNix.CPenSDK;
using WelleTro.ZaldaNix.FENDATOR;
using WelleTro.ZaldaNix.Properties;
using WelleTro.Log;
using Gma.UserActivityMonitor;
using System;
using System.Collections.Generic;
using WelleTro.ZaldaNix.ConfigWizard;
using WelleTro.ZaldaNix.Config;
using System.Net;
using System.Text;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;
using System.Resources;

namespace WelleTro.ZaldaNix
{
    public partial class ZaldaNix : UserControl
    {
        #region EventHandler

        /// <summary>
        /// Raised by PenConnectionStatusChanged, which InitializeReader hands to the host as
        /// PenConnectDelegate; the host's connected flag is passed on unchanged.
        /// </summary>
        public event ConnectionStatusChangedHandler ConnectionStatusChanged;

        /// <summary>
        /// Raised by ReaderTypeChange with no arguments. One call can raise it several times: the
        /// wireless first-start flow raises it up to three times, after the USB step, after the
        /// final step, and once more at the end of that branch.
        /// </summary>
        public event ReaderChangedHandler ReaderChanged;

        /// <summary>
        /// Raised by ButtonClicked, which the host calls through PenButtonClickedDelegate.
        /// </summary>
        public event LanguageClickHandler LanguageClick;

        /// <summary>
        /// Raised through FireSettingsChanged by almost every control handler. SetControlValue and
        /// InitializeControl set Checked, Text and SelectedIndex in code, so the event also fires
        /// while stored values are being loaded, not only on user edits.
        /// </summary>
        public event SettingsChangedHandler SettingsChanged;

        /// <summary>
        /// Raised by SwitchLanguage with the culture name before any resource is re-applied.
        /// English and every unmapped choice pass an empty string.
        /// </summary>
        public event UserLanguageChangedHandler UserLanguageChanged;

        /// <summary>
        /// Raised by PenBatteryStatusChanged with the remaining capacity the host reports.
        /// </summary>
        public event BatteryStatusChangedHandler BatteryStatusChanged;

        /// <summary>
        /// Raised by FirstConnection, which the host calls through FirstConnectDelegate.
        /// </summary>
        public event FirstConnectionHandler FirstConnected;

        /// <summary>
        /// Raised by ReadCodelineInTextMode, which the host calls through
        /// CodelineReadInTextModeDelegate.
        /// </summary>
        public event CodelineReadInTextModeHandler CodelineReadInTextMode;

        #endregion EventHandler

        /// <summary>
        /// The reader host built by InitializeReader. It stays null when the configured reader type
        /// is not one of those InitializeControl lists. ReaderTechLanguages, ConnectionStatus and
        /// Close test it for null. SetControlValue, SetReaderTechLanguage, SetKreditorSoftware and
        /// the key hook use it directly, so they need a host first.
        /// </summary>
        private ICCReader iCCReader = null;
        /// <summary>
        /// Set by OnConnectClick when pairing starts and cleared by timerConnectionState_Tick once
        /// pairing has ended. While it is true, the tick skips refreshConnectionState and a click
        /// on the connect button only shows a hint.
        /// </summary>
        bool BackGroundWorkerBusy = false;
        /// <summary>
        /// Cleared by DoWork on the worker thread when pairing returns. The UI thread only reads it
        /// in the timer tick, and that is how the end of pairing reaches the UI.
        /// </summary>
        bool PairBTManualyBusy = false;
        private string imageDir = string.Empty;
        /// <summary>
        /// Created in InitializeControl only when ReaderContext.Instance.LogFileActivated is set.
        /// Its WriteLog method is registered with LogManager as a sink.
        /// </summary>
        private XmlLogWriter xmlLogWriter;
        /// <summary>
        /// The "reader" settings store loaded in InitializeControl. SetSettingsByApply writes every
        /// value into it as a string and SaveSettings persists it, so both need InitializeControl
        /// to have run.
        /// </summary>
        private ReaderSettings readerSettings = null;
        /// <summary>
        /// Loaded from ReaderContext in SetControlValue and changed by the filter the user picks in
        /// OnBrowseDirectory; SetSettingsByApply saves it.
        /// </summary>
        private ImageType imageType = ImageType.TIF;

        public ZaldaNix()
        {
            InitializeComponent();
            // The worker's handlers are attached only after InitializeComponent, because that call
            // creates bw; the designer sets just its progress and cancellation flags.
            bw.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            bw.DoWork += new DoWorkEventHandler(OnDoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnRunWorkCompleted);
        }

        #region public

        /// <summary>
        /// Returns an empty array rather than null when no host exists, so callers can loop over it
        /// without a null check.
        /// </summary>
        public DisplayItem[] ReaderTechLanguages
        {
            get
            {
                // Without a reader host (an unknown reader type) there are no reading modes.
                return iCCReader == null ? new DisplayItem[0] : iCCReader.GetReaderTechLanguages();
            }
        }

        /// <summary>
        /// Passes both arguments to the host unchanged; it needs a non-null iCCReader.
        /// </summary>
        public void SetReaderTechLanguage(bool barcode, String techLanguage)
        {
            iCCReader.SetReaderLanguage(barcode, techLanguage);
        }

        /// <summary>
        /// Forwards to the host; it needs a non-null iCCReader.
        /// </summary>
        public void SetReaderUI_Language()
        {
            iCCReader.SetReaderUILanguage();
        }

        /// <summary>
        /// Makes one payable-software slot current. The host gets the item's Kreditor,
        /// ReaderContext records the slot number, and the slot's radio button is checked, which
        /// raises CheckedChanged and so SettingsChanged. For ComboBoxId 4, rbPayableSoftware4
        /// becomes checked and CurentKrediSw is 4, so the next SetSettingsByApply reads slot 4. An
        /// id outside 1 to 6 is stored but checks no radio button.
        /// </summary>
        public void SetKreditorSoftware(KreditorItem chosenKreditorItem)
        {
            iCCReader.Kreditor = chosenKreditorItem.KreditorValue;
            ReaderContext.Instance.CurentKrediSw = chosenKreditorItem.ComboBoxId;
            switch (chosenKreditorItem.ComboBoxId)
            {
                case 1: rbPayableSoftware1.Checked = true; break;
                case 2: rbPayableSoftware2.Checked = true; break;
                case 3: rbPayableSoftware3.Checked = true; break;
                case 4: rbPayableSoftware4.Checked = true; break;
                case 5: rbPayableSoftware5.Checked = true; break;
                case 6: rbPayableSoftware6.Checked = true; break;
            }
        }

        /// <summary>
        /// Returns false when no host exists. Any exception from the host is shown in a message box
        /// and reported as false, so a failing host shows a box on every read.
        /// </summary>
        public bool ConnectionStatus
        {
            get
            {
                try
                {
                    if (iCCReader != null) { return iCCReader.IsReaderConnected(); }
                    else return false;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(ex.ToString(), MessageBoxIcon.Error);
                    return false;
                }
            }
        }

        /// <summary>
        /// Unloads the host but, unlike InitializeReader, leaves the field and its delegates set.
        /// </summary>
        public void Close()
        {
            if (iCCReader != null)
                this.iCCReader.Unload();
        }
        #endregion public

        #region private

        /// <summary>
        /// Changes the UI language at runtime. It sets the current thread's UI culture so
        /// ComponentResourceManager finds that culture's resources, raises the event, and then
        /// makes the control and all its children re-read their resources.
        /// </summary>
        private void SwitchLanguage(String culture)
        {
            // new CultureInfo("") is the invariant culture, so an empty name selects the neutral
            // resources.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            if (UserLanguageChanged != null)
                UserLanguageChanged(culture);
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZaldaNix));
            // "$this" is the key the designer uses for the control's own properties.
            resources.ApplyResources(this, "$this");
            ApplyResourcesControl(this, resources);
        }

        /// <summary>
        /// Walks the control tree depth first, so children get their resources before their
        /// container. Each control is looked up by its Name, which is the key the designer wrote.
        /// Only controls currently in the tree are reached, so a tab page that
        /// ChangeAtReaderTypeSpecification removed from tabControl1 is not updated by this call.
        /// </summary>
        private void ApplyResourcesControl(Control control, ComponentResourceManager resources)
        {
            foreach (Control c in control.Controls)
            {
                if (c.Controls.Count > 0)
                    ApplyResourcesControl(c, resources);
                resources.ApplyResources(c, c.Name);
            }
        }

        /// <summary>
        /// Chooses the UI culture from one of two sources. A pending LanguageFromCDMenu code wins;
        /// it is copied into ReaderContext.Instance.Language and then cleared, so it applies only
        /// once. Without it, the saved Language is used. For example, "fr" switches to "fr" and
        /// stores UserLanguage.French; the next call finds the code empty and maps French to "fr"
        /// again.
        /// </summary>
        public void ChangeUserLanguage()
        {
            if (ReaderContext.Instance.LanguageFromCDMenu == string.Empty)
            {
                switch (ReaderContext.Instance.Language)
                {
                    case UserLanguage.English:
                        // English maps to the neutral resources, the same as the default case.
                        SwitchLanguage("");
                        break;

                    case UserLanguage.French:
                        SwitchLanguage("fr");
                        break;

                    case UserLanguage.German:
                        SwitchLanguage("de");
                        break;

                    case UserLanguage.Italian:
                        SwitchLanguage("it");
                        break;

                    default:
                        SwitchLanguage("");
                        break;
                }
            }
            else
            {
                if (ReaderContext.Instance.LanguageFromCDMenu == "en")
                {
                    SwitchLanguage("");
                    ReaderContext.Instance.Language = UserLanguage.English;
                }
                else if (ReaderContext.Instance.LanguageFromCDMenu == "fr")
                {
                    SwitchLanguage("fr");
                    ReaderContext.Instance.Language = UserLanguage.French;
                }
                else if (ReaderContext.Instance.LanguageFromCDMenu == "de")
                {
                    SwitchLanguage("de");
                    ReaderContext.Instance.Language = UserLanguage.German;
                }
                else if (ReaderContext.Instance.LanguageFromCDMenu == "it")
                {
                    SwitchLanguage("it");
                    ReaderContext.Instance.Language = UserLanguage.Italian;
                }
                else
                {
                    // An unknown code falls back to the neutral resources but leaves Language
                    // unchanged.
                    SwitchLanguage("");
                }
                ReaderContext.Instance.LanguageFromCDMenu = string.Empty;
            }
        }

        /// <summary>
        /// Fills the lists, loads settings and starts the reader setup once the control loads.
        /// Items are added without clearing the lists first, so a second call adds every entry
        /// again.
        /// </summary>
        public void InitializeControl()
        {
            ReaderType readerType = ReaderType.Undefined;
            try
            {

                readerType = SettingWrapper.WrapGeneralReadertypeSetting(ReaderSettings.GetReaderSettingsFromExePath("general"));

                // The reader type used below comes from this call. If anything in this try block
                // throws, the switch is skipped and the reader list stays empty, so
                // InitializeReader later returns without building a host.
                readerType = SettingWrapper.WrapGeneralSetting(ReaderSettings.GetReaderSettings("general"));

                // This is the same object that SetSettingsByApply updates and SaveSettings writes.
                readerSettings = ReaderSettings.GetReaderSettings("reader");

                ChangeUserLanguage();
                // Image size and colour depth are set before any image is added. ImageComboxItem
                // indexes refer to the order of the Add calls below, so index 2 is the third
                // image; reordering these lines changes the icon of every entry.
                imgcbReaderType.ImageList.ImageSize = new System.Drawing.Size(32, 32);
                imgcbReaderType.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                imgcbReaderType.ImageList.Images.Add(Icons.Icons.PayPen);
                imgcbReaderType.ImageList.Images.Add(Icons.Icons.WPenDesktop);
                imgcbReaderType.ImageList.Images.Add(Icons.Icons.GIROMAT130);
                imgcbReaderType.ImageList.Images.Add(Icons.Icons.GIROMAT130IP);
                imgcbReaderType.ImageList.Images.Add(Icons.Icons.GIROMAT515);

                // Only the configured type enters the list. For a pen type, both pen variants are
                // added, so the only switch possible here is between ReaderType.PayPen and
                // ReaderType.PayPenWireless. An unlisted type shows a message and leaves the list
                // empty.
                switch (readerType)
                {
                    case ReaderType.PayPen:
                    case ReaderType.PayPenWireless:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.PayPen", 0, new ReaderTypeSpecification(ReaderType.PayPen, 64, ReaderGroup.PEN)));
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.PayPen Wireless", 1, new ReaderTypeSpecification(ReaderType.PayPenWireless, 32, ReaderGroup.PEN)));
                        break;

                    case ReaderType.G130IP:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.G130IP", 3, new ReaderTypeSpecification(ReaderType.G130IP, 256, ReaderGroup.GIROMAT, true, false, false)));
                        break;

                    case ReaderType.G130:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.G130", 2, new ReaderTypeSpecification(ReaderType.G130, 128, ReaderGroup.GIROMAT, true, false, false)));
                        break;

                    case ReaderType.G515:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.G515", 4, new ReaderTypeSpecification(ReaderType.G515, 512, ReaderGroup.GIROMAT, true, true, true)));
                        break;
                    case ReaderType.G40:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.G40", 2, new ReaderTypeSpecification(ReaderType.G40, 128, ReaderGroup.GIROMAT, true, false, false)));
                        break;
                    case ReaderType.G150Check:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.G150Check", 2, new ReaderTypeSpecification(ReaderType.G150Check, 1024, ReaderGroup.GIROMAT, false, true, false)));
                        break;

                    case ReaderType.G515CheckCity:
                        imgcbReaderType.Items.Add(new ImageComboxItem("SELLAZA.G515CheckCity", 4, new ReaderTypeSpecification(ReaderType.G515CheckCity, 1024, ReaderGroup.GIROMAT, false, true, true)));
                        break;

                    default:
                        ShowMessageBox(string.Format("Invalid ReaderType {0}", readerType.ToString()), MessageBoxIcon.Information);
                        break;
                }
            }
            catch (FileNotFoundException ex)
            {
                string text = string.Format(Resources.XmlNotExists, ex.FileName);
                MessageBox.Show(text, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.ToString(), MessageBoxIcon.Error);
            }

            // Only these two entries exist. When Language is English or Italian, the
            // FindStringExact below returns -1 and nothing is selected, and SetSettingsByApply
            // then leaves Language as it was.
            cbMenuLanguage.Items.Add(new ComboBoxItem("Français", UserLanguage.French));
            cbMenuLanguage.Items.Add(new ComboBoxItem("Deutsch", UserLanguage.German));


            // cbReadLanguage is Sorted, so it shows these entries alphabetically whatever the add
            // order. Each entry uses the same string as display text and value; SetSettingsByApply
            // stores the value and SetControlValue looks it up with FindStringExact.
            cbReadLanguage.Items.Add(new ComboBoxItem("Bulgarian", "Bulgarian"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Danish", "Danish"));
            cbReadLanguage.Items.Add(new ComboBoxItem("English", "English"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Finnish", "Finnish"));
            cbReadLanguage.Items.Add(new ComboBoxItem("French", "French"));
            cbReadLanguage.Items.Add(new ComboBoxItem("German", "German"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Italian", "Italian"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Indonesian", "Indonesian"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Portuguese", "Portuguese"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Czech", "Czech"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Dutch", "Dutch"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Estonian", "Estonian"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Norwegian", "Norwegian"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Polish", "Polish"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Russian", "Russian"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Spanish", "Spanish"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Swedish", "Swedish"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Turkish", "Turkish"));
            cbReadLanguage.Items.Add(new ComboBoxItem("Ukrainian", "Ukrainian"));

            // Each entry carries its Keys value, which HookManager_KeyDown compares with the
            // pressed key code. SetControlValue and SetSettingsByApply handle the start key as
            // text.
            cbStartKey.Items.Add(new ComboBoxItem("F1", Keys.F1));
            cbStartKey.Items.Add(new ComboBoxItem("F2", Keys.F2));
            cbStartKey.Items.Add(new ComboBoxItem("F3", Keys.F3));
            cbStartKey.Items.Add(new ComboBoxItem("F4", Keys.F4));
            cbStartKey.Items.Add(new ComboBoxItem("F5", Keys.F5));
            cbStartKey.Items.Add(new ComboBoxItem("F6", Keys.F6));
            cbStartKey.Items.Add(new ComboBoxItem("F7", Keys.F7));
            cbStartKey.Items.Add(new ComboBoxItem("F8", Keys.F8));
            cbStartKey.Items.Add(new ComboBoxItem("F9", Keys.F9));
            cbStartKey.Items.Add(new ComboBoxItem("F10", Keys.F10));
            cbStartKey.Items.Add(new ComboBoxItem("F11", Keys.F11));
            cbStartKey.Items.Add(new ComboBoxItem("F12", Keys.F12));

            // The payable-software catalogue is loaded once, and the same Kreditoren array is
            // added to all six slots, so every slot offers the same choices in the same sorted
            // order. If loading fails, a message is shown and the slots stay empty.
            PeReConfig kreditorenFramework = new PeReConfig();
            try
            {
                kreditorenFramework.Load();
                cbPayableSoftware1.Items.AddRange(kreditorenFramework.Kreditoren);
                cbPayableSoftware2.Items.AddRange(kreditorenFramework.Kreditoren);
                cbPayableSoftware3.Items.AddRange(kreditorenFramework.Kreditoren);
                cbPayableSoftware4.Items.AddRange(kreditorenFramework.Kreditoren);
                cbPayableSoftware5.Items.AddRange(kreditorenFramework.Kreditoren);
                cbPayableSoftware6.Items.AddRange(kreditorenFramework.Kreditoren);
                ReaderContext.Instance.KrediSwCfgVersion = kreditorenFramework.CfgVersion;
            }
            catch (FileNotFoundException ex)
            {
                string text = string.Format(Resources.XmlNotExists, ex.FileName);
                MessageBox.Show(text, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.ToString(), MessageBoxIcon.Error);
            }

            // Unknown languages default to the German entry.
            string language = string.Empty;

            switch (ReaderContext.Instance.Language)
            {
                case UserLanguage.English: language = "English"; break;
                case UserLanguage.French: language = "Français"; break;
                case UserLanguage.German: language = "Deutsch"; break;
                case UserLanguage.Italian: language = "Italiano"; break;
                default: language = "Deutsch"; break;
            }

            // Setting SelectedIndex raises SelectedIndexChanged and so SettingsChanged.
            cbMenuLanguage.SelectedIndex = cbMenuLanguage.FindStringExact(language);
            // The reader host is not built here. ReaderTypeChange, two lines below, builds it
            // through InitializeReader, which reads this selection.
            imgcbReaderType.SelectItemByReaderType(ReaderContext.Instance.ReaderType);
            // Runs before ReaderTypeChange, whose SetControlValue step copies
            // ReaderContext.Instance into the controls.
            SettingWrapper.WrapSetting(this.readerSettings);
            ReaderTypeChange();
            // The log directory comes from the settings paths and is created when missing. The
            // writer's WriteLog becomes a LogManager sink, and a start message is written straight
            // away.
            if (ReaderContext.Instance.LogFileActivated) {
                String logfilePath = ReaderSettings.GetSettingsPath("LOG");
                if (!Directory.Exists(logfilePath))
                {
                    Directory.CreateDirectory(logfilePath);
                }

                xmlLogWriter = new XmlLogWriter(logfilePath, "ZaldaNix");
                LogManager.Instance.AddLogSink(xmlLogWriter.WriteLog);
                LogManager.Instance.WriteLogMsg(LogManager.LogLevel.Information, LogManager.LogType.Technical, "Start ZaldaNix");
            }
        }

        /// <summary>
        /// Copies ReaderContext.Instance into the controls. Many assignments fire wired handlers,
        /// so SettingsChanged is raised during the copy. It runs at the end of every
        /// InitializeReader call and needs a host, because it reads the reading modes and may set
        /// the host's Kreditor.
        /// </summary>
        private void SetControlValue()
		{
			string language = string.Empty;
			switch (ReaderContext.Instance.Language)
			{
			case UserLanguage.English:
				language = "English";
				break;
			case UserLanguage.French:
				language = "Français";
				break;
			case UserLanguage.German:
				language = "Deutsch";
				break;
			case UserLanguage.Italian:
				language = "Italiano";
				break;
			default:
				language = "Deutsch";
				break;
			}
			cbMenuLanguage.SelectedIndex = cbMenuLanguage.FindStringExact(language);
			// Entries are named with a fixed prefix plus the ReaderType name, so the lookup
			// rebuilds that text. Without a match, the current selection stays.
			if (imgcbReaderType.FindStringExact(("SELLAZA." + ReaderContext.Instance.ReaderType.ToString())) > -1)
			{
				imgcbReaderType.SelectedIndex = imgcbReaderType.FindStringExact(("SELLAZA." + ReaderContext.Instance.ReaderType.ToString()));
			}
			// A value that is not in the list leaves the previous selection in place; the start
			// key below follows the same rule.
			if (cbReadLanguage.FindStringExact(ReaderContext.Instance.ReadLanguage) > -1)
			{
				cbReadLanguage.SelectedIndex = cbReadLanguage.FindStringExact(ReaderContext.Instance.ReadLanguage);
			}
			if (cbStartKey.FindStringExact(ReaderContext.Instance.StartKey) > -1)
			{
				cbStartKey.SelectedIndex = cbStartKey.FindStringExact(ReaderContext.Instance.StartKey);
			}
			checkBoxAutostart.Checked = ReaderContext.Instance.Autorun;
			checkBoxShowOnOk.Checked = ReaderContext.Instance.CodelineShowOnOK;
			checkBoxBeepOnOk.Checked = ReaderContext.Instance.CodelineBeepOnOK;
			checkBoxShowOnError.Checked = ReaderContext.Instance.CodelineShowOnError;
			checkBoxBeepOnError.Checked = ReaderContext.Instance.CodelineBeepOnError;
			checkBoxTextOnError.Checked = ReaderContext.Instance.CodelineTextOnError;
			txtShowOnError.Text = ReaderContext.Instance.TextOnError;
			checkBoxSaveImage.Checked = ReaderContext.Instance.ImageSave;
			// The enabled state is set explicitly because CheckedChanged fires only when the value
			// actually changes. If the box already held the stored value, its handler would not
			// run.
			if (ReaderContext.Instance.ImageSave)
			{
				EnableImageSaveControls(true);
			}
			else
			{
				EnableImageSaveControls(false);
			}
			checkBoxTextOnError.Checked = ReaderContext.Instance.CodelineTextOnError;
			// Set explicitly for the same reason as the image-save controls above.
			if (ReaderContext.Instance.CodelineTextOnError)
			{
				EnableTextOnErrorControl(true);
			}
			else
			{
				EnableTextOnErrorControl(false);
			}
			checkBoxSortDocument.Checked = ReaderContext.Instance.SortDocument;
			// Called directly so the IP label and box match the selected reader. The handler
			// ignores both arguments, so nulls are fine. It also raises SettingsChanged.
			OnReaderTypeChanged(null, null);
			// The saved image path and format are loaded here. SetSettingsByApply writes imageType
			// back unless the user browses again.
			tbFile.Text = ReaderContext.Instance.ImageDir;
			imageType = ReaderContext.Instance.ImageType;
			// ConnectionStatus is a bit set, and each connection is tested with its own mask. A
			// status holding only the Bluetooth bit gives a red USB label and a green Bluetooth
			// label.
			if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) == (int)ConnectionState.USB)
			{
				lbUSBConnectionState.ForeColor = System.Drawing.Color.Green;
				lbUSBConnectionState.Text = Resources.ConnectionStateOK;
			}
			else
			{
				lbUSBConnectionState.ForeColor = System.Drawing.Color.Red;
				lbUSBConnectionState.Text = Resources.ConnectionStateNotOK;
			}
			if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.Bluetooth) == (int)ConnectionState.Bluetooth)
			{
				lbBluetoothConnectionState.ForeColor = System.Drawing.Color.Green;
				lbBluetoothConnectionState.Text = Resources.ConnectionStateOK;
			}
			else
			{
				lbBluetoothConnectionState.ForeColor = System.Drawing.Color.Red;
				lbBluetoothConnectionState.Text = Resources.ConnectionStateNotOK;
			}
			// The handler is removed before any add, so repeated calls leave at most one
			// subscription. Using -= with a new delegate removes an equal one (same target and
			// method) and does nothing when none is attached. Only the two key modes subscribe, so
			// in AUTO no global key press reaches this control.
			HookManager.KeyDown -= new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
			switch (ReaderContext.Instance.OperatingMode)
			{
			case OperatingMode.AUTO:
				rbModeAuto.Checked = true;
				EnableKeyControls(false);
				break;
			case OperatingMode.SINGLE_KEY:
				rbModeSingle.Checked = true;
				EnableKeyControls(true);
				HookManager.KeyDown += new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
				break;
			case OperatingMode.AUTO_KEY:
				rbModeContinue.Checked = true;
				EnableKeyControls(true);
				HookManager.KeyDown += new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
				break;
			// An unknown mode checks AUTO but leaves the enabled state of the key controls as it
			// was.
			default:
				rbModeAuto.Checked = true;
				break;
			}
			// Any value other than the two listed checks rb16GS, which is also the designer
			// default.
			switch (ReaderContext.Instance.Resolution)
			{
			case ScanMode.GR16DPI200:
				rb16GS.Checked = true;
				break;
			case ScanMode.GR256DPI200:
				rb256GS.Checked = true;
				break;
			default:
				rb16GS.Checked = true;
				break;
			}
			// Checking a radio button here runs OnFuctionModeChanged, which sets the enabled state
			// of the insert-text box and the mode-switch controls. Unknown values fall back to
			// None.
			switch (ReaderContext.Instance.FunctionButton)
			{
			case FunctionButton.None:
				rbButtonNone.Checked = true;
				break;
			case FunctionButton.Tab:
				rbButtonTab.Checked = true;
				break;
			case FunctionButton.Return:
				rbButtonReturn.Checked = true;
				break;
			case FunctionButton.Backspace:
				rbButtonBackspace.Checked = true;
				break;
			case FunctionButton.Escape:
				rbButtonEscape.Checked = true;
				break;
			case FunctionButton.InsertText:
				rbButtonInsert.Checked = true;
				break;
			case FunctionButton.ModeSwitch:
				rbButtonModeSwitch.Checked = true;
				break;
			default:
				rbButtonNone.Checked = true;
				break;
			}
			txtInsertText.Text = ReaderContext.Instance.InsertText;
			// Both lists are rebuilt from the host's reading modes. A mode goes to the selected
			// list when its internal value matches any ModeSwitch entry, ignoring case, and to the
			// available list otherwise. The selected list follows the host's order, not the saved
			// order: for host modes A, B, C and ModeSwitch [c, a], selected is A, C and available
			// is B. A value saved twice is added twice.
			listBoxSelectedMode.Items.Clear();
			listBoxAvailableMode.Items.Clear();
			foreach (DisplayItem displayItem in iCCReader.GetReaderTechLanguages())
			{
				bool isSelected = false;
				foreach (string text in ReaderContext.Instance.ModeSwitch)
				{
					if (string.Compare(text, displayItem.InternalValue, true) == 0)
					{
						listBoxSelectedMode.Items.Add(new ComboBoxItem(displayItem.DisplayValue, displayItem.InternalValue));
						isSelected = true;
					}
				}
				if (!isSelected)
				{
					listBoxAvailableMode.Items.Add(new ComboBoxItem(displayItem.DisplayValue, displayItem.InternalValue));
				}
			}
			// Unknown separator values fall back to None, both here for text and below for
			// barcodes.
			switch (ReaderContext.Instance.TextSeparator)
			{
			case Separator.None:
				rbTextNone.Checked = true;
				break;
			case Separator.Tab:
				rbTextTab.Checked = true;
				break;
			case Separator.Space:
				rbTextSpace.Checked = true;
				break;
			case Separator.Return:
				rbTextReturn.Checked = true;
				break;
			default:
				rbTextNone.Checked = true;
				break;
			}
			switch (ReaderContext.Instance.BarcodeSeparator)
			{
			case Separator.None:
				rbBarcodeNone.Checked = true;
				break;
			case Separator.Tab:
				rbBarcodeTab.Checked = true;
				break;
			case Separator.Space:
				rbBarcodeSpace.Checked = true;
				break;
			case Separator.Return:
				rbBarcodeReturn.Checked = true;
				break;
			default:
				rbBarcodeNone.Checked = true;
				break;
			}
			// Each slot is selected by its saved name when that name is in the list, which also
			// runs OnPayableSoftwareChanged. Only the slot equal to CurentKrediSw also sets the
			// host's Kreditor. With CurentKrediSw 2 and KrediSwName2 found, the host gets slot 2's
			// entry; if that name is missing, the host keeps whatever Kreditor it had.
			if (cbPayableSoftware1.FindStringExact(ReaderContext.Instance.KrediSwName1) > -1)
			{
				cbPayableSoftware1.SelectedIndex = cbPayableSoftware1.FindStringExact(ReaderContext.Instance.KrediSwName1);
				if (ReaderContext.Instance.CurentKrediSw == 1)
				{
					iCCReader.Kreditor = (cbPayableSoftware1.SelectedItem as Kreditor);
				}
			}
			if (cbPayableSoftware2.FindStringExact(ReaderContext.Instance.KrediSwName2) > -1)
			{
				cbPayableSoftware2.SelectedIndex = cbPayableSoftware2.FindStringExact(ReaderContext.Instance.KrediSwName2);
				if (ReaderContext.Instance.CurentKrediSw == 2)
				{
					iCCReader.Kreditor = (cbPayableSoftware2.SelectedItem as Kreditor);
				}
			}
			if (cbPayableSoftware3.FindStringExact(ReaderContext.Instance.KrediSwName3) > -1)
			{
				cbPayableSoftware3.SelectedIndex = cbPayableSoftware3.FindStringExact(ReaderContext.Instance.KrediSwName3);
				if (ReaderContext.Instance.CurentKrediSw == 3)
				{
					iCCReader.Kreditor = (cbPayableSoftware3.SelectedItem as Kreditor);
				}
			}
			if (cbPayableSoftware4.FindStringExact(ReaderContext.Instance.KrediSwName4) > -1)
			{
				cbPayableSoftware4.SelectedIndex = cbPayableSoftware4.FindStringExact(ReaderContext.Instance.KrediSwName4);
				if (ReaderContext.Instance.CurentKrediSw == 4)
				{
					iCCReader.Kreditor = (cbPayableSoftware4.SelectedItem as Kreditor);
				}
			}
			if (cbPayableSoftware5.FindStringExact(ReaderContext.Instance.KrediSwName5) > -1)
			{
				cbPayableSoftware5.SelectedIndex = cbPayableSoftware5.FindStringExact(ReaderContext.Instance.KrediSwName5);
				if (ReaderContext.Instance.CurentKrediSw == 5)
				{
					iCCReader.Kreditor = (cbPayableSoftware5.SelectedItem as Kreditor);
				}
			}
			if (cbPayableSoftware6.FindStringExact(ReaderContext.Instance.KrediSwName6) > -1)
			{
				cbPayableSoftware6.SelectedIndex = cbPayableSoftware6.FindStringExact(ReaderContext.Instance.KrediSwName6);
				if (ReaderContext.Instance.CurentKrediSw == 6)
				{
					iCCReader.Kreditor = (cbPayableSoftware6.SelectedItem as Kreditor);
				}
			}
			// The label's text is used as a format string, with the model name as {0}. The result
			// replaces the text, so a later call changes it again only after the resources have
			// been re-applied.
			lbActionText1.Text = string.Format(lbActionText1.Text, ReaderContext.Instance.Model);
		}

        /// <summary>
        /// Does nothing without a selected reader entry (an unknown reader type). The reader host is
        /// rebuilt only when the type changed or none exists yet; control values are refreshed
        /// every time.
        /// </summary>
        private void InitializeReader()
        {
            ImageComboxItem imageComboxItem = imgcbReaderType.SelectedItem as ImageComboxItem;
            if (imageComboxItem == null)
            {
                return;
            }
            // Tag holds the ReaderTypeSpecification set in InitializeControl.
            ReaderTypeSpecification readerTypeSpecification = (ReaderTypeSpecification)imageComboxItem.Tag;
            ReaderType readerType = readerTypeSpecification.ReaderType;

            // The host is rebuilt when the selected type differs from the stored one or no host
            // exists yet. Otherwise only the control values are refreshed.
            if (readerType != ReaderContext.Instance.ReaderType || iCCReader == null)
            {
                // Runs before ReaderContext.Instance.ReaderType is updated, so the
                // ReaderType.PayPen check inside it still sees the previous type. ReaderTypeChange
                // removes the Bluetooth tab for ReaderType.PayPen again later.
                ChangeAtReaderTypeSpecification(readerTypeSpecification);
                ReaderContext.Instance.ReaderType = readerType;
                ReaderContext.Instance.ProductFlag = readerTypeSpecification.ProductFlag;
                // Model is the entry's display text, which ShowMessageBox uses as its caption.
                ReaderContext.Instance.Model = imageComboxItem.Text;
                ReaderContext.Instance.ReaderGroup = readerTypeSpecification.ReaderGroup;
                ReaderContext.Instance.ProductIcon = imgcbReaderType.GetIconByIndex(imageComboxItem.ImageIndex);
                // The callbacks are detached before Unload. The field is then cleared, so the
                // switch below starts from no host.
                if (this.iCCReader != null)
                {
                    iCCReader.PenConnectDelegate = null;
                    iCCReader.PenButtonClickedDelegate = null;
                    iCCReader.ScanStartDelegate = null;
                    iCCReader.ScanStopDelegate = null;
                    iCCReader.ScanFailedDelegate = null;
                    iCCReader.TextScannedDelegate = null;
                    iCCReader.TextMobileScannedDelegate = null;
                    iCCReader.ShowMessageBoxDelegate = null;
                    iCCReader.ShowImageDelegate = null;
                    iCCReader.CodelineReadInTextModeDelegate = null;

                    iCCReader.Unload();
                    iCCReader = null;
                }
                CDirectWrapper.Initialize();
                // Pen types get CPenHost and the listed device types get GiromatHost. A type not
                // listed leaves iCCReader null, and no callbacks are wired.
                switch (readerType)
                {
                    case ReaderType.PayPen:
                    case ReaderType.PayPenWireless:
                        iCCReader = new CPenHost();
                        break;
                    case ReaderType.G130:
                    case ReaderType.G515:
                    case ReaderType.G150Check:
                    case ReaderType.G515CheckCity:
                    case ReaderType.G40:
                        iCCReader = new GiromatHost();
                        break;
                    case ReaderType.G130IP:
                        // An empty address is replaced with a fixed default before the host is
                        // created.
                        if (ReaderContext.Instance.GiromatIP == string.Empty)
                        {
                            ReaderContext.Instance.GiromatIP = "172.16.1.109";
                        }
                        iCCReader = new GiromatHost();
                        break;
                }

                // Each callback points at a forwarding method of this control; most of these raise
                // the matching public event.
                if (iCCReader != null)
                {
                    iCCReader.PenConnectDelegate = new PenConnectDelegate(PenConnectionStatusChanged);
                    iCCReader.PenButtonClickedDelegate = new PenButtonClickedDelegate(ButtonClicked);
                    iCCReader.ScanStartDelegate = new ScanStartDelegate(ScanStart);
                    iCCReader.ScanStopDelegate = new ScanStopDelegate(ScanStop);
                    iCCReader.ScanFailedDelegate = new ScanFailedDelegate(ScanFailed);
                    iCCReader.TextScannedDelegate = new TextScannedDelegate(TextScanned);
                    iCCReader.TextMobileScannedDelegate = new TextMobileScannedDelegate(TextMobileScanned);
                    iCCReader.ShowMessageBoxDelegate = new ShowMessageBoxDelegate(ShowMessageBox);
                    iCCReader.ShowImageDelegate = new ShowImageDelegate(ShowImage);
                    iCCReader.PenBatteryStatusDelegate = new PenBatteryStatusDelegate(PenBatteryStatusChanged);
                    iCCReader.FirstConnectDelegate = new FirstConnectDelegate(FirstConnection);
                    iCCReader.CodelineReadInTextModeDelegate = new CodelineReadInTextModeDelegate(ReadCodelineInTextMode);
                }
            }
            // Runs whether or not the host was rebuilt. Because of the early return above, an
            // empty reader list skips it.
            SetControlValue();
        }

        /// <summary>
        /// Shows, hides, adds or removes tabs and controls to fit the selected reader. ReaderGroup
        /// decides the language, function-button, barcode and Bluetooth tabs. MultiPayableSoftware
        /// decides slots 2 to 6, HasReadingMode decides the mode tab, and HasSorter decides the
        /// document group. Tabs re-added with Controls.Add go to the end of the tab row, so their
        /// order can differ from the designer's.
        /// </summary>
        private void ChangeAtReaderTypeSpecification(ReaderTypeSpecification readerTypeSpecification)
        {
            if (readerTypeSpecification.ReaderGroup == ReaderGroup.GIROMAT)
            {
                if (tabControl1.Controls.Contains(tbLanguage))
                {
                    tabControl1.Controls.Remove(tbLanguage);
                }

                if (tabControl1.Controls.Contains(tbFuncButton))
                {
                    tabControl1.Controls.Remove(tbFuncButton);
                }

                if (tabControl1.Controls.Contains(tbBarcode))
                {
                    tabControl1.Controls.Remove(tbBarcode);
                }

                if (tabControl1.Controls.Contains(tbBluetooth))
                {
                    tabControl1.Controls.Remove(tbBluetooth);
                }

                // Device readers get the image and resolution groups and slot 1's radio button
                // back.
                checkBoxShowOnOk.Enabled = true;
                gbResolution.Visible = true;
                gbImage.Visible = true;
                rbPayableSoftware1.Visible = true;
            }
            else if (readerTypeSpecification.ReaderGroup == ReaderGroup.PEN)
            {
                // For pens, a fixed help keyword is set here; OnTabControlChanged then sets help
                // per tab.
                ReaderContext.Instance.SetHelpKeyword(this, HelpIdDefines.HID_DerSELLAZAPayPenWireless);
                if (!tabControl1.Controls.Contains(tbLanguage))
                {
                    tabControl1.Controls.Add(tbLanguage);
                }
                if (!tabControl1.Controls.Contains(tbFuncButton))
                {
                    tabControl1.Controls.Add(tbFuncButton);
                }
                if (!tabControl1.Controls.Contains(tbBarcode))
                {
                    tabControl1.Controls.Add(tbBarcode);
                }
                if (!tabControl1.Controls.Contains(tbBluetooth))
                {
                    tabControl1.Controls.Add(tbBluetooth);
                }

                // GetPayableSoftware returns only slot 1 for pen types, so slot 1's radio button
                // is hidden, together with the image and resolution groups.
                checkBoxShowOnOk.Enabled = false;
                gbResolution.Visible = false;
                gbImage.Visible = false;
                rbPayableSoftware1.Visible = false;
                // ReaderType.PayPen has no Bluetooth tab. This reads the stored type, which
                // InitializeReader updates only after this method returns.
                if (ReaderContext.Instance.ReaderType == ReaderType.PayPen && tabControl1.Controls.Contains(tbBluetooth))
                {
                    tabControl1.Controls.Remove(tbBluetooth);
                }
            }

            // Slots 2 to 6 and their help buttons are shown or hidden together; slot 1 is not
            // touched here.
            if (readerTypeSpecification.MultiPayableSoftware == true)
            {
                cbPayableSoftware2.Visible = true;
                rbPayableSoftware2.Visible = true;
                btnHelpSW2.Visible = true;
                cbPayableSoftware3.Visible = true;
                rbPayableSoftware3.Visible = true;
                btnHelpSW3.Visible = true;
                cbPayableSoftware4.Visible = true;
                rbPayableSoftware4.Visible = true;
                btnHelpSW4.Visible = true;
                cbPayableSoftware5.Visible = true;
                rbPayableSoftware5.Visible = true;
                btnHelpSW5.Visible = true;
                cbPayableSoftware6.Visible = true;
                rbPayableSoftware6.Visible = true;
                btnHelpSW6.Visible = true;
            }
            else
            {
                cbPayableSoftware2.Visible = false;
                rbPayableSoftware2.Visible = false;
                btnHelpSW2.Visible = false;
                cbPayableSoftware3.Visible = false;
                rbPayableSoftware3.Visible = false;
                btnHelpSW3.Visible = false;
                cbPayableSoftware4.Visible = false;
                rbPayableSoftware4.Visible = false;
                btnHelpSW4.Visible = false;
                cbPayableSoftware5.Visible = false;
                rbPayableSoftware5.Visible = false;
                btnHelpSW5.Visible = false;
                cbPayableSoftware6.Visible = false;
                rbPayableSoftware6.Visible = false;
                btnHelpSW6.Visible = false;
            }

            // A re-added tbMode also goes to the end of the tab row.
            if (readerTypeSpecification.HasReadingMode)
            {
                if (!tabControl1.Controls.Contains(tbMode))
                {
                    tabControl1.Controls.Add(tbMode);
                }
            }
            else
            {
                if (tabControl1.Controls.Contains(tbMode))
                {
                    tabControl1.Controls.Remove(tbMode);
                }
            }
            if (readerTypeSpecification.HasSorter)
            {
                gbDocument.Enabled = true;
            }
            else
            {
                gbDocument.Enabled = false;
            }

            // The browser tab is removed for every reader type.
            if (tabControl1.Controls.Contains(tbBrowser))
            {
                tabControl1.Controls.Remove(tbBrowser);
            }

            // These two check types get the show-on-OK and show-on-error boxes and the AUTO and
            // SINGLE mode buttons disabled. This step comes after the group branch, so it
            // overrides the checkBoxShowOnOk.Enabled value set there.
            if (readerTypeSpecification.ReaderType == ReaderType.G150Check)
            {
                checkBoxShowOnError.Enabled = false;
                checkBoxShowOnOk.Enabled = false;
                rbModeAuto.Enabled = false;
                rbModeSingle.Enabled = false;
            }

            if (readerTypeSpecification.ReaderType == ReaderType.G515CheckCity)
            {
                checkBoxShowOnError.Enabled = false;
                checkBoxShowOnOk.Enabled = false;
                rbModeAuto.Enabled = false;
                rbModeSingle.Enabled = false;
            }
        }

        /// <summary>
        /// Runs the two Bluetooth dialogs in sequence. The pairing dialog appears only after the
        /// receiver dialog returns OK, and the result is true only when both return OK.
        /// </summary>
        private bool BluetoothSetup()
        {
            bool result = false;
            BTReceiverWizardStep btReceiverWizardStep = new BTReceiverWizardStep();
            btReceiverWizardStep.WindowState = FormWindowState.Normal;
            if (btReceiverWizardStep.ShowDialog() == DialogResult.OK)
            {
                PairingWizardStep pairingWizardStep = new PairingWizardStep();
                pairingWizardStep.WindowState = FormWindowState.Normal;
                if (pairingWizardStep.ShowDialog() == DialogResult.OK)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the setup flow that matches the stored reader type and first-start state, then
        /// builds the host. A wireless pen on a computer other than the stored one, and not told to
        /// skip, gets the full wizard. Device readers not yet set up get the short final wizard.
        /// Every other case goes straight to InitializeReader plus a registration check. Cancelling
        /// any step of the wireless wizard unloads the host and exits the application.
        /// </summary>
        public void ReaderTypeChange()
        {
            // The machine name is saved as ComputerName once setup completes, so copying the
            // settings to another computer starts the wireless wizard there.
            String machine = System.Environment.MachineName;

            if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless && ReaderContext.Instance.ComputerName != machine && ReaderContext.Instance.SkipFirstStart != FirstStartState.NoRun)
            {
                ReaderContext.Instance.FirstStart = FirstStartState.Active;
                // The timer is stopped while the dialogs run. It is started again before the trial
                // scan and at the end of the method.
                timerConnectionState.Enabled = false;
                // InitializeReader runs before the first dialog, so the host exists throughout the
                // wizard.
                InitializeReader();
                tbReaderSetting.Text = ReaderContext.Instance.Model;

                PayPenUSBWizardStep payPenUSBWizardStep = new PayPenUSBWizardStep();
                payPenUSBWizardStep.WindowState = FormWindowState.Normal;
                if (payPenUSBWizardStep.ShowDialog() == DialogResult.OK)
                {
                    if (ReaderChanged != null)
                    {
                        // The reader entry is re-selected only when ReaderChanged has a
                        // subscriber.
                        imgcbReaderType.SelectItemByReaderType(ReaderContext.Instance.ReaderType);
                        ReaderChanged();
                    }

                    // Only an explicit Cancel, or a failed BluetoothSetup after choosing the stick
                    // mode, stops the flow. OK with another mode, or any other dialog result,
                    // continues.
                    bool btConfigOk = true;
                    if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
                    {
                        WelleTro.ZaldaNix.ConfigWizard.AskBluethoothDesired askBluethoothDesired = new WelleTro.ZaldaNix.ConfigWizard.AskBluethoothDesired();
                        askBluethoothDesired.WindowState = FormWindowState.Normal;
                        DialogResult result = askBluethoothDesired.ShowDialog();
                        if (result == DialogResult.OK && askBluethoothDesired.OperationMode == OperationMode.BluetoothStick)
                        {
                            btConfigOk = BluetoothSetup();
                        }
                        else if (result == DialogResult.Cancel)
                        {
                            btConfigOk = false;
                        }
                    }

                    if (btConfigOk)
                    {
                        timerConnectionState.Enabled = true;
                        // TestCenterIsRunning marks the trial-scan dialog as open and is reset
                        // only when that dialog returns OK; on any other result the application
                        // exits.
                        ReaderContext.Instance.TestCenterIsRunning = true;
                        WelleTro.ZaldaNix.ConfigWizard.TrialScanWizardStep trialScanWizardStep = new WelleTro.ZaldaNix.ConfigWizard.TrialScanWizardStep();
                        trialScanWizardStep.WindowState = FormWindowState.Normal;
                        if (trialScanWizardStep.ShowDialog() == DialogResult.OK)
                        {
                            ReaderContext.Instance.TestCenterIsRunning = false;
                            WelleTro.ZaldaNix.ConfigWizard.FinalWizardStep finalWizardStep = new WelleTro.ZaldaNix.ConfigWizard.FinalWizardStep();
                            finalWizardStep.WindowState = FormWindowState.Normal;
                            if (finalWizardStep.ShowDialog() == DialogResult.OK)
                            {
                                if (ReaderChanged != null)
                                {
                                    ReaderChanged();
                                }
                                if (ReaderContext.Instance.ReaderType == ReaderType.PayPen && tabControl1.Controls.Contains(tbBluetooth))
                                {
                                    tabControl1.Controls.Remove(tbBluetooth);
                                }

                                // Registration is offered here when the web check does not confirm
                                // it.
                                if (!GetIsPayPenRegistredFromWeb())
                                {
                                    RegisterPayPen();
                                }

                                // Marking the first start Done and storing this machine's name
                                // keeps the wizard from running again on this computer. The
                                // settings are then applied and written at once.
                                ReaderContext.Instance.FirstStart = FirstStartState.Done;
                                ReaderContext.Instance.ComputerName = machine;
                                this.SetSettingsByApply();
                                this.SaveSettings();
                            }
                            else
                            {
                                if (iCCReader != null)
                                {
                                    iCCReader.Unload();
                                }
                                // Application.Exit asks the message loops to close but still
                                // returns, so the return stops the rest of this method, including
                                // the timer restart at the end.
                                Application.Exit();
                                return;
                            }
                        }
                        else
                        {
                            if (iCCReader != null)
                            {
                                iCCReader.Unload();
                            }
                            Application.Exit();
                            return;
                        }
                    }
                    else
                    {
                        if (iCCReader != null)
                        {
                            iCCReader.Unload();
                        }
                        Application.Exit();
                        return;
                    }
                }
                else
                {
                    if (iCCReader != null)
                    {
                        iCCReader.Unload();
                    }
                    Application.Exit();
                    return;
                }
                if (ReaderChanged != null)
                {
                    ReaderChanged();
                }
            }
            else
            {
                if (ReaderContext.Instance.ReaderType == ReaderType.G130IP && ReaderContext.Instance.FirstStart != FirstStartState.Done)
                {
                    ReaderContext.Instance.FirstStart = FirstStartState.Active;
                    // For ReaderType.G130IP, the address dialog and the final dialog run with
                    // their results ignored; InitializeReader runs between them.
                    WelleTro.ZaldaNix.ConfigWizard.G130IPAddressWizardStep g130IPAddressWizardStep = new WelleTro.ZaldaNix.ConfigWizard.G130IPAddressWizardStep();
                    g130IPAddressWizardStep.ShowDialog();
                    InitializeReader();
                    WelleTro.ZaldaNix.ConfigWizard.FinalWizardStep finalWizardStep = new WelleTro.ZaldaNix.ConfigWizard.FinalWizardStep();
                    finalWizardStep.WindowState = FormWindowState.Normal;
                    finalWizardStep.ShowDialog();
                    if (ReaderChanged != null)
                    {
                        ReaderChanged();
                    }
                }
                else if ((ReaderContext.Instance.ReaderType == ReaderType.G130 || ReaderContext.Instance.ReaderType == ReaderType.G515) && ReaderContext.Instance.FirstStart != FirstStartState.Done)
                {
                    // G130 and G515 skip the address step and show only the final dialog followed
                    // by a splash screen.
                    ReaderContext.Instance.FirstStart = FirstStartState.Active;
                    InitializeReader();
                    WelleTro.ZaldaNix.ConfigWizard.FinalWizardStep finalWizardStep = new WelleTro.ZaldaNix.ConfigWizard.FinalWizardStep();
                    finalWizardStep.WindowState = FormWindowState.Normal;
                    finalWizardStep.ShowDialog();
                    WelleTro.ZaldaNix.CPenSDK.SplashScreen.ShowSplashScreen();
                    // The sleep runs on the UI thread, so the control does not repaint until the
                    // splash closes.
                    Thread.Sleep(1750);
                    WelleTro.ZaldaNix.CPenSDK.SplashScreen.CloseForm();
                    if (ReaderChanged != null) ReaderChanged();
                }
                else
                {
                    InitializeReader();

                    // Registration is asked again every ten days. The date saved by RegisterPayPen
                    // is parsed; if parsing fails it counts as today, so there is no prompt this
                    // time. If the user was last asked on the 1st, the prompt can return on the
                    // 11th. The web check runs on each start while the status is not
                    // RegistrationOk, before the date is looked at. RegistrationNever stops the
                    // prompt.
                    DateTime today = DateTime.Today;
                    DateTime lastQuestionDate;
                    if (!DateTime.TryParse(ReaderContext.Instance.LastRegistrationQuestionDate, out lastQuestionDate))
                    {
                        lastQuestionDate = DateTime.Today;
                    }

                    if (ReaderContext.Instance.RegistrationStatus != RegistrationState.RegistrationOk)
                    {
                        if (!GetIsPayPenRegistredFromWeb())
                        {
                            if (ReaderContext.Instance.RegistrationStatus != RegistrationState.RegistrationNever && today >= lastQuestionDate.AddDays(10))
                            {
                                RegisterPayPen();
                            }
                        }
                    }
                }

                // Readers other than the wireless pen finish their first start here. For a
                // wireless pen reaching this branch, the Bluetooth tab is put back if it is
                // missing.
                if (ReaderContext.Instance.ReaderType != ReaderType.PayPenWireless)
                {
                    ReaderContext.Instance.FirstStart = FirstStartState.Done;
                    ReaderContext.Instance.ComputerName = machine;
                    ReaderContext.Instance.BTInitialized = true;
                    if (ReaderContext.Instance.ReaderType == ReaderType.PayPen && tabControl1.Controls.Contains(tbBluetooth))
                    {
                        tabControl1.Controls.Remove(tbBluetooth);
                    }
                }
                else if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless && !tabControl1.Controls.Contains(tbBluetooth))
                {
                    tabControl1.Controls.Add(tbBluetooth);
                }
                tbReaderSetting.Text = ReaderContext.Instance.Model;
                if (ReaderChanged != null)
                {
                    ReaderChanged();
                }
            }
            // SkipFirstStart is reset on every path that reaches this line, so NoRun suppresses
            // the wizard for one call only.
            ReaderContext.Instance.SkipFirstStart = FirstStartState.NotDefined;
            timerConnectionState.Enabled = true;
        }

        /// <summary>
        /// Asks a web service whether the pen's serial is registered.
        /// CPenCoreWrapper.GetSerialAndVersion runs before ReaderContext.Instance.SerialNumber is
        /// read. A serial longer than ten characters loses its first two, so a twelve-character
        /// serial sends its last ten. Any failure, including a null serial or no network, counts as
        /// not registered.
        /// </summary>
        private bool GetIsPayPenRegistredFromWeb()
        {
            bool isRegistred;

            try
            {
                CPenCoreWrapper.GetSerialAndVersion();
                String serial = ReaderContext.Instance.SerialNumber;
                int len = serial.Length;
                if (len > 10)
                {
                    serial = serial.Substring(2);
                }
                string url = string.Format("http://www.reader-shop.example/hw-registered/?sn_id={0}", serial);
                WebRequest request = WebRequest.Create(url);

                HttpWebRequest httpRequest = (HttpWebRequest)request;
                httpRequest.Method = "GET";

                // The request blocks the calling thread until the server answers or the request
                // times out.
                WebResponse response = httpRequest.GetResponse();
                string responseText = null;

                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        // get the response
                        responseText = reader.ReadToEnd();
                    }
                }

                // Only a body of exactly "1" counts, so a trailing newline or space means not
                // registered. A positive answer is stored as RegistrationOk, which skips the web
                // check in ReaderTypeChange's normal path on later starts.
                isRegistred = (responseText == "1");
                if (isRegistred)
                {
                    ReaderContext.Instance.RegistrationStatus = RegistrationState.RegistrationOk;
                }
            }
            catch
            {
                isRegistred = false;
            }

            return isRegistred;
        }

        /// <summary>
        /// Shows the registration dialog and records the answer with today's date. Yes opens the
        /// registration page with the escaped serial. No or Cancel marks NotRegistered, which keeps
        /// the ten-day prompt alive; any other result marks RegistrationNever, which ends it. The
        /// date is written with DateTime.Today.ToString and read back with DateTime.TryParse, both
        /// in the current culture.
        /// </summary>
        private void RegisterPayPen()
        {
            try
            {
                CPenCoreWrapper.UpdateSerialNumber();
                WelleTro.ZaldaNix.ConfigWizard.RegistrationWizardStep registrationWizardStep = new WelleTro.ZaldaNix.ConfigWizard.RegistrationWizardStep();
                registrationWizardStep.WindowState = FormWindowState.Normal;
                DialogResult result = registrationWizardStep.ShowDialog();
                if (result == DialogResult.Yes)
                {
                    string url = string.Format("http://www.reader-shop.example/hw-register/e/?sn_product=SELLAZA.PayPen&sn_id={0}", Uri.EscapeDataString(ReaderContext.Instance.SerialNumber ?? string.Empty));
                    OpenAddress(url);
                    ReaderContext.Instance.LastRegistrationQuestionDate = DateTime.Today.ToString();
                }
                else if (result == DialogResult.No || result == DialogResult.Cancel)
                {
                    ReaderContext.Instance.LastRegistrationQuestionDate = DateTime.Today.ToString();
                    ReaderContext.Instance.RegistrationStatus = RegistrationState.NotRegistered;
                }
                else
                {
                    ReaderContext.Instance.LastRegistrationQuestionDate = DateTime.Today.ToString();
                    ReaderContext.Instance.RegistrationStatus = RegistrationState.RegistrationNever;
                }
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.ToString(), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens an address with the program associated with it. Mono never hands an address to
        /// the desktop's URL opener itself, so there it goes to xdg-open.
        /// </summary>
        internal static void OpenAddress(string address)
        {
            if (Type.GetType("Mono.Runtime") != null)
                System.Diagnostics.Process.Start("xdg-open", address);
            else
                System.Diagnostics.Process.Start(address);
        }

        /// <summary>
        /// These forwarders are handed to the host in InitializeReader, and each raises its event
        /// only when a handler is attached.
        /// </summary>
        internal void PenConnectionStatusChanged(bool connected)
        {
            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(connected);
            }
        }

        internal void ButtonClicked()
        {
            if (LanguageClick != null)
            {
                LanguageClick();
            }
        }

        internal void PenBatteryStatusChanged(uint remainingCapacity)
        {
            if (BatteryStatusChanged != null)
            {
                BatteryStatusChanged(remainingCapacity);
            }
        }

        internal void FirstConnection()
        {
            if (FirstConnected != null)
            {
                FirstConnected();
            }
        }

        internal void ReadCodelineInTextMode()
        {
            if (CodelineReadInTextMode != null)
            {
                CodelineReadInTextMode();
            }
        }

        internal void ScanStart()
        {
        }

        internal void ScanStop()
        {
        }

        internal void ScanFailed()
        {
        }

        internal void TextScanned(string inText)
        {
        }

        internal void TextMobileScanned(string inText) { }

        internal void ShowImage(String path)
        {
        }

        /// <summary>
        /// Also handed to the host as ShowMessageBoxDelegate. The caption is the model name once
        /// InitializeReader has set it, and a fixed caption otherwise.
        /// </summary>
        internal void ShowMessageBox(String text, MessageBoxIcon messageBoxIcon)
        {
            if (ReaderContext.Instance.Model != null)
            {
                MessageBox.Show(text, ReaderContext.Instance.Model, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(text, "ZaldaNix", MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1);
            }
        }

        #endregion private

        #region events

        private void OnLoad(object sender, EventArgs e)
        {
            // In the designer nothing is loaded, so no settings files or hardware are touched.
            if (this.DesignMode == true)
                return;
            InitializeControl();
        }

        /// <summary>
        /// A slot's radio button is enabled only when its box has an entry after the first one
        /// selected; index 0 and no selection (-1) both disable it. Slot 3 at index 2 enables
        /// rbPayableSoftware3. Disabling does not uncheck, so a checked but disabled slot is still
        /// the one SetSettingsByApply picks.
        /// </summary>
        private void OnPayableSoftwareChanged(object sender, EventArgs e)
        {
            if (cbPayableSoftware1.SelectedIndex > 0) rbPayableSoftware1.Enabled = true; else rbPayableSoftware1.Enabled = false;
            if (cbPayableSoftware2.SelectedIndex > 0) rbPayableSoftware2.Enabled = true; else rbPayableSoftware2.Enabled = false;
            if (cbPayableSoftware3.SelectedIndex > 0) rbPayableSoftware3.Enabled = true; else rbPayableSoftware3.Enabled = false;
            if (cbPayableSoftware4.SelectedIndex > 0) rbPayableSoftware4.Enabled = true; else rbPayableSoftware4.Enabled = false;
            if (cbPayableSoftware5.SelectedIndex > 0) rbPayableSoftware5.Enabled = true; else rbPayableSoftware5.Enabled = false;
            if (cbPayableSoftware6.SelectedIndex > 0) rbPayableSoftware6.Enabled = true; else rbPayableSoftware6.Enabled = false;
            FireSettingsChanged();
        }

        /// <summary>
        /// Builds the payable-software choices to offer: one KreditorItem per filled slot, with the
        /// slot number as id. Slot 1 must have a selection or the result is empty. Slots 2 to 6 are
        /// added only for readers other than the two pen types and the two check types. With slots
        /// 1, 2 and 5 filled on a ReaderType.G515, the ids are 1, 2 and 5.
        /// </summary>
        public KreditorItem[] GetPayableSoftware()
        {
            List<KreditorItem> resultArray = new List<KreditorItem>();
            Kreditor item;

            if (ReaderContext.Instance.FirstStart == FirstStartState.Active)
            {
                // During an active first start, slot 1 is selected by using the stored
                // CurentKrediSw as a list index, and the current slot is then reset to 1.
                cbPayableSoftware1.SelectedIndex = ReaderContext.Instance.CurentKrediSw;
                item = cbPayableSoftware1.SelectedItem as Kreditor;
                ReaderContext.Instance.CurentKrediSw = 1;
            }
            else
            {
                if (ReaderContext.Instance.SetCmdLineKrediSW)
                {
                    // A command-line override puts a fixed entry into slot 1 by its text; setting
                    // Text on a DropDownList box selects the item with that text. The original
                    // name is kept, and SetSettingsByApply saves it as KrediSwName1 instead of the
                    // override.
                    ReaderContext.Instance.OriginalKrediSW = cbPayableSoftware1.Text.ToString();
                    cbPayableSoftware1.Text = "SELLAZA.PayMaker";
                }
                else if (ReaderContext.Instance.RemoveCmdLineKrediSW)
                {
                    // The removal flag is cleared here, so the original name is restored only
                    // once.
                    ReaderContext.Instance.RemoveCmdLineKrediSW = false;
                    if (ReaderContext.Instance.OriginalKrediSW != String.Empty)
                    {
                        cbPayableSoftware1.Text = ReaderContext.Instance.OriginalKrediSW.ToString();
                        ReaderContext.Instance.OriginalKrediSW = String.Empty;
                    }
                }

                item = cbPayableSoftware1.SelectedItem as Kreditor;
            }

            if (item != null)
            {
                resultArray.Add(new KreditorItem(item, item.Name, 1));
                if (ReaderContext.Instance.ReaderType != ReaderType.PayPen &&
                        ReaderContext.Instance.ReaderType != ReaderType.PayPenWireless &&
                        ReaderContext.Instance.ReaderType != ReaderType.G150Check &&
                        ReaderContext.Instance.ReaderType != ReaderType.G515CheckCity)
                {
                    if (cbPayableSoftware2.SelectedItem != null)
                    {
                        item = cbPayableSoftware2.SelectedItem as Kreditor;
                        resultArray.Add(new KreditorItem(cbPayableSoftware2.SelectedItem as Kreditor, item.Name, 2));
                    }
                    if (cbPayableSoftware3.SelectedItem != null)
                    {
                        item = cbPayableSoftware3.SelectedItem as Kreditor;
                        resultArray.Add(new KreditorItem(cbPayableSoftware3.SelectedItem as Kreditor, item.Name, 3));
                    }
                    if (cbPayableSoftware4.SelectedItem != null)
                    {
                        item = cbPayableSoftware4.SelectedItem as Kreditor;
                        resultArray.Add(new KreditorItem(cbPayableSoftware4.SelectedItem as Kreditor, item.Name, 4));
                    }
                    if (cbPayableSoftware5.SelectedItem != null)
                    {
                        item = cbPayableSoftware5.SelectedItem as Kreditor;
                        resultArray.Add(new KreditorItem(cbPayableSoftware5.SelectedItem as Kreditor, item.Name, 5));
                    }
                    if (cbPayableSoftware6.SelectedItem != null)
                    {
                        item = cbPayableSoftware6.SelectedItem as Kreditor;
                        resultArray.Add(new KreditorItem(cbPayableSoftware6.SelectedItem as Kreditor, item.Name, 6));
                    }
                }
            }
            return resultArray.ToArray();
        }

        /// <summary>
        /// Picks the image file path and format. Cancel is detected by FileName staying empty,
        /// because it is cleared before the dialog opens; in that case nothing changes.
        /// </summary>
        private void OnBrowseDirectory(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = "JPEG Image|*.jpg|Bitmap Image|*.bmp|Tiff Image|*.tif";
            saveFileDlg.Title = Resources.ReaderConnected;
            saveFileDlg.FileName = string.Empty;
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.ShowDialog();
            if (saveFileDlg.FileName != string.Empty)
            {
                imageDir = saveFileDlg.FileName;
                tbFile.Text = saveFileDlg.FileName;
                // FilterIndex is one-based and follows the order of the filter string, so choosing
                // "Bitmap Image" gives 2 and therefore BMP.
                switch (saveFileDlg.FilterIndex)
                {
                    case 1:
                        imageType = ImageType.JPG;
                        break;

                    case 2:
                        imageType = ImageType.BMP;
                        break;

                    case 3:
                        imageType = ImageType.TIF;
                        break;
                }
                // Only control state changes here; ReaderContext gets the new path and type in
                // SetSettingsByApply.
                FireSettingsChanged();
            }
        }

        /// <summary>
        /// Enables or disables the path label, path box and browse button together with the check
        /// box, then raises SettingsChanged.
        /// </summary>
        private void checkBoxSaveImage_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSaveImage.Checked == true)
            {
                EnableImageSaveControls(true);
            }
            else
            {
                EnableImageSaveControls(false);
            }
            FireSettingsChanged();
        }

        private void EnableImageSaveControls(bool enable)
        {
            lbImageDir.Enabled = enable;
            tbFile.Enabled = enable;
            btBrowseDir.Enabled = enable;
        }
        /// <summary>
        /// Enables or disables the error text box together with the check box, then raises
        /// SettingsChanged.
        /// </summary>
        private void checkBoxTextOnError_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxTextOnError.Checked == true)
            {
                EnableTextOnErrorControl(true);
            }
            else
            {
                EnableTextOnErrorControl(false);
            }
            FireSettingsChanged();

        }

        private void EnableTextOnErrorControl(bool enable)
        {
            txtShowOnError.Enabled = enable;
        }

        /// <summary>
        /// Shared by all three mode radio buttons. A switch fires it twice, once for the button
        /// being unchecked and once for the one being checked, and each run reads the current
        /// state. The global key hook is not changed here; that happens in SetSettingsByApply.
        /// </summary>
        private void rbModeAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (rbModeAuto.Checked == true)
            {
                EnableKeyControls(false);
            }
            else
                if (rbModeSingle.Checked == true)
                {
                    EnableKeyControls(true);
                }
                else
                    if (rbModeContinue.Checked == true)
                    {
                        EnableKeyControls(true);
                    }
            FireSettingsChanged();
        }

        /// <summary>
        /// The enabled flags follow the mode, but the three modifier check boxes and their labels
        /// are hidden in every case, leaving only the start-key row visible. SetSettingsByApply
        /// still saves the values of the hidden boxes.
        /// </summary>
        private void EnableKeyControls(bool enable)
        {
            lbALT.Enabled = enable;
            lbCTRL.Enabled = enable;
            lbSHIFT.Enabled = enable;
            lbStartKey.Enabled = enable;
            checkBoxALT.Enabled = enable;
            checkBoxCTRL.Enabled = enable;
            checkBoxSHIFT.Enabled = enable;
            cbStartKey.Enabled = enable;

            lbALT.Visible = false;
            checkBoxALT.Visible = false;

            lbCTRL.Visible = false;
            checkBoxCTRL.Visible = false;

            lbSHIFT.Visible = false;
            checkBoxSHIFT.Visible = false;
        }

        /// <summary>
        /// Called through a global keyboard hook, so it sees key presses in any application. Only
        /// the key code is compared; modifiers are not. Without a selected start key no key counts.
        /// </summary>
        private void HookManager_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBoxItem cbi = cbStartKey.SelectedItem as ComboBoxItem;
            // The item holds a boxed Keys value. Unboxing it straight to int is allowed because
            // int is the enum's underlying type.
            if (cbi != null && e.KeyValue == (int)cbi.GetObject())
            {
                // The host reads this flag. The hook is subscribed only in the two key modes, and
                // a host must exist.
                iCCReader.KeyWasPressed = true;
            }
        }

        /// <summary>
        /// The item is added to the target list before it is removed from the source, because
        /// SelectedItem and SelectedIndex refer to the source only until the removal. With no
        /// selection (-1), nothing happens.
        /// </summary>
        private void OnModeAdd(object sender, EventArgs e)
        {
            if (listBoxAvailableMode.SelectedIndex >= 0)
            {
                listBoxSelectedMode.Items.Add(listBoxAvailableMode.SelectedItem);
                listBoxAvailableMode.Items.RemoveAt(listBoxAvailableMode.SelectedIndex);
                FireSettingsChanged();
            }
        }

        /// <summary>
        /// Same as OnModeAdd in the other direction: the item moves from the selected list back to
        /// the available list.
        /// </summary>
        private void OnModeRemove(object sender, EventArgs e)
        {
            if (listBoxSelectedMode.SelectedIndex >= 0)
            {
                listBoxAvailableMode.Items.Add(listBoxSelectedMode.SelectedItem);
                listBoxSelectedMode.Items.RemoveAt(listBoxSelectedMode.SelectedIndex);
                FireSettingsChanged();
            }
        }

        /// <summary>
        /// Moves the selected mode one place up by removing it, inserting it one index earlier and
        /// re-selecting it. For [A, B, C] with B selected, the list becomes [B, A, C] with index 0
        /// selected. The top item, or no selection, does nothing.
        /// </summary>
        private void OnModeUp(object sender, EventArgs e)
        {
            int index = listBoxSelectedMode.SelectedIndex;
            if (index > 0)
            {
                object o = listBoxSelectedMode.Items[index];
                listBoxSelectedMode.Items.RemoveAt(index);
                listBoxSelectedMode.Items.Insert(index - 1, o);
                listBoxSelectedMode.SelectedIndex = index - 1;
                listBoxAvailableMode.ClearSelected();
                FireSettingsChanged();
            }
        }

        /// <summary>
        /// The same move downward. For [A, B, C] with B selected, the list becomes [A, C, B] with
        /// index 2 selected. The last item, or no selection, does nothing.
        /// </summary>
        private void OnModeDown(object sender, EventArgs e)
        {
            int index = listBoxSelectedMode.SelectedIndex;
            if ((index < listBoxSelectedMode.Items.Count - 1) && (index >= 0))
            {
                object o = listBoxSelectedMode.Items[index];
                listBoxSelectedMode.Items.RemoveAt(index);
                listBoxSelectedMode.Items.Insert(index + 1, o);
                listBoxSelectedMode.SelectedIndex = index + 1;
                FireSettingsChanged();
            }
        }

        /// <summary>
        /// Disables the insert-text box and the mode-switch controls, then enables whichever one
        /// matches the checked radio button. All seven function radio buttons share this handler,
        /// so it runs twice per change.
        /// </summary>
        private void OnFuctionModeChanged(object sender, EventArgs e)
        {
            txtInsertText.Enabled = false;
            EnableModeSwitch(false);
            if (rbButtonInsert.Checked == true)
            {
                txtInsertText.Enabled = true;
            }
            else
                if (rbButtonModeSwitch.Checked == true)
                {
                    EnableModeSwitch(true);
                }
            listBoxAvailableMode.ClearSelected();
            listBoxSelectedMode.ClearSelected();
            FireSettingsChanged();
        }

        private void listBoxAvailableMode_DoubleClick(object sender, EventArgs e)
        {
            OnModeAdd(sender, e);
        }

        private void listBoxSelectedMode_DoubleClick(object sender, EventArgs e)
        {
            OnModeRemove(sender, e);
        }

        private void OnFunctionButtonLeave(object sender, EventArgs e)
        {
            // Selections are cleared whenever focus leaves the function-button group.
            listBoxAvailableMode.ClearSelected();
            listBoxSelectedMode.ClearSelected();
        }

        private void EnableModeSwitch(bool enable)
        {
            lbAvailableMode.Enabled = enable;
            lbSelectedMode.Enabled = enable;
            listBoxAvailableMode.Enabled = enable;
            listBoxSelectedMode.Enabled = enable;
            btnModeAdd.Enabled = enable;
            btnModeRemove.Enabled = enable;
            btnModeUp.Enabled = enable;
            btnModeDown.Enabled = enable;
        }

        /// <summary>
        /// Writes readerSettings as it stands. Values reach it only through SetSettingsByApply, so
        /// call that first if control changes are to persist.
        /// </summary>
        public void SaveSettings()
        {
            ReaderSettings.WriteReaderSettings(this.readerSettings);
        }

        public void StopConnectionStateTimer()
        {
            // Stops the timer only when it is running; ReaderTypeChange starts it again.
            if (timerConnectionState != null && timerConnectionState.Enabled == true)
            {
                timerConnectionState.Stop();
            }
        }

        /// <summary>
        /// Copies every control into ReaderContext.Instance and into readerSettings as strings;
        /// nothing reaches disk until SaveSettings. A choice with no checked radio button or no
        /// selection leaves the earlier context value in place. The method also re-subscribes the
        /// global key hook for the chosen mode, and it needs readerSettings from InitializeControl.
        /// </summary>
        internal void SetSettingsByApply()
        {
            ReaderContext.Instance.Autorun = checkBoxAutostart.Checked;
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Autorun, checkBoxAutostart.Checked.ToString());

            // Autostart is written to the current user's Run key only when the program is not
            // running from a memory stick. DeleteValue with false does not throw when the value is
            // missing.
            if (!ReaderSettings.IsApplicationWorkingOnMemoryStick())
            {
                String executablePath = Application.ExecutablePath;
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
                if (checkBoxAutostart.Checked)
                {
                    key.SetValue("ZaldaNix", executablePath);
                }
                else
                {
                    key.DeleteValue("ZaldaNix", false);
                }
                key.Close();
            }

            if (cbMenuLanguage.SelectedItem != null)
            {
                // Only the two entries added in InitializeControl can be selected here.
                ReaderContext.Instance.Language = (UserLanguage)(cbMenuLanguage.SelectedItem as ComboBoxItem).GetObject();
                readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Language, cbMenuLanguage.SelectedItem.ToString());
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ReaderType, ReaderContext.Instance.ReaderType.ToString());
            // During an active first start, the address already in ReaderContext is kept instead
            // of the text box's.
            if (ReaderContext.Instance.FirstStart != FirstStartState.Active)
            {
                ReaderContext.Instance.GiromatIP = tbIP.Text;
            }

            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.GiromatIp, ReaderContext.Instance.GiromatIP);
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ReadingModeInternal, ReaderContext.Instance.ReadingModeInternal);

            // The stored value is read with false as the default and written back unchanged, so
            // the key exists after saving.
            bool dontShowMessageBox = ReaderSettings.GetSettingBool(ReaderSettings.GUISettingKeys.DontShowMessageBox, false);
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.DontShowMessageBox, dontShowMessageBox.ToString());

            // Errors here are swallowed. CurentKrediSw is set before the host is touched, so the
            // slot number is recorded even if setting the host's Kreditor throws, for example when
            // no host exists.
            try {
                if (rbPayableSoftware1.Checked)
                {
                    ReaderContext.Instance.CurentKrediSw = 1;
                    iCCReader.Kreditor = (cbPayableSoftware1.SelectedItem as Kreditor);
                }
                else if (rbPayableSoftware2.Checked)
                {
                    ReaderContext.Instance.CurentKrediSw = 2;
                    iCCReader.Kreditor = (cbPayableSoftware2.SelectedItem as Kreditor);
                }
                else if (rbPayableSoftware3.Checked)
                {
                    ReaderContext.Instance.CurentKrediSw = 3;
                    iCCReader.Kreditor = (cbPayableSoftware3.SelectedItem as Kreditor);
                }
                else if (rbPayableSoftware4.Checked)
                {
                    ReaderContext.Instance.CurentKrediSw = 4;
                    iCCReader.Kreditor = (cbPayableSoftware4.SelectedItem as Kreditor);
                }
                else if (rbPayableSoftware5.Checked)
                {
                    ReaderContext.Instance.CurentKrediSw = 5;
                    iCCReader.Kreditor = (cbPayableSoftware5.SelectedItem as Kreditor);
                }
                else if (rbPayableSoftware6.Checked)
                {
                    ReaderContext.Instance.CurentKrediSw = 6;
                    iCCReader.Kreditor = (cbPayableSoftware6.SelectedItem as Kreditor);
                }
            }
            catch { }

            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.CurrentKrediSw, ReaderContext.Instance.CurentKrediSw.ToString());

            // A non-empty OriginalKrediSW means a command-line override is filling slot 1, so the
            // saved original name is stored instead of the override. Slots without a selection
            // keep their earlier names, which are written back unchanged.
            if (cbPayableSoftware1.SelectedItem != null)
            {
                if (ReaderContext.Instance.OriginalKrediSW == String.Empty)
                {
                    ReaderContext.Instance.KrediSwName1 = cbPayableSoftware1.SelectedItem.ToString();
                }
                else
                {
                    ReaderContext.Instance.KrediSwName1 = ReaderContext.Instance.OriginalKrediSW;
                }
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.KrediSwName1, ReaderContext.Instance.KrediSwName1);

            if (cbPayableSoftware2.SelectedItem != null)
            {
                ReaderContext.Instance.KrediSwName2 = cbPayableSoftware2.SelectedItem.ToString();
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.KrediSwName2, ReaderContext.Instance.KrediSwName2);

            if (cbPayableSoftware3.SelectedItem != null)
            {
                ReaderContext.Instance.KrediSwName3 = cbPayableSoftware3.SelectedItem.ToString();
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.KrediSwName3, ReaderContext.Instance.KrediSwName3);

            if (cbPayableSoftware4.SelectedItem != null)
            {
                ReaderContext.Instance.KrediSwName4 = cbPayableSoftware4.SelectedItem.ToString();
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.KrediSwName4, ReaderContext.Instance.KrediSwName4);

            if (cbPayableSoftware5.SelectedItem != null)
            {
                ReaderContext.Instance.KrediSwName5 = cbPayableSoftware5.SelectedItem.ToString();
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.KrediSwName5, ReaderContext.Instance.KrediSwName5);

            if (cbPayableSoftware6.SelectedItem != null)
            {
                ReaderContext.Instance.KrediSwName6 = cbPayableSoftware6.SelectedItem.ToString();
            }
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.KrediSwName6, ReaderContext.Instance.KrediSwName6);

            if (ReaderContext.Instance.ReaderType == ReaderType.PayPen || ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
            {
                // Saved only for pen types. A selection must exist, because the cast result is
                // dereferenced.
                ReaderContext.Instance.ReadLanguage = (cbReadLanguage.SelectedItem as ComboBoxItem).GetObject() as string;
                readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ReadLanguage, ReaderContext.Instance.ReadLanguage);
            }
			ReaderContext.Instance.ImageSave = checkBoxSaveImage.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ImageSave, checkBoxSaveImage.Checked.ToString());
			ReaderContext.Instance.ImageType = imageType;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ImageType, ReaderContext.Instance.ImageType.ToString());
			ReaderContext.Instance.ImageDir = tbFile.Text;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ImageDir, ReaderContext.Instance.ImageDir);
			ReaderContext.Instance.CodelineShowOnOK = checkBoxShowOnOk.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.CodelineShowOnOK, ReaderContext.Instance.CodelineShowOnOK.ToString());
			ReaderContext.Instance.CodelineBeepOnOK = checkBoxBeepOnOk.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.CodelineBeepOnOK, ReaderContext.Instance.CodelineBeepOnOK.ToString());
			ReaderContext.Instance.CodelineShowOnError = checkBoxShowOnError.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.CodelineShowOnError, ReaderContext.Instance.CodelineShowOnError.ToString());
			ReaderContext.Instance.CodelineBeepOnError = checkBoxBeepOnError.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.CodelineBeepOnError, ReaderContext.Instance.CodelineBeepOnError.ToString());
			ReaderContext.Instance.CodelineTextOnError = checkBoxTextOnError.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.CodelineTextOnError, ReaderContext.Instance.CodelineTextOnError.ToString());
			ReaderContext.Instance.TextOnError = txtShowOnError.Text;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.TextOnError, ReaderContext.Instance.TextOnError);
			// With neither resolution radio button checked, Resolution and its setting are left
			// unchanged.
			if (rb256GS.Checked == true)
			{
				ReaderContext.Instance.Resolution = ScanMode.GR256DPI200;
				readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Resolution, nameof(ScanMode.GR256DPI200));
			}
			else
			{
				if (rb16GS.Checked == true)
				{
					ReaderContext.Instance.Resolution = ScanMode.GR16DPI200;
					readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Resolution, nameof(ScanMode.GR16DPI200));
				}
			}
			// Uses the same unsubscribe-then-subscribe pattern as SetControlValue, so only the two
			// key modes leave the global hook attached.
			HookManager.KeyDown -= new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
			if (rbModeAuto.Checked == true)
			{
				ReaderContext.Instance.OperatingMode = OperatingMode.AUTO;
				readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.OperatingMode, OperatingMode.AUTO.ToString());
			}
			else
			{
				if (rbModeSingle.Checked == true)
				{
					ReaderContext.Instance.OperatingMode = OperatingMode.SINGLE_KEY;
					readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.OperatingMode, OperatingMode.SINGLE_KEY.ToString());
					HookManager.KeyDown += new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
				}
				else
				{
					if (rbModeContinue.Checked == true)
					{
						ReaderContext.Instance.OperatingMode = OperatingMode.AUTO_KEY;
						readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.OperatingMode, OperatingMode.AUTO_KEY.ToString());
						HookManager.KeyDown += new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
					}
				}
			}
			// The start key is saved only for ReaderType.G515. With no selection, the exception is
			// swallowed and the old key stays.
			try
			{
				if (ReaderContext.Instance.ReaderType == ReaderType.G515)
				{
					ReaderContext.Instance.StartKey = cbStartKey.SelectedItem.ToString();
					readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.StartKey, ReaderContext.Instance.StartKey);
				}
			}
			catch { }
			// Saved even though EnableKeyControls keeps these boxes hidden.
			ReaderContext.Instance.StartCtrl = checkBoxCTRL.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.StartCtrl, ReaderContext.Instance.StartCtrl.ToString());
			ReaderContext.Instance.StartAlt = checkBoxALT.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.StartAlt, ReaderContext.Instance.StartAlt.ToString());
			ReaderContext.Instance.StartShift = checkBoxSHIFT.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.StartShift, ReaderContext.Instance.StartShift.ToString());
			ReaderContext.Instance.SortDocument = checkBoxSortDocument.Checked;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.SortDocument, ReaderContext.Instance.SortDocument.ToString());
			// The chain stops at the first checked radio button; if none is checked,
			// FunctionButton stays unchanged.
			if (rbButtonNone.Checked == true)
			{
				ReaderContext.Instance.FunctionButton = FunctionButton.None;
			}
			else
			{
				if (rbButtonTab.Checked == true)
				{
					ReaderContext.Instance.FunctionButton = FunctionButton.Tab;
				}
				else
				{
					if (rbButtonReturn.Checked == true)
					{
						ReaderContext.Instance.FunctionButton = FunctionButton.Return;
					}
					else
					{
						if (rbButtonBackspace.Checked == true)
						{
							ReaderContext.Instance.FunctionButton = FunctionButton.Backspace;
						}
						else
						{
							if (rbButtonEscape.Checked == true)
							{
								ReaderContext.Instance.FunctionButton = FunctionButton.Escape;
							}
							else
							{
								if (rbButtonInsert.Checked == true)
								{
									ReaderContext.Instance.FunctionButton = FunctionButton.InsertText;
								}
								else
								{
									if (rbButtonModeSwitch.Checked == true)
									{
										ReaderContext.Instance.FunctionButton = FunctionButton.ModeSwitch;
									}
								}
							}
						}
					}
				}
			}
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.FunctionButton, ReaderContext.Instance.FunctionButton.ToString());
			if (rbTextNone.Checked == true)
			{
				ReaderContext.Instance.TextSeparator = Separator.None;
			}
			else
			{
				if (rbTextTab.Checked == true)
				{
					ReaderContext.Instance.TextSeparator = Separator.Tab;
				}
				else
				{
					if (rbTextSpace.Checked == true)
					{
						ReaderContext.Instance.TextSeparator = Separator.Space;
					}
					else
					{
						if (rbTextReturn.Checked == true)
						{
							ReaderContext.Instance.TextSeparator = Separator.Return;
						}
					}
				}
			}
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.TextSeparator, ReaderContext.Instance.TextSeparator.ToString());
			ReaderContext.Instance.InsertText = txtInsertText.Text;
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.InsertText, txtInsertText.Text);
			// ModeSwitch is rebuilt in the order of the selected list. Only the first four entries
			// get their own setting key: with modes X and Y selected, ModeSwitch1 is X and
			// ModeSwitch2 is Y. A fifth entry is kept in ReaderContext only.
			int modeSwitchNumber = 1;
			ReaderContext.Instance.ModeSwitch.Clear();
			foreach (ComboBoxItem item in listBoxSelectedMode.Items)
			{
				ReaderContext.Instance.ModeSwitch.Add(item.GetObject().ToString());
				switch (modeSwitchNumber)
				{
					case 1:
						readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ModeSwitch1, item.GetObject().ToString());
						break;
					case 2:
						readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ModeSwitch2, item.GetObject().ToString());
						break;
					case 3:
						readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ModeSwitch3, item.GetObject().ToString());
						break;
					case 4:
						readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ModeSwitch4, item.GetObject().ToString());
						break;
				}
				modeSwitchNumber++;
			}
			// Same rule as the text separator: if no radio button is checked, the value stays
			// unchanged.
			if (rbBarcodeNone.Checked)
			{
				ReaderContext.Instance.BarcodeSeparator = Separator.None;
			}
			else
			{
				if (rbBarcodeTab.Checked)
				{
					ReaderContext.Instance.BarcodeSeparator = Separator.Tab;
				}
				else
				{
					if (rbBarcodeSpace.Checked)
					{
						ReaderContext.Instance.BarcodeSeparator = Separator.Space;
					}
					else
					{
						if (rbBarcodeReturn.Checked)
						{
							ReaderContext.Instance.BarcodeSeparator = Separator.Return;
						}
					}
				}
			}
			readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.BarcodeSeparator, ReaderContext.Instance.BarcodeSeparator.ToString());

            // The remaining values are copied from ReaderContext.Instance unchanged, not from any
            // control, so this method only carries them into readerSettings.
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Firmware, ReaderContext.Instance.FirmwareVersion);
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.BatteryState, ReaderContext.Instance.BatteryState.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.BluetoothAddress, ReaderContext.Instance.BluetoothAddress.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.FirstStart, ReaderContext.Instance.FirstStart.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ApplicationGUID, ReaderContext.Instance.ApplicationGUID);
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.ComputerName, ReaderContext.Instance.ComputerName);
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDPayPenWireless, ReaderContext.Instance.HIDPayPenWireless.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterAllgemein, ReaderContext.Instance.HIDRegisterAllgemein.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterBetriebsart, ReaderContext.Instance.HIDRegisterBetriebsart.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterBluetooth, ReaderContext.Instance.HIDRegisterBluetooth.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterFunktionstaste, ReaderContext.Instance.HIDRegisterFunktionstaste.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterG130IP, ReaderContext.Instance.HIDRegisterG130IP.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterPayPenWireless, ReaderContext.Instance.HIDRegisterPayPenWireless.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterSprache, ReaderContext.Instance.HIDRegisterSprache.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDRegisterZahlungsSoftware, ReaderContext.Instance.HIDRegisterZahlungsSoftware.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDTestCenter, ReaderContext.Instance.HIDTestCenter.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDAboutBox, ReaderContext.Instance.HIDAboutBox.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.HIDShowCodeline, ReaderContext.Instance.HIDShowCodeline.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Pos_X_CityVereinigung, ReaderContext.Instance.Pos_X_CityVereinigung.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Pos_Y_CityVereinigung, ReaderContext.Instance.Pos_Y_CityVereinigung.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.Weite_Cityvereinigung, ReaderContext.Instance.Weite_CityVereinigung.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.RegistrationStatus, ReaderContext.Instance.RegistrationStatus.ToString());
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.LastRegistrationQuestionDate, ReaderContext.Instance.LastRegistrationQuestionDate);
            readerSettings.UpdateSetting(ReaderSettings.GUISettingKeys.SerialNumber, ReaderContext.Instance.SerialNumber);
        }

        /// <summary>
        /// Reloads the IP box from GiromatIP and shows the IP label and box only when the selected
        /// entry is ReaderType.G130IP. Setting tbIP.Text fires TextChanged, so SettingsChanged can
        /// be raised twice. The host is not rebuilt here; that happens in InitializeReader.
        /// </summary>
        private void OnReaderTypeChanged(object sender, EventArgs e)
        {
            lbIP.Visible = false;
            tbIP.Visible = false;
            tbIP.Text = ReaderContext.Instance.GiromatIP;
            ImageComboxItem imageComboxItem;

            if (imgcbReaderType != null && imgcbReaderType.SelectedIndex > -1)
            {
                imageComboxItem = imgcbReaderType.SelectedItem as ImageComboxItem;
                ReaderTypeSpecification readerTypeSpecification = (ReaderTypeSpecification)imageComboxItem.Tag;

                if (readerTypeSpecification.ReaderType == ReaderType.G130IP)
                {
                    lbIP.Visible = true;
                    tbIP.Visible = true;
                }
            }

            FireSettingsChanged();
        }

        /// <summary>
        /// Every edit path ends here. SettingsChanged is raised only when a handler is attached.
        /// </summary>
        private void FireSettingsChanged()
        {
            if (SettingsChanged != null)
            {
                SettingsChanged();
            }
        }

        private void OnSettingsChanged(object sender, EventArgs e)
        {
            this.FireSettingsChanged();
        }

        /// <summary>
        /// Points context help at the selected tab. Pen types use HelpNamespace paths; other
        /// readers set a help keyword per tab. A tab not matched leaves help as it was.
        /// </summary>
        private void OnTabControlChanged(object sender, EventArgs e)
        {
            if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless || ReaderContext.Instance.ReaderType == ReaderType.PayPen)
            {
                OnTabControlChangedforPPandPPW(sender);
            }

            else
            {
				// sender is tabControl1, the only control wired to this handler.
				TabPage selectedTab = (sender as TabControl).SelectedTab;
				if (selectedTab == tbGeneral)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterAllgemein);
				}
				else if (selectedTab == tbPayablesSoftware)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterZahlungsSoftware);
				}
				else if (selectedTab == tbBarcode)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterAllgemein);
				}
				else if (selectedTab == tbBrowser)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterAllgemein);
				}
				else if (selectedTab == tbLanguage)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterSprache);
				}
				else if (selectedTab == tbFuncButton)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterFunktionstaste);
				}
				else if (selectedTab == tbReaderSetting)
				{
					if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
					{
						ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterPayPenWireless);
					}
					else
					{
						ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterG130IP);
					}
				}
				else if (selectedTab == tbBluetooth)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterBluetooth);
				}
				else if (selectedTab == tbReaderSetting)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterG130IP);
				}
				else if (selectedTab == tbMode)
				{
					ReaderContext.Instance.SetHelpKeyword(this, ReaderContext.Instance.HIDRegisterBetriebsart);
				}
			}
        }

        private void OnTabControlChangedforPPandPPW(object sender)
        {
            // HelpNamespace is reset to the base file name before the tab's suffix is added, so
            // switching tabs never stacks suffixes. Tabs without a case here, such as tbMode or
            // tbBarcode, leave the base name.
            ReaderContext.Instance.helpProvider.HelpNamespace = ReaderContext.Instance.HelpFileName;
            TabPage selectedTab = (sender as TabControl).SelectedTab;
            if (selectedTab == tbGeneral)
            {
                ReaderContext.Instance.helpProvider.HelpNamespace += "/konfiguration/allgemein";
            }
            else if (selectedTab == tbPayablesSoftware)
            {
                ReaderContext.Instance.helpProvider.HelpNamespace += "/konfiguration/zahlungs-software";
            }
            else if (selectedTab == tbLanguage)
            {
                ReaderContext.Instance.helpProvider.HelpNamespace += "/konfiguration/sprache";
            }
            else if (selectedTab == tbReaderSetting)
            {
                ReaderContext.Instance.helpProvider.HelpNamespace += "/konfiguration/spezifische-einstellungen";
            }
            else if (selectedTab == tbFuncButton)
            {
                ReaderContext.Instance.helpProvider.HelpNamespace += "/konfiguration/funktionstaste";
            }
            else if (selectedTab == tbBluetooth)
            {
                ReaderContext.Instance.helpProvider.HelpNamespace += "/konfiguration/bluetooth";
            }
        }

        /// <summary>
        /// Repaints the connection and battery labels from ReaderContext.Instance.ConnectionStatus.
        /// With neither bit set, the battery reads "-- %". Otherwise a level above 20 is green and
        /// a level of 20 or less is red, so 21 shows a green "21 %" and 20 a red "20 %". The
        /// charging icon needs both the USB bit and IsCharging.
        /// </summary>
        private void refreshConnectionState()
        {
            if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) == (int)ConnectionState.USB)
            {
                lbUSBConnectionState.ForeColor = System.Drawing.Color.Green;
                lbUSBConnectionState.Text = Resources.ConnectionStateOK;
            }
            else
            {
                lbUSBConnectionState.ForeColor = System.Drawing.Color.Red;
                lbUSBConnectionState.Text = Resources.ConnectionStateNotOK;
            }

            if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.Bluetooth) == (int)ConnectionState.Bluetooth)
            {
                lbBluetoothConnectionState.ForeColor = System.Drawing.Color.Green;
                lbBluetoothConnectionState.Text = Resources.ConnectionStateOK;
            }
            else
            {
                lbBluetoothConnectionState.ForeColor = System.Drawing.Color.Red;
                lbBluetoothConnectionState.Text = Resources.ConnectionStateNotOK;
            }

            if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.Bluetooth) != (int)ConnectionState.Bluetooth && (ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) != (int)ConnectionState.USB)
            {
                lbBatteryState.Text = "-- %";
                loadingBateryIconBox.Visible = false;
            }
            else
            {
                if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) == (int)ConnectionState.USB)
                {
                    loadingBateryIconBox.Visible = ReaderContext.Instance.IsCharging;
                }
                else
                {
                    loadingBateryIconBox.Visible = false;
                }

                if (ReaderContext.Instance.BatteryState > 20)
                {
                    lbBatteryState.ForeColor = System.Drawing.Color.Green;
                    lbBatteryState.Text = string.Format("{0} %", ReaderContext.Instance.BatteryState.ToString());
                }
                else
                {
                    lbBatteryState.ForeColor = System.Drawing.Color.Red;
                    lbBatteryState.Text = string.Format("{0} %", ReaderContext.Instance.BatteryState.ToString());
                }
            }
            // The designer check comes after the label updates, so only the hardware query below
            // is skipped in the designer.
            if (this.DesignMode == true)
                return;
            // A wireless pen without the Bluetooth bit that CPenCoreWrapper still reports as
            // connected is shown as connected over USB, whatever the USB bit says.
            if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless && (ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.Bluetooth) != (int)ConnectionState.Bluetooth
                && CPenCoreWrapper.IsPenConnected())
            {//PP-W connected by USB-cable
                lbUSBConnectionState.ForeColor = System.Drawing.Color.Green;
                lbUSBConnectionState.Text = Resources.ConnectionStateOK;
            }

        }

        /// <summary>
        /// Starts manual Bluetooth pairing on the worker when the Bluetooth bit is clear and the
        /// worker is idle; while a pairing runs, a click only shows a hint. Both busy flags are set
        /// before RunWorkerAsync, so the next tick already sees pairing in progress.
        /// </summary>
        private void OnConnectClick(object sender, EventArgs e)
        {
            if (BackGroundWorkerBusy)
            {
                string text = string.Format(Resources.FirstStep1ANext);
                MessageBox.Show(text, Resources.FirstStep1NextTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.Bluetooth) == 0)
                {
                    if (!bw.IsBusy)
                    {
                        BackGroundWorkerBusy = true;
                        PairBTManualyBusy = true;
                        progressBarBluetooth.Visible = true;
                        bw.RunWorkerAsync(Thread.CurrentThread.CurrentUICulture);

                    }
                }
            }
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            DoWork(bw, e);

        }

        /// <summary>
        /// Runs on the worker thread and blocks until pairing returns. It touches no controls, so
        /// clearing PairBTManualyBusy is how it reports the end, and the timer does the UI cleanup.
        /// </summary>
        public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
        {
            CPenCoreWrapper.PairBTManualy();
            PairBTManualyBusy = false;
        }

        private void OnRunWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void tbReaderSetting_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fires every 500 ms on the UI thread. While pairing runs, it waits. Once DoWork has
        /// cleared PairBTManualyBusy, it calls CancelAsync (the designer sets
        /// WorkerReportsProgress), clears the busy flag and hides the progress bar. The labels are
        /// refreshed again from the following tick.
        /// </summary>
        private void timerConnectionState_Tick(object sender, EventArgs e)
        {
            if (this.DesignMode == true)
                return;
            if (BackGroundWorkerBusy)
            {
                if (!PairBTManualyBusy)
                {
                    if (bw.WorkerReportsProgress == true)
                    {
                        bw.CancelAsync();
                    }
                    BackGroundWorkerBusy = false;
                    progressBarBluetooth.Visible = false;
                }
            }
            else
            {
                refreshConnectionState();
            }
        }

        /// <summary>
        /// Opens the help PDF for slot 1's entry, or a default file when the entry names none, from
        /// a folder under the program's start directory. Nothing happens when the file is missing;
        /// otherwise Process.Start opens the file with its associated program.
        /// </summary>
        private void btnHelpSW1_Click(object sender, EventArgs e)
        {
            Kreditor kreditor = cbPayableSoftware1.SelectedItem as Kreditor;
            string strHelpPdfPath = String.Empty;

            if (kreditor != null && kreditor.HelpPDFname != String.Empty)
            {
                strHelpPdfPath = "KrediSWHelp\\" + kreditor.HelpPDFname;
            }
            else
            {
                strHelpPdfPath = "KrediSWHelp\\PePenHelpDefault.pdf";
            }

            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Application.StartupPath, strHelpPdfPath);
            if (File.Exists(p.StartInfo.FileName))
            {
                p.Start();
            }
        }

        /// <summary>
        /// Same as btnHelpSW1_Click, for slot 2.
        /// </summary>
        private void btnHelpSW2_Click(object sender, EventArgs e)
        {
            Kreditor kreditor = cbPayableSoftware2.SelectedItem as Kreditor;
            string strHelpPdfPath = String.Empty;
            if (kreditor != null && kreditor.HelpPDFname != String.Empty)
            {
                strHelpPdfPath = "KrediSWHelp\\" + kreditor.HelpPDFname;
            }
            else
            {
                strHelpPdfPath = "KrediSWHelp\\PePenHelpDefault.pdf";
            }

            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Application.StartupPath, strHelpPdfPath);
            if (File.Exists(p.StartInfo.FileName))
            {
                p.Start();
            }
        }

        /// <summary>
        /// Same as btnHelpSW1_Click, for slot 3.
        /// </summary>
        private void btnHelpSW3_Click(object sender, EventArgs e)
        {
            Kreditor kreditor = cbPayableSoftware3.SelectedItem as Kreditor;
            string strHelpPdfPath = String.Empty;

            if (kreditor != null && kreditor.HelpPDFname != String.Empty)
            {
                strHelpPdfPath = "KrediSWHelp\\" + kreditor.HelpPDFname;
            }
            else
            {
                strHelpPdfPath = "KrediSWHelp\\PePenHelpDefault.pdf";
            }

            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Application.StartupPath, strHelpPdfPath);
            if (File.Exists(p.StartInfo.FileName))
            {
                p.Start();
            }
        }

        /// <summary>
        /// Same as btnHelpSW1_Click, for slot 4.
        /// </summary>
        private void btnHelpSW4_Click(object sender, EventArgs e)
        {
            Kreditor kreditor = cbPayableSoftware4.SelectedItem as Kreditor;
            string strHelpPdfPath = String.Empty;

            if (kreditor != null && kreditor.HelpPDFname != String.Empty)
            {
                strHelpPdfPath = "KrediSWHelp\\" + kreditor.HelpPDFname;
            }
            else
            {
                strHelpPdfPath = "KrediSWHelp\\PePenHelpDefault.pdf";
            }

            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Application.StartupPath, strHelpPdfPath);
            if (File.Exists(p.StartInfo.FileName))
            {
                p.Start();
            }
        }

        /// <summary>
        /// Same as btnHelpSW1_Click, for slot 5.
        /// </summary>
        private void btnHelpSW5_Click(object sender, EventArgs e)
        {
            Kreditor kreditor = cbPayableSoftware5.SelectedItem as Kreditor;
            string strHelpPdfPath = String.Empty;

            if (kreditor != null && kreditor.HelpPDFname != String.Empty)
            {
                strHelpPdfPath = "KrediSWHelp\\" + kreditor.HelpPDFname;
            }
            else
            {
                strHelpPdfPath = "KrediSWHelp\\PePenHelpDefault.pdf";
            }

            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Application.StartupPath, strHelpPdfPath);
            if (File.Exists(p.StartInfo.FileName))
            {
                p.Start();
            }
        }

        /// <summary>
        /// Same as btnHelpSW1_Click, for slot 6.
        /// </summary>
        private void btnHelpSW6_Click(object sender, EventArgs e)
        {
            Kreditor kreditor = cbPayableSoftware6.SelectedItem as Kreditor;
            string strHelpPdfPath = String.Empty;

            if (kreditor != null && kreditor.HelpPDFname != String.Empty)
            {
                strHelpPdfPath = "KrediSWHelp\\" + kreditor.HelpPDFname;
            }
            else
            {
                strHelpPdfPath = "KrediSWHelp\\PePenHelpDefault.pdf";
            }

            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Application.StartupPath, strHelpPdfPath);
            if (File.Exists(p.StartInfo.FileName))
            {
                p.Start();
            }
        }

        #endregion events

    }
}
