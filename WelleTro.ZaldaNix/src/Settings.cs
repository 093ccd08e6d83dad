/*
 * Runs the program as a hidden form whose visible face is a tray icon with a context menu, and
 * whose page holds the settings control `zaldaNix` with Apply, OK and Cancel buttons. Events from
 * `zaldaNix` rebuild the tray menu, switch the reading mode, update the tray icon and tooltip, and
 * raise battery balloons; pen-thread events are first moved to the UI thread with `BeginInvoke`.
 * Mode changes started by the pen only set a pending flag, and the menu check marks are set on the
 * next tick of the 1500 ms `timerButtonClicked`. That tick also re-initialises Bluetooth for the
 * wireless pen and reacts to the command-line settings file appearing or disappearing. Every
 * menu-state change runs under the shared `LANGUAGECLICK_LOCK`, which keeps the event handlers and
 * the timer from working on the same menu items at once.
 */
namespace WelleTro.ZaldaNix
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    using WelleTro.ZaldaNix.CPenSDK;

    /// <summary>
    /// Represents an visible area.
    /// </summary>
    public partial class Settings : Form
    {
        /// <summary>
        /// The lock object shared by the language handlers and the timer tick. A thread may
        /// re-enter a lock it already holds, so handlers that call `OnLanguageClick` while holding
        /// it do not block themselves.
        /// </summary>
        private const string LANGUAGECLICK_LOCK = "LANGUAGECLICK_LOCK";

        /// <summary>
        /// The reading mode chosen by the pen's function button. It is written by
        /// `OnLanguageClicked` and read by the timer tick to decide which menu item to check.
        /// </summary>
        private string modeByFunctionButton;
        /// <summary>
        /// Set when a function-button mode change is waiting for the timer tick to update the check
        /// marks; the tick clears it.
        /// </summary>
        private bool modeChangeByFunctionButton = false;
        /// <summary>
        /// The mode taken when a codeline is read in text mode. The constructor and
        /// `OnCodelineReadInTextMode` both set it to "Banking".
        /// </summary>
        private string modeByCodelineReadInTextMode;
        /// <summary>
        /// Set when a codeline-driven mode change is waiting for the timer tick to update the check
        /// marks; the tick clears it.
        /// </summary>
        private bool modeChangeByCodelineReadInTextMode = false;
        /// <summary>
        /// Counts timer ticks for the wireless pen. It lets the Bluetooth steps run only after more
        /// than five ticks, and it is reset to 0 after they run.
        /// </summary>
        private int counter = 0;
        // Full until the pen reports, as ReaderContext.BatteryState starts.
        private uint lastBatteryCapacity = 100;

        public string ModeByFunctionButton
        {
            get { return this.modeByFunctionButton; }
            set { this.modeByFunctionButton = value; }
        }
        public bool ModeChangeByFunctionButton
        {
            get { return this.modeChangeByFunctionButton; }
            set { this.modeChangeByFunctionButton = value; }
        }
        public string ModeByCodelineReadInTextMode
        {
            get { return this.modeByCodelineReadInTextMode; }
            set { this.modeByCodelineReadInTextMode = value; }
        }
        public bool ModeChangeByCodelineReadInTextMode
        {
            get { return this.modeChangeByCodelineReadInTextMode; }
            set { this.modeChangeByCodelineReadInTextMode = value; }
        }

        public int Counter
        {
            get { return this.counter; }
            set { this.counter = value; }
        }

        /// <summary>
        /// context menu strip items
        /// </summary>
        private readonly List<ToolStripMenuItem> mnuLanguages = new List<ToolStripMenuItem>();
        /// <summary>
        /// Payable-software menu items, kept so the click handler and `OnReaderChanged` can reach
        /// them and set their check marks without searching the whole tray menu.
        /// </summary>
        private readonly List<ToolStripMenuItem> payeableSoftware = new List<ToolStripMenuItem>();


        /// <summary>
        /// Initializes a new instance of the Settings class.
        /// </summary>
        public Settings()
        {
            // Creates the controls and wires the designer events: connection status, battery
            // status, and the load of `zaldaNix`. This must run before the `zaldaNix`
            // subscriptions further down, because the control does not exist until this call.
            this.InitializeComponent();
            // The form starts hidden; it is shown only through the tray menu's Settings entry.
            this.Visible = false;
            // Application.Run shows the form and Mono ignores the minimized start state, so it is
            // hidden again once the window manager has taken the shown window over.
            this.Shown += delegate
            {
                // The timer disposes itself on its first tick, so the form is hidden exactly once,
                // 300 ms after `Shown`.
                System.Windows.Forms.Timer hideTimer = new System.Windows.Forms.Timer { Interval = 300 };
                hideTimer.Tick += delegate { hideTimer.Dispose(); this.Visible = false; };
                hideTimer.Start();
            };

            // Starts from the reading mode held in `ReaderContext`, so the first function-button
            // press cycles onward from the current mode.
            this.ModeByFunctionButton = ReaderContext.Instance.ReadingModeInternal;
            this.ModeChangeByFunctionButton = false;

            this.ModeByCodelineReadInTextMode = "Banking";
            this.ModeChangeByCodelineReadInTextMode = false;

            this.Counter = 0;

            // Handlers for the remaining `zaldaNix` events. Connection, battery and load are
            // already wired by `InitializeComponent`.
            this.zaldaNix.ReaderChanged += new ReaderChangedHandler(this.OnReaderChanged);
            this.zaldaNix.LanguageClick += new LanguageClickHandler(this.OnLanguageClicked);
            this.zaldaNix.SettingsChanged += new SettingsChangedHandler(this.OnSettingsChanged);
            this.zaldaNix.CodelineReadInTextMode += new CodelineReadInTextModeHandler(this.OnCodelineReadInTextMode);
            this.zaldaNix.UserLanguageChanged += new UserLanguageChangedHandler(this.OnUserLanguageChanged);
        }

        /// <summary>
        /// Display reader statuses. 
        /// </summary>
        private void DisplayReaderStatus(bool showNoConnectionDlg)
        {
            // Looks up the display item for the current reading mode, ignoring case. If no item
            // matches, the icon and tooltip are left unchanged, but the no-connection dialog below
            // can still appear.
            DisplayItem selectedTechLanguage = null;
            foreach (DisplayItem techLanguage in this.zaldaNix.ReaderTechLanguages)
            {
                if (string.Compare(techLanguage.InternalValue, ReaderContext.Instance.ReadingModeInternal, true) == 0)
                {
                    selectedTechLanguage = techLanguage;
                    break;
                }
            }

            if (selectedTechLanguage != null)
            {
                // ReaderCulture
                string readerCulture = "";
                // Maps the user language to a culture name. Any other value leaves "", which
                // `CultureInfo` treats as the invariant culture.
                switch (ReaderContext.Instance.Language)
                {
                    case UserLanguage.English:
                        readerCulture = "en";
                        break;
                    case UserLanguage.French:
                        readerCulture = "fr";
                        break;
                    case UserLanguage.German:
                        readerCulture = "de";
                        break;
                    case UserLanguage.Italian:
                        readerCulture = "it";
                        break;
                    default:
                        break;
                }
                // Setting the UI culture makes the `Properties.Resources` strings used below load
                // in the user's language.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(readerCulture);
                    
                // ReaderStatus
                if (this.zaldaNix.ConnectionStatus)
                {                    
                    // When connected, uses the mode's normal icon, and the tooltip shows the model
                    // plus, for the wireless pen, the battery level.
                    notifyIcon.Icon = selectedTechLanguage.DisplayIcon;
                    DisplayReaderStatusBatteryMessage();
                }
                else
                {
                    // When disconnected, uses the mode's disconnect icon, and the tooltip is the
                    // not-connected text formatted with the model name.
                    notifyIcon.Icon = selectedTechLanguage.DisplayDisconnectIcon;
                    notifyIcon.Text = string.Format(Properties.Resources.ReaderNotConnected, ReaderContext.Instance.Model);
                }
            }

            // MessageBox if no connection
            if (showNoConnectionDlg)
            {
                // For the wireless pen, this blocks the calling thread for 4000 ms before the
                // connection status is read again, giving the pen time to connect before the
                // dialog decision.
                if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
                {
                    Thread.Sleep(4000);
                }

                // The dialog is considered only while still disconnected and only after
                // first-start is finished.
                if (!this.zaldaNix.ConnectionStatus && (ReaderContext.Instance.FirstStart == FirstStartState.Done))
                {
                    string currentCultureFile = "";
                    switch (ReaderContext.Instance.Language)
                    {
                        case UserLanguage.English:
                            currentCultureFile = "en";
                            break;
                        case UserLanguage.French:
                            currentCultureFile = "fr";
                            break;
                        case UserLanguage.German:
                            currentCultureFile = "de";
                            break;
                        case UserLanguage.Italian:
                            currentCultureFile = "it";
                            break;
                        default:
                            break;
                    }
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(currentCultureFile);

                    // The dialog is suppressed in three cases: the user turned it off in the
                    // settings, one is already open, or a command-line settings file is being
                    // applied.
                    bool dontShowMessageBox = ReaderSettings.GetSettingBool(ReaderSettings.GUISettingKeys.DontShowMessageBox, false);
                    if (!dontShowMessageBox && !ReaderContext.Instance.NoConnectionDlgIsRunning && !ReaderContext.Instance.SetCmdLineKrediSW)
                    {
                        NoConnectionDlg noConnectionDlg = new NoConnectionDlg();
                        // The running flag is set before the dialog is shown, so a second call
                        // cannot open another dialog while this one is still open.
                        ReaderContext.Instance.NoConnectionDlgIsRunning = true;
                        // Shown modeless: the flag is cleared when the dialog closes.
                        noConnectionDlg.FormClosed += delegate { ReaderContext.Instance.NoConnectionDlgIsRunning = false; };
                        noConnectionDlg.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Build tray context menu.
        /// </summary>
        private void BuildTrayMenu()
        {
            // Rebuilds the whole menu, so it reflects the current reader type, its reading modes
            // and its software list. Old items and their handlers are dropped with the clear.
            trayMenu.Items.Clear();

            // About
            ToolStripMenuItem mnuAbout = new ToolStripMenuItem(string.Format(Properties.Resources.TrayMenuAbout, ReaderContext.Instance.Model));
            mnuAbout.Click += new System.EventHandler(this.OnAboutClick);
            trayMenu.Items.Add(mnuAbout);
            trayMenu.Items.Add(new ToolStripSeparator());

            // Settings
            ToolStripMenuItem mnuSettings = new ToolStripMenuItem(Properties.Resources.TrayMenuSettings);
            mnuSettings.Click += new System.EventHandler(this.OnSettingsClick);
            trayMenu.Items.Add(mnuSettings);
            trayMenu.Items.Add(new ToolStripSeparator());

            // Languages
            this.mnuLanguages.Clear();
            // Adds one item per reading mode. The `DisplayItem` is kept in `Tag`, because
            // `OnLanguageClick` reads the mode from there.
            foreach (DisplayItem techLanguage in zaldaNix.ReaderTechLanguages)
            {
                ToolStripMenuItem lang = new ToolStripMenuItem(techLanguage.DisplayValue);
                lang.Tag = techLanguage;
                lang.Click += new System.EventHandler(this.OnLanguageClick);
                trayMenu.Items.Add(lang);
                this.mnuLanguages.Add(lang);
            }
            trayMenu.Items.Add(new ToolStripSeparator());

            // Payable software
            this.payeableSoftware.Clear();
            // Adds one item per payable software entry from `zaldaNix`, with the `KreditorItem`
            // kept in `Tag`.
            foreach (KreditorItem software in zaldaNix.GetPayableSoftware())
            {
                ToolStripMenuItem softwareItem = new ToolStripMenuItem(software.KreditorName);
                softwareItem.Tag = software;

                // An entry named exactly this literal (case ignored) is listed but cannot be
                // clicked.
                if (string.Compare(software.KreditorName, "<nicht definiert>", true) == 0)
                {
                    softwareItem.Enabled = false;
                }
                softwareItem.Click += new System.EventHandler(this.OnPayableSoftwareClick);
                trayMenu.Items.Add(softwareItem);
                this.payeableSoftware.Add(softwareItem);
            }
            trayMenu.Items.Add(new ToolStripSeparator());

            // Test Center
            if (ReaderContext.Instance.ReaderType != ReaderType.G150Check &&
                ReaderContext.Instance.ReaderType != ReaderType.G515CheckCity)
            {
                // Test Center is left out for the `G150Check` and `G515CheckCity` reader types.
                ToolStripMenuItem mnuTestCenter = new ToolStripMenuItem(Properties.Resources.TrayMenuTestCenter);
                mnuTestCenter.Click += new System.EventHandler(this.OnTestCenterClick);
                trayMenu.Items.Add(mnuTestCenter);
            }

            // Help
            if (ReaderContext.Instance.ReaderType != ReaderType.G515CheckCity)
            {
                // Help and its separator are left out for `G515CheckCity` only.
                ToolStripMenuItem mnuHelp = new ToolStripMenuItem(Properties.Resources.TrayMenuHelp);
                mnuHelp.Click += new System.EventHandler(this.OnHelpClick);
                trayMenu.Items.Add(mnuHelp);
                trayMenu.Items.Add(new ToolStripSeparator());
            }

            // Exit
            ToolStripMenuItem mnuExit = new ToolStripMenuItem(Properties.Resources.TrayMenuExit);
            mnuExit.Click += new System.EventHandler(this.OnExitClick);
            // Exit is greyed out while first-start is active, so the program cannot be closed from
            // the tray during it.
            if (ReaderContext.Instance.FirstStart == FirstStartState.Active)
            {
                mnuExit.Enabled = false;
            }
            trayMenu.Items.Add(mnuExit);
        }

        /// <summary>
        /// On Cancel click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnCancelClick(object sender, EventArgs e)
        {
            // Only hides the page; no settings are applied, because `ChangeReaderAndSettings` is
            // not called.
            this.Visible = false;
        }

        /// <summary>
        /// On Apply click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnApplyClick(object sender, EventArgs e)
        {
            // The button checks the page as OK does; a command-line start (no sender) applies
            // without the check.
            string errMessage;
            // The timer tick calls this with a null sender for the command-line file, which skips
            // the IP check. A button click always runs the check and stops here if it fails.
            if (sender != null && !this.CheckSelectedSettings(out errMessage))
            {
                MessageBox.Show(errMessage, ReaderContext.Instance.Model, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            // Marks first-start as not to run before the settings are applied.
            ReaderContext.Instance.SkipFirstStart = FirstStartState.NoRun;

            this.ChangeReaderAndSettings();
            // Apply stays disabled until `OnSettingsChanged` reports another edit.
            this.pbApply.Enabled = false;
        }

        /// <summary>
        /// On OK click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOKClick(object sender, EventArgs e)
        {
            string errMessage;
            // Same steps as Apply, but the check is always made and the page is hidden on success.
            // Apply is not disabled here; `OnSettingsClick` disables it the next time the page
            // opens.
            if (this.CheckSelectedSettings(out errMessage))
            {
                ReaderContext.Instance.SkipFirstStart = FirstStartState.NoRun;

                this.ChangeReaderAndSettings();
                this.Visible = false;
            }
            else
            {
                MessageBox.Show(errMessage, ReaderContext.Instance.Model, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// check settings or return error message
        /// </summary>
        /// <param name="errorMessage">error message</param>
        /// <returns>bool</returns>
        private bool CheckSelectedSettings(out string errorMessage)
        {
            // Only the `G130IP` reader type has anything to check. Every other type returns true
            // with an empty message.
            bool ok = true;
            errorMessage = "";

            if (ReaderContext.Instance.ReaderType == ReaderType.G130IP)
            {
                // The address as entered on the General tab: Apply takes it into ReaderContext
                // only after this check.
                string giromatIP = this.zaldaNix.tbIP.Text;
                // IP empty
                if (giromatIP.Length < 1)
                {
                    errorMessage = "The IP must be defined!";
                    ok = false;
                }
                else  // check IP format
                {
                    string pattern = @"^(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";

                    // Create a Regex  
                    Regex regx = new Regex(pattern);
                    // Test whether the pattern matches a string
                    if (!regx.IsMatch(giromatIP))
                    {
                        // The messages are fixed English strings, not resource texts, so they do
                        // not follow the user language.
                        errorMessage = "The format of the entered IP is invalid!";
                        ok = false;
                    }
                }
            }

            return ok;
        }

        /// <summary>
        /// Change reader and settings
        /// </summary>
        private void ChangeReaderAndSettings()
        {
            // The wait cursor covers the whole apply sequence, and `finally` restores it even if a
            // step throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The `zaldaNix` steps run in this fixed order: take the values from the page,
                // change the user language, change the reader type, save, then set the reader UI
                // language.
                this.zaldaNix.SetSettingsByApply();

                this.zaldaNix.ChangeUserLanguage();

                this.zaldaNix.ReaderTypeChange();

                this.zaldaNix.SaveSettings();

                this.zaldaNix.SetReaderUI_Language();

                // Shows the product icon of the reader now in `ReaderContext` in the window
                // caption.
                this.Icon = ReaderContext.Instance.ProductIcon;
                this.ShowIcon = true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// On Settings click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSettingsClick(object sender, EventArgs e)
        {
            // Restores the window from its minimized start state before showing it. Apply is
            // disabled because nothing has been edited yet.
            this.WindowState = FormWindowState.Normal;
            this.Visible = true;
            this.pbApply.Enabled = false;
        }

        /// <summary>
        /// On Exit click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnExitClick(object sender, EventArgs e)
        {
            // stop timer
            if (this.timerButtonClicked != null && this.timerButtonClicked.Enabled)
            {
                // The timer is stopped first, so no tick runs during shutdown. This also covers
                // the case where the timer tick itself called this method with null arguments.
                this.timerButtonClicked.Stop();
            }
            
            // Shutdown order: announce the shutdown, stop the connection-state timer, take and
            // save the page's current values, close `zaldaNix`, remove the tray icon, and close
            // the form.
            EventCenter.FireApplicationShutDown();
            this.zaldaNix.StopConnectionStateTimer();
            this.zaldaNix.SetSettingsByApply();
            this.zaldaNix.SaveSettings();
            this.zaldaNix.Close();
            notifyIcon.Dispose();
            this.Close();
        }

        /// <summary>
        /// On Codeline read in text mode.
        /// </summary>
        private void OnCodelineReadInTextMode()
        {
            // The pen reports from its own thread; the tray icon is changed on the UI thread.
            if (InvokeRequired) { BeginInvoke(new Action(OnCodelineReadInTextMode)); return; }
            // Runs under the shared lock so the timer tick cannot update the check marks halfway
            // through.
            lock (LANGUAGECLICK_LOCK)
            {
                // The check marks are left to the next timer tick; this flag also stops
                // `OnLanguageClick` from setting them now.
                this.ModeChangeByCodelineReadInTextMode = true;

                List<DisplayItem> readingModes = new List<DisplayItem>();
                readingModes.Clear();

                foreach (ToolStripMenuItem langItem in this.mnuLanguages)
                {
                    DisplayItem readingMode = langItem.Tag as DisplayItem;
                    readingModes.Add(readingMode);
                }

                // A codeline read in text mode always switches the reader back to "Banking".
                this.ModeByCodelineReadInTextMode = "Banking";

                // Select readingMode
                DisplayItem readingModeFounded = null;
                // Case-insensitive search. If several items match, the last one wins; if none
                // match, the variable stays null.
                foreach (DisplayItem item in readingModes)
                {
                    if (string.Compare(item.InternalValue, this.ModeByCodelineReadInTextMode, true) == 0)
                    {
                        readingModeFounded = item;
                    }
                }

                // A temporary menu item carries the chosen mode in `Tag`. `OnLanguageClick` finds
                // the real menu item by display text, so it does not have to be the actual tray
                // item.
                ToolStripMenuItem langItems = new ToolStripMenuItem();
                EventArgs ev = new EventArgs();
                langItems.Tag = readingModeFounded;
                this.OnLanguageClick(langItems, ev);
            }
        }

        /// <summary>
        /// On change language clicked.
        /// </summary>
        private void OnLanguageClicked()
        {
            // The pen reports from its own thread; the tray icon is changed on the UI thread.
            if (InvokeRequired) { BeginInvoke(new Action(OnLanguageClicked)); return; }
            // The lock is re-entrant, so the nested `OnLanguageClick` call below can take it again
            // on the same thread.
            lock (LANGUAGECLICK_LOCK)
            {
                // The check marks are left to the next timer tick; this flag also stops
                // `OnLanguageClick` from setting them now.
                this.ModeChangeByFunctionButton = true;
                DisplayItem displayItem = null;
                
                List<DisplayItem> readingModes = new List<DisplayItem>();
                readingModes.Clear();

                foreach (ToolStripMenuItem langItem in this.mnuLanguages)
                {
                    displayItem = langItem.Tag as DisplayItem;
                    readingModes.Add(displayItem);

                    // The current mode is read from the checked menu item. If no item is checked,
                    // the last value stored in the field is kept.
                    if (langItem.Checked)
                    {
                        this.ModeByFunctionButton = displayItem.InternalValue;
                    }
                }

                // `ModeSwitch` is the ordered list of modes the function button cycles through.
                int maxModeSwitch = ReaderContext.Instance.ModeSwitch.Count;
                if (maxModeSwitch > 0)
                {
                    int indexMode = 0;
                    // Moves to the next entry and wraps to the first at the end or when the
                    // current mode is not in the list. For example, with
                    // ["Banking","Text","Barcode"]: "Text" is at index 1, so the next mode is
                    // "Barcode". "Barcode" is at index 2, and 3 is not below 3, so it wraps to
                    // "Banking". An unknown mode gives -1, which also leads to "Banking".
                    indexMode = ReaderContext.Instance.ModeSwitch.IndexOf(this.ModeByFunctionButton);

                    if ((indexMode != -1) && (indexMode + 1) < maxModeSwitch)
                    {
                        this.ModeByFunctionButton = ReaderContext.Instance.ModeSwitch[indexMode + 1];
                    }
                    else
                    {
                        this.ModeByFunctionButton = ReaderContext.Instance.ModeSwitch[0];
                    }

                    // Select readingMode
                    DisplayItem readingMode = null;
                    // Case-insensitive search for the menu item's display data. If several items
                    // match, the last one wins.
                    foreach (DisplayItem item in readingModes)
                    {
                        if (string.Compare(item.InternalValue, this.ModeByFunctionButton, true) == 0)
                        {
                            readingMode = item;
                        }
                    }

                    ToolStripMenuItem langItem = new ToolStripMenuItem();
                    EventArgs ev = new EventArgs();
                    langItem.Tag = readingMode;
                    this.OnLanguageClick(langItem, ev);
                }
                else
                {
                    // With an empty cycle list, the user gets a warning and the reading mode is
                    // unchanged.
                    MessageBox.Show(Properties.Resources.NoModesToSwitch, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// On Language click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnLanguageClick(object sender, EventArgs e)
        {
            lock (LANGUAGECLICK_LOCK)
            {
                // `sender` may be a real tray item or a temporary item built by another handler;
                // only its `Tag` is used.
                ToolStripMenuItem mnuItem = sender as ToolStripMenuItem;
                DisplayItem techLanguage = mnuItem.Tag as DisplayItem;

                bool barcodeMode = false;
                string readingLanguage = "OCRA";

                // Items are matched by their displayed text, not by reference. This is why callers
                // can pass a copied `DisplayItem` with the same `DisplayValue`.
                foreach (ToolStripMenuItem langItem in this.mnuLanguages)
                {
                    if (langItem.Text == techLanguage.DisplayValue)
                    {
                        // Check marks are set here only for direct menu clicks. For pen-driven
                        // changes, the timer tick sets them from the pending mode.
                        if (!this.ModeChangeByFunctionButton && !this.ModeChangeByCodelineReadInTextMode)
                        {
                            langItem.Checked = true;
                        }

                        if (this.zaldaNix.ConnectionStatus)
                        {                               
                            notifyIcon.Icon = techLanguage.DisplayIcon;
                        }
                        else
                        {
                            notifyIcon.Icon = techLanguage.DisplayDisconnectIcon;
                        }

                        // Only a matching item updates the global reading mode. If nothing
                        // matches, the reader is still set below, with the defaults `false` and
                        // "OCRA".
                        ReaderContext.Instance.ReadingModeInternal = techLanguage.InternalValue;
                        // Chooses the reader language from the mode: "Text" uses the configured
                        // read language; "Barcode" uses it too, with barcode mode on; "Banking"
                        // uses "OCRA"; "Digit" uses "Digits". Any other mode keeps the "OCRA"
                        // default.
                        switch (techLanguage.InternalValue)
                        {
                            case "Text":
                                readingLanguage = ReaderContext.Instance.ReadLanguage;
                                break;
                            case "Barcode":
                                barcodeMode = true;
                                readingLanguage = ReaderContext.Instance.ReadLanguage;
                                break;
                            case "Banking":
                                readingLanguage = "OCRA";
                                break;
                            case "Digit":
                                readingLanguage = "Digits";
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        if (!this.ModeChangeByFunctionButton && !this.ModeChangeByCodelineReadInTextMode)
                        {
                            langItem.Checked = false;
                        }
                    }
                }

                // Passes the chosen mode to the reader through `zaldaNix`.
                this.zaldaNix.SetReaderTechLanguage(barcodeMode, readingLanguage);
            }
        }

        /// <summary>
        /// On payable software click
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnPayableSoftwareClick(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItem = sender as ToolStripMenuItem;
            KreditorItem software = mnuItem.Tag as KreditorItem;

            foreach (ToolStripMenuItem softwareItem in this.payeableSoftware)
            {
                // `Tag` is compared by reference, so only the item holding this exact
                // `KreditorItem` is checked. `OnReaderChanged` relies on this by passing an item's
                // own `Tag` object.
                softwareItem.Checked = (softwareItem.Tag == software);
            }

            this.zaldaNix.SetKreditorSoftware(software);
        }

        /// <summary>
        /// On About click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAboutClick(object sender, EventArgs e)
        {
            // Each click opens another About window, shown without blocking.
            AboutBox aboutBox = new AboutBox();
            aboutBox.WindowState = FormWindowState.Normal;
            aboutBox.Visible = true;
        }

        /// <summary>
        /// On Test center click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnTestCenterClick(object sender, EventArgs e)
        {
            // While the modal Test Center is open, the reader is fixed to "OCRA" without barcode
            // mode, and the flag shows that the test is running.
            ReaderContext.Instance.TestCenterIsRunning = true;
            this.zaldaNix.SetReaderTechLanguage(false, "OCRA");

            TestCenter testCenter = new TestCenter();
            // prevent multiple windows
            testCenter.WindowState = FormWindowState.Normal;
            // `ShowDialog` blocks here until the Test Center is closed. The lines below then
            // restore the reader to the stored reading mode.
            testCenter.ShowDialog();

            bool barcodeMode = false;
            string readingLanguage = "OCRA";

            // Uses the same mode-to-language mapping as `OnLanguageClick`. Any other mode falls
            // back to "OCRA" without barcode mode.
            if (ReaderContext.Instance.ReadingModeInternal == "Text")
            {
                readingLanguage = ReaderContext.Instance.ReadLanguage;
            }
            else if (ReaderContext.Instance.ReadingModeInternal == "Barcode")
            {
                barcodeMode = true;
                readingLanguage = ReaderContext.Instance.ReadLanguage;
            }
            else if (ReaderContext.Instance.ReadingModeInternal == "Banking")
            {
                readingLanguage = "OCRA";
            }
            else if (ReaderContext.Instance.ReadingModeInternal == "Digit")
            {
                readingLanguage = "Digits";
            }

            this.zaldaNix.SetReaderTechLanguage(barcodeMode, readingLanguage);
            ReaderContext.Instance.TestCenterIsRunning = false;
        }
         
        /// <summary>
        /// On Help click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnHelpClick(object sender, EventArgs e)
        {
            // Stores the help file name as the help provider's namespace, then opens that same
            // value.
            ReaderContext.Instance.helpProvider.HelpNamespace = ReaderContext.Instance.HelpFileName;
            ZaldaNix.OpenAddress(ReaderContext.Instance.helpProvider.HelpNamespace);
        }

        /// <summary>
        /// On Connection status changed.
        /// </summary>
        /// <param name="connected">points if reader is connected.</param>
        private void OnConnectionStatusChanged(bool connected)
        {
            // The pen reports from its own thread; the tray icon is changed on the UI thread.
            if (InvokeRequired) { BeginInvoke(new Action<bool>(OnConnectionStatusChanged), connected); return; }
            // Passes `false`, so connection changes only update the icon and tooltip and never
            // open the no-connection dialog.
            DisplayReaderStatus(false);
        }

        /// <summary>
        /// On ZaldaNix load.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnZaldaNixLoad(object sender, EventArgs e)
        {
            // Apply starts disabled once the settings control has loaded.
            this.pbApply.Enabled = false;
        }

        /// <summary>
        /// On Battery status changed.
        /// </summary>
        /// <param name="remaingCapacity">remaining capacity</param>
        private void OnBatteryStatusChanged(uint remaingCapacity)
        {
            // Battery reports arrive from the pen's thread, so the work is moved to the UI thread,
            // where the tray icon and tooltip are changed.
            if (InvokeRequired) { BeginInvoke(new Action<uint>(OnBatteryStatusChanged), remaingCapacity); return; }
            string currentCultureFile = string.Empty;
            switch (ReaderContext.Instance.Language)
            {
                case UserLanguage.English:
                    currentCultureFile = "en";
                    break;
                case UserLanguage.French:
                    currentCultureFile = "fr";
                    break;
                case UserLanguage.German:
                    currentCultureFile = "de";
                    break;
                case UserLanguage.Italian:
                    currentCultureFile = "it";
                    break;
                default:
                    currentCultureFile = "";
                    break;
            }
            // The UI culture is set so the tooltip and balloon strings load in the user's
            // language.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(currentCultureFile);

            if (zaldaNix.ConnectionStatus)
            {
                // Print battery status in tool tip
                DisplayReaderStatusBatteryMessage();
            }

            // Show battery low message
            if ((remaingCapacity < 10) || (remaingCapacity == 15) || (remaingCapacity == 20)) // between 10% and 20% every 5%
            {
                // ReaderContext already holds the new level, so the level last reported here is
                // the one it is compared with.
                if ((ReaderContext.Instance.FirstStart == FirstStartState.Done) && (remaingCapacity < this.lastBatteryCapacity))
                {
                    // These handlers are added before each balloon; `OnBatteryEmpty` removes them
                    // again when the balloon is clicked or closed.
                    notifyIcon.BalloonTipClicked += new System.EventHandler(this.OnBatteryEmpty);
                    notifyIcon.BalloonTipClosed += new System.EventHandler(this.OnBatteryEmpty);
                    string msg = string.Format(Properties.Resources.BatteryRemainingCapacity, remaingCapacity);
                    string title = string.Format(Properties.Resources.CodelineWrongTitle, ReaderContext.Instance.Model);
                    // The balloon appears only for a drop. Going down from 21 shows 20; a repeat
                    // of 20 shows nothing; 16 shows nothing; 15 shows; 12 shows nothing; 9 and
                    // then 8 each show. Rising while charging, from 9 to 15, shows nothing,
                    // because 15 is not below 9.
                    notifyIcon.ShowBalloonTip(200, title, msg, ToolTipIcon.Info);
                }
            }
            // Updated on every report, including reports that show no balloon.
            this.lastBatteryCapacity = remaingCapacity;
        }

        /// <summary>
        /// Display battery status in ToolTip.
        /// </summary>
        private void DisplayReaderStatusBatteryMessage()
        {
            // The battery level is added to the tooltip only for the wireless pen; other readers
            // show just the connected text.
            if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
            {
                // Print battery status in tool tip
                if ((ReaderContext.Instance.IsCharging) && ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) == (int)ConnectionState.USB))
                {
                    // "Charging" is added only while the pen reports charging and the USB bit is
                    // set in the connection status bit mask.
                    notifyIcon.Text = string.Format(Properties.Resources.ReaderConnected, ReaderContext.Instance.Model) + string.Format(Properties.Resources.BatteryStatus, ReaderContext.Instance.BatteryState) + Properties.Resources.BatteryCharging;
                }
                else
                {
                    notifyIcon.Text = string.Format(Properties.Resources.ReaderConnected, ReaderContext.Instance.Model) + string.Format(Properties.Resources.BatteryStatus, ReaderContext.Instance.BatteryState);
                }
            }
            else
            {
                notifyIcon.Text = string.Format(Properties.Resources.ReaderConnected, ReaderContext.Instance.Model);
            }
        }

        /// <summary>
        /// On Reader changed.
        /// </summary>
        private void OnReaderChanged()
        {
            // Rebuilds the menu for the new reader first, because the selection steps below work
            // on the new item lists.
            this.BuildTrayMenu();
            // Formats the current title with the model name as argument {0}.
            this.Text = string.Format(this.Text, ReaderContext.Instance.Model);

            //default code area
            if (this.mnuLanguages.Count > 1)
            {
                // Select readingMode
                foreach (ToolStripMenuItem langItem in this.mnuLanguages)
                {
                    // The comparison here is exact and case-sensitive, unlike the lookups in
                    // `DisplayReaderStatus` and the pen handlers.
                    DisplayItem readingMode = langItem.Tag as DisplayItem;
                    if (readingMode.InternalValue == ReaderContext.Instance.ReadingModeInternal)
                    {
                        // Copies the matching mode into a new `DisplayItem`. `OnLanguageClick`
                        // matches by `DisplayValue`, so the copy selects the real menu item and
                        // sets the reader's reading language.
                        DisplayItem readingModeFounded = new DisplayItem(
                            readingMode.InternalValue,
                            readingMode.DisplayValue,
                            readingMode.DisplayIcon,
                            readingMode.DisplayDisconnectIcon,
                            Properties.Resources.PenNotConnected
                            );

                        ToolStripMenuItem langItemsFounded = new ToolStripMenuItem();
                        EventArgs ev = new EventArgs();
                        langItemsFounded.Tag = readingModeFounded;
                        this.OnLanguageClick(langItemsFounded, ev);
                    }
                }
            }
            else if (this.mnuLanguages.Count > 0)
            {
                // With a single reading mode, that mode is selected whatever `ReadingModeInternal`
                // holds. With none, no mode is set at all.
                DisplayItem readingMode = this.mnuLanguages[0].Tag as DisplayItem;
                DisplayItem readingModeFounded = new DisplayItem(
                    readingMode.InternalValue,
                    readingMode.DisplayValue,
                    readingMode.DisplayIcon,
                    readingMode.DisplayDisconnectIcon,
                    Properties.Resources.PenNotConnected
                    );

                ToolStripMenuItem langItemsFounded = new ToolStripMenuItem();
                EventArgs ev = new EventArgs();
                langItemsFounded.Tag = readingModeFounded;
                this.OnLanguageClick(langItemsFounded, ev);
            }


            //default krediSW area
            if (this.payeableSoftware.Count > 1)
            {
                // Select payable software
                foreach (ToolStripMenuItem softwareItem in this.payeableSoftware)
                {
                    KreditorItem software = softwareItem.Tag as KreditorItem;
                    // Selects the software whose `ComboBoxId` equals the current `CurentKrediSw`,
                    // through the same handler as a menu click.
                    if (software.ComboBoxId == ReaderContext.Instance.CurentKrediSw)
                    {
                        ToolStripMenuItem softwareItemFounded = new ToolStripMenuItem();
                        EventArgs ev = new EventArgs();
                        softwareItemFounded.Tag = software;
                        this.OnPayableSoftwareClick(softwareItemFounded, ev);
                    }
                }
            }
            else if (this.payeableSoftware.Count > 0)
            {
                // With a single software entry, it is set and checked directly. With none, no
                // software is set.
                this.zaldaNix.SetKreditorSoftware(this.payeableSoftware[0].Tag as KreditorItem);
                this.payeableSoftware[0].Checked = true;
            }

            // Passes `true`, so after a reader change the user may be shown the no-connection
            // dialog.
            this.DisplayReaderStatus(true);
        }

        /// <summary>
        /// Periodic check of pending mode changes, wireless wake-up, command line state and wrong codelines.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void timerButtonClicked_Tick(object sender, EventArgs e)
        {
            // check if button language click occured
            lock (LANGUAGECLICK_LOCK)
            {
                // Runs on the UI thread every 1500 ms, under the same lock as the mode handlers.
                // This first block sets the check marks for a mode chosen by the function button,
                // which the handler left undone.
                if (this.ModeChangeByFunctionButton)
                {
                    // Select readingMode
                    foreach (ToolStripMenuItem langItem in this.mnuLanguages)
                    {
                        DisplayItem readingMode = langItem.Tag as DisplayItem;
                        if (readingMode.InternalValue == this.ModeByFunctionButton)
                        {
                            langItem.Checked = true;
                        }
                        else
                        {
                            langItem.Checked = false;
                        }
                    }

                    // Clearing the flag lets later menu clicks set check marks directly again.
                    this.ModeChangeByFunctionButton = false;
                }

                // The same deferred check-mark update, for the mode set by a codeline read in text
                // mode.
                if (this.ModeChangeByCodelineReadInTextMode)
                {
                    // Select readingMode
                    foreach (ToolStripMenuItem langItem in this.mnuLanguages)
                    {
                        DisplayItem readingMode = langItem.Tag as DisplayItem;
                        if (readingMode.InternalValue == this.ModeByCodelineReadInTextMode)
                        {
                            langItem.Checked = true;
                        }
                        else
                        {
                            langItem.Checked = false;
                        }
                    }
                    this.ModeChangeByCodelineReadInTextMode = false;
                }

                // Wake up for wireless
                if (ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
                {
                    // Traced from 0, the counter rises by one on each tick until it reaches 6; the
                    // next tick passes the `> 5` test, so the Bluetooth steps run at most every
                    // seventh tick, about 10.5 s. Initialisation is skipped during first-start.
                    if (!ReaderContext.Instance.BTInitialized && !(ReaderContext.Instance.FirstStart == FirstStartState.Active) && this.Counter > 5)
                    {
                        if (CPenCoreWrapper.BluetoothInitialization())
                        {
                            // A successful initialisation resets the counter, so the restart step
                            // below is skipped on this same tick.
                            ReaderContext.Instance.BTInitialized = true;
                            this.Counter = 0;
                        }
                    }
                    // While initialised but not connected, Bluetooth is stopped and started again.
                    // If the restart fails, it is marked as not initialised, so a later tick tries
                    // a fresh initialisation.
                    if (ReaderContext.Instance.BTInitialized && !this.zaldaNix.ConnectionStatus && this.Counter > 5)
                    {
                        if (CPenCoreWrapper.BluetoothUninitialization())
                        {
                            if (!CPenCoreWrapper.BluetoothInitialization())
                            {
                                ReaderContext.Instance.BTInitialized = false;
                                this.Counter = 0;
                            }
                        }
                    }

                    // Ends each cycle: once the counter is above 5, it goes back to 0; otherwise
                    // it counts up by one.
                    if (this.Counter > 5)
                    {
                        this.Counter = 0;
                    }
                    else
                    {
                        this.Counter++;
                    }
                }


                // React to the command line settings file
                if (ReaderContext.Instance.ProgramWasNotRunning)
                {
                    // If the program was started without an instance already running and the
                    // command-line file has gone, the program exits. The early return skips the
                    // rest of the tick.
                    if (!File.Exists(ReaderSettings.GetSettingsPath("StartCmdLine.xml")))
                    {
                        ReaderContext.Instance.ProgramWasNotRunning = false;
                        OnExitClick(null, null);
                        return;
                    }
                }
                if (!ReaderContext.Instance.SetCmdLineKrediSW)
                {
                    // A newly appeared command-line file is applied once through Apply with a null
                    // sender, which skips the IP check. The flag prevents a repeat apply and also
                    // suppresses the no-connection dialog.
                    if (File.Exists(ReaderSettings.GetSettingsPath("StartCmdLine.xml")))
                    {
                        ReaderContext.Instance.SetCmdLineKrediSW = true;
                        OnApplyClick(null, null);
                    }
                }
                if (ReaderContext.Instance.SetCmdLineKrediSW)
                {
                    // When the file disappears, the flag is cleared, the removal is marked, and
                    // Apply runs again.
                    if (!File.Exists(ReaderSettings.GetSettingsPath("StartCmdLine.xml")))
                    {
                        ReaderContext.Instance.SetCmdLineKrediSW = false;
                        ReaderContext.Instance.RemoveCmdLineKrediSW = true;
                        OnApplyClick(null, null);
                    }
                }


                // Test if Codeline was wrong                
                if (ReaderContext.Instance.CodelineWrong)
                {
                    // The wrong-codeline flag is cleared after the balloon is shown, so each flag
                    // raise gives one balloon; `OnNotifyWrongCodeline` removes these handlers
                    // again.
                    notifyIcon.BalloonTipClicked += new System.EventHandler(this.OnNotifyWrongCodeline);
                    notifyIcon.BalloonTipClosed += new System.EventHandler(this.OnNotifyWrongCodeline);
                    string title = string.Format(Properties.Resources.CodelineWrongTitle, ReaderContext.Instance.Model);
                    notifyIcon.ShowBalloonTip(200, title, Properties.Resources.CodelineWrong, ToolTipIcon.Info);
                    ReaderContext.Instance.CodelineWrong = false;
                }
            }
        }

        /// <summary>
        /// the notify was clicked - show the codeline window
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnNotifyWrongCodeline(object sender, EventArgs e)
        {
            // Clicking or closing the balloon brings the shared codeline window to the front.
            ShowCodline showCodline = ReaderContext.Instance.AppShowCodeline;
            showCodline.BringToFront();
            showCodline.Activate();
            showCodline.Refresh();

            // A new delegate for the same method and target equals the one that was added, so both
            // handlers are removed and the next balloon starts clean.
            notifyIcon.BalloonTipClicked -= new System.EventHandler(this.OnNotifyWrongCodeline);
            notifyIcon.BalloonTipClosed -= new System.EventHandler(this.OnNotifyWrongCodeline);
        }

        /// <summary>
        /// battery is running down
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnBatteryEmpty(object sender, EventArgs e)
        {
            // Only removes the battery balloon handlers, so one clicked or closed balloon does not
            // leave them attached.
            notifyIcon.BalloonTipClicked -= new System.EventHandler(this.OnBatteryEmpty);
            notifyIcon.BalloonTipClosed -= new System.EventHandler(this.OnBatteryEmpty);
        }

        /// <summary>
        /// On GUI Settings changed
        /// </summary>
        private void OnSettingsChanged()
        {
            // Any edit on the page enables Apply. Apply, opening the page, and the control's load
            // disable it again.
            if (!this.pbApply.Enabled)
            {
                this.pbApply.Enabled = true;
            }
        }

        /// <summary>
        /// On user language changed
        /// </summary>
        /// <param name="culture">The selected culture (string).</param>
        private void OnUserLanguageChanged(string culture)
        {
            // `culture` is passed to `CultureInfo` as a culture name.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelleTro.ZaldaNix.Settings));
            resources.ApplyResources(this, "$this");
            // Reapplies the form's own texts and each direct child control's resources, found by
            // the control's `Name`. The tray menu texts are not changed here; they come from
            // `Properties.Resources` when `BuildTrayMenu` runs.
            foreach (Control c in this.Controls)
            {
                resources.ApplyResources(c, c.Name);
            }
        }
    }
}
