/*
 * Connects the pen's scanning core and two OCR engines to the application. The constructor
 * initialises all three wrappers under a splash screen, subscribes private handlers to their
 * static events, then applies the read language and log level. Each scan result arrives through
 * one of these handlers, which passes it to an optional UI callback and then types it into the
 * focused window. It is typed either as raw text followed by a configured separator key or, for a
 * payment codeline parsed by ESR_Beleg, through OutputManager with the current Kreditor. File
 * images go to the mobile OCR engine and buffer images to the OCR-B wrapper, whose event drives
 * the codeline retry loop. Unload detaches the same handlers and uninitialises the wrappers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelleTro.ZaldaNix.Icons;
using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix.CPenSDK
{
    public class CPenHost : ICCReader
    {
        /// <summary>
        /// Callback set by the UI through the write-only PenConnectDelegate property; it stays null
        /// until set, and the connect handler checks for null before invoking it.
        /// </summary>
        private PenConnectDelegate penConnectDelegate;
        
        /// <summary>
        /// Callbacks set through the matching write-only properties further down. The scan,
        /// battery, image, text and button handlers each skip the callback they use while it is
        /// still null.
        /// </summary>
        private ShowMessageBoxDelegate showMessageBoxDelegate;
        private ShowImageDelegate showImageDelegate;
        private ScanStartDelegate scanStartDelegate;
        private ScanStopDelegate scanStopDelegate;
        private ScanFailedDelegate scanFailedDelegate;
        private TextScannedDelegate textScannedDelegate;
        private TextMobileScannedDelegate textMobileScannedDelegate;
        private PenButtonClickedDelegate penButtonClickedDelegate;
        private OcrBTextScannedDelegate ocrBTextScannedDelegate;
        private PenBatteryStatusDelegate penBatteryStatusDelegate;
        private FirstConnectDelegate firstConnectDelegate;
        private CodelineReadInTextModeDelegate codelineReadInTextModeDelegate;
        private bool keyWasPressed;
        /// <summary>
        /// Handed to OutputManager whenever a codeline is typed; the OCR-B handler also reads
        /// kreditor.Name directly on both its success and error paths.
        /// </summary>
        private Kreditor kreditor;

        public CPenHost()
        {
            // Initialisation comes first, so SetLanguage and SetLogLevel reach wrappers that
            // InitializeCPenHostSDK has already set up; an initialisation exception propagates out
            // of the constructor.
            InitializeCPenHostSDK();

            // If no pen is connected yet, this only records ReadLanguage in TechLanguage, as
            // SetLanguage shows.
            SetLanguage(ReaderContext.Instance.ReadLanguage);
            SetLogLevel(AbbyyMobileOcrAPILogLevel.ABBYYOCR_API_DEBUG);
        }

        public string PenSerialNumber
        {
            get { return CPenCoreWrapper.PenSerialNumber; }
        }

        public string PenVersionNumber
        {
            get { return CPenCoreWrapper.PenVersionNumber; }
        }

        public string TechLanguage
        {
            // TechLanguage lives in the static CPenCoreWrapper, not in this instance, so every
            // CPenHost reads and writes the same value.
            get { return CPenCoreWrapper.TechLanguage; }
            set { CPenCoreWrapper.TechLanguage = value; }
        }

        public bool KeyWasPressed
        {
            get { return keyWasPressed; }
            set { keyWasPressed = value; }
        }

        public Kreditor Kreditor
        {
            get { return kreditor; }
            set { kreditor = value; }
        }

        public void SetLogLevel(AbbyyMobileOcrAPILogLevel level)
        {
            AbbyyMobileOcrWrapper.SetLogLevel(level);
        }

        public void SetLanguage(string lang)
        {
            // The language reaches the mobile OCR engine only while a pen is connected, but
            // TechLanguage is updated in every case, so the core wrapper always holds the last
            // requested value.
            if (IsPenConnected())
            {
               AbbyyMobileOcrWrapper.SetLanguage(lang); 
            }
            
            TechLanguage = lang;
        }

        public void RecognizeImageFromFile(string path)
        {
            AbbyyMobileOcrWrapper.RecognizeImageFromFile(path);
        }

        public void SendTextToCursor(string text)
        {
            CDirectWrapper.SendTextToCursor(text);
        }

        public void InitializeCPenHostSDK()
        {
            try
            {
                // The splash screen is skipped while the first-start flow is active; otherwise it
                // stays up until all three engines are initialised.
                if (ReaderContext.Instance.FirstStart != FirstStartState.Active)
                {
                    SplashScreen.ShowSplashScreen();
                }

                // Order is pen core, then mobile OCR, then OCR-B; if one throws, the ones after it
                // are not initialised in this call.
                InitializeCPenCore();
                InitializeAbbyyMobileOcr();
                InitializeOCRB();

                SplashScreen.CloseForm();
            }
            catch (Exception)
            {
                // If any initialiser throws, the splash screen is closed and the exception is
                // rethrown with its stack trace.
                SplashScreen.CloseForm();
                throw;
            }
        }

        public bool IsPenConnected()
        {
            return CPenCoreWrapper.IsPenConnected();
        }

        private void InitializeCPenCore()
        {
            // The IsInitialized guard prevents a second call from attaching the handlers twice; if
            // the core is already initialised, this instance attaches none.
            if (!CPenCoreWrapper.IsInitialized)
            {
                // Handlers are attached before Initialize, so events the core raises from the
                // moment it starts already reach this host.
                CPenCoreWrapper.barcodeScannedEvent += CPenCoreWrapper_barcodeScannedEvent;
                CPenCoreWrapper.imageScannedToBufferEvent += CPenCoreWrapper_imageScannedToBufferEvent;
                CPenCoreWrapper.imageScannedToFileEvent += CPenCoreWrapper_imageScannedToFileEvent;
                CPenCoreWrapper.penBatteryStatusEvent += CPenCoreWrapper_penBatteryStatus;
                CPenCoreWrapper.penButtonPressedEvent += CPenCoreWrapper_penButtonPressedEvent;
                CPenCoreWrapper.penConnectEvent += CPenCoreWrapper_penConnectEvent;
                CPenCoreWrapper.scanFailEvent += CPenCoreWrapper_scanFailEvent;
                CPenCoreWrapper.scanStartEvent += CPenCoreWrapper_scanStartEvent;
                CPenCoreWrapper.scanStopEvent += CPenCoreWrapper_scanStopEvent;

                CPenCoreWrapper.Initialize();
            }
        }

        private void InitializeAbbyyOcr()
        {
            if (!AbbyyOcrWrapper.IsInitialized)
            {
                AbbyyOcrWrapper.Initialize();
                AbbyyOcrWrapper.textScannedEvent += AbbyyOcrWrapper_textScannedEvent;
            }
        }

        private void InitializeAbbyyMobileOcr()
        {
            if (!AbbyyMobileOcrWrapper.IsInitialized)
            {
                // Here Initialize runs before the handler is attached, so if it throws, no
                // subscription is left behind; InitializeOCRB uses the same order.
                AbbyyMobileOcrWrapper.Initialize();
                AbbyyMobileOcrWrapper.textMobileScannedEvent += AbbyyMobileOcrWrapper_textMobileScannedEvent;
            }
        }

        private void InitializeOCRB()
        {
            if (!CPenOcrBWrapper.IsInitialized)
            {
                CPenOcrBWrapper.Initialize();
                CPenOcrBWrapper.ocrBScannedEvent += CPenOcrBWrapper_ocrBRecognizedEvent;
            }
        }


        /// <summary>
        /// Pass-through from the core event to the UI callback with a null check. The battery, scan
        /// fail, scan start and scan stop handlers below follow the same pattern.
        /// </summary>
        private void CPenCoreWrapper_penConnectEvent(bool connected)
        {
            if (penConnectDelegate != null)
            {
                penConnectDelegate.Invoke(connected);
            }
        }

        private void CPenCoreWrapper_penBatteryStatus(uint RemainingCapacity)
        {
            if (penBatteryStatusDelegate != null)
            {
                penBatteryStatusDelegate.Invoke(RemainingCapacity);
            }
        }

        private void CPenCoreWrapper_buttonClickEvent()
        {
            if (penButtonClickedDelegate != null)
            {
                penButtonClickedDelegate.Invoke();
            }
        }

        /// <summary>
        /// Acts only when the byte is 0; any other value is ignored. The configured FunctionButton
        /// chooses one of three actions: a single key sent to the focused window, the configured
        /// InsertText typed at the cursor, or, for ModeSwitch, the UI's button callback. None and
        /// any value not listed do nothing.
        /// </summary>
        private void CPenCoreWrapper_penButtonPressedEvent(byte up)
        {
            if (up == 0)
            {
                switch (ReaderContext.Instance.FunctionButton)
                {
                    case FunctionButton.None:
                        break;
                    case FunctionButton.Tab:
                        OutputToCursor.SendKey(OutputToCursor.VK.TAB);
                        break;
                    case FunctionButton.Return:
                        OutputToCursor.SendKey(OutputToCursor.VK.RETURN);
                        break;
                    case FunctionButton.Backspace:
                        OutputToCursor.SendKey(OutputToCursor.VK.BACK);
                        break;
                    case FunctionButton.Escape:
                        OutputToCursor.SendKey(OutputToCursor.VK.ESCAPE);
                        break;
                    case FunctionButton.InsertText:
                        CDirectWrapper.SendTextToCursor(ReaderContext.Instance.InsertText);
                        break;
                    case FunctionButton.ModeSwitch:
                        if (penButtonClickedDelegate != null)
                        {
                            penButtonClickedDelegate.Invoke();
                        }
                        break;
                }
            }
        }

        private void CPenCoreWrapper_scanFailEvent()
        {
            if (scanFailedDelegate != null)
            {
                scanFailedDelegate.Invoke();
            }
        }

        private void CPenCoreWrapper_scanStartEvent()
        {
            if (scanStartDelegate != null)
            {
                scanStartDelegate.Invoke();
            }
        }

        private void CPenCoreWrapper_scanStopEvent()
        {
            if (scanStopDelegate != null)
            {
                scanStopDelegate.Invoke();
            }
        }

        /// <summary>
        /// The UI callback sees the raw text first. Then the text is tried as a payment codeline.
        /// Only if it parses and the user answers Yes does it go out through OutputManager instead
        /// of being typed.
        /// </summary>
        private void AbbyyMobileOcrWrapper_textMobileScannedEvent(string text)
        {
            if (textMobileScannedDelegate != null)
            {
                textMobileScannedDelegate.Invoke(text);
            }

            ESR_Beleg esrBeleg = new ESR_Beleg();
            esrBeleg.LoadESR(text);

            if (esrBeleg.IsESR_OK())
            {
                string local = string.Empty;

                // The UI culture is set before the question dialog is created, so the dialog picks
                // up resources for the user's language. For example, German maps to "de". An
                // unmapped language leaves the empty name, which CultureInfo treats as the
                // invariant culture.
                switch (ReaderContext.Instance.Language)
                {
                    case UserLanguage.English:
                        local = "en";
                        break;
                    case UserLanguage.French:
                        local = "fr";
                        break;
                    case UserLanguage.German:
                        local = "de";
                        break;
                    case UserLanguage.Italian:
                        local = "it";
                        break;
                    default:
                        local = "";
                        break;
                }

                System.Threading.Thread.CurrentThread.CurrentUICulture = new
                    System.Globalization.CultureInfo(local);

                var msg = new QuestionForChangeToBanking();
                msg.WindowState = FormWindowState.Normal;

                if (msg.ShowDialogBeforeTyping() == System.Windows.Forms.DialogResult.Yes)
                {
                    OutputManager outputManager = new OutputManager();
                    outputManager.ESRBeleg = esrBeleg;
                    outputManager.Kreditor = this.kreditor;
                    outputManager.SendStrToWindow();

                    if (codelineReadInTextModeDelegate != null)
                    {
                        codelineReadInTextModeDelegate.Invoke();
                    }
                    // Returning here skips the raw-text output below, so a codeline accepted as
                    // banking is not typed a second time.
                    return;
                }
            }

            // Reached when the text is not a valid codeline or the user declines: the text is
            // typed as is, followed by the TextSeparator key, if one is configured.
            CDirectWrapper.SendTextToCursor(text);
            switch (ReaderContext.Instance.TextSeparator)
            {
                case Separator.None:
                    break;
                case Separator.Tab:
                    OutputToCursor.SendKey(OutputToCursor.VK.TAB);
                    break;
                case Separator.Return:
                    OutputToCursor.SendKey(OutputToCursor.VK.RETURN);
                    break;
                case Separator.Space:
                    OutputToCursor.SendKey(OutputToCursor.VK.SPACE);
                    break;
            }
        }

        /// <summary>
        /// Same typing path as the mobile handler's fallback but without the codeline check:
        /// callback, text, then the TextSeparator key.
        /// </summary>
        private void AbbyyOcrWrapper_textScannedEvent(string text)
        {
            if (textScannedDelegate != null)
            {
                textScannedDelegate.Invoke(text);
            }
            CDirectWrapper.SendTextToCursor(text);
            switch (ReaderContext.Instance.TextSeparator)
            {
                case Separator.None:
                    break;
                case Separator.Tab:
                    OutputToCursor.SendKey(OutputToCursor.VK.TAB);
                    break;
                case Separator.Return:
                    OutputToCursor.SendKey(OutputToCursor.VK.RETURN);
                    break;
                case Separator.Space:
                    OutputToCursor.SendKey(OutputToCursor.VK.SPACE);
                    break;
            }
        }

        /// <summary>
        /// Shows the scanned image, then runs file-based recognition. A recognition exception is
        /// reported through the message box callback instead of propagating into the core's event.
        /// </summary>
        private void CPenCoreWrapper_imageScannedToFileEvent(string path)
        {
            if (showImageDelegate != null)
            {
                showImageDelegate.Invoke(path);
            }

            try
            {
                AbbyyMobileOcrWrapper.RecognizeImageFromFile(path);
            }
            catch (Exception ex)
            {
                showMessageBoxDelegate.Invoke(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// OCR-B recognition raises ocrBScannedEvent from inside this call, so the whole codeline
        /// handler, dialogs included, runs within this try. Any exception it throws is shown with
        /// its inner exception appended.
        /// </summary>
        private void CPenCoreWrapper_imageScannedToBufferEvent(byte[] pImageData, int lImageWidth, int lImageHeight, int lImageByteWidth, int lResolution)
        {
            try
            {
                CPenOcrBWrapper.OcrBRecognizeImageData(pImageData, lImageWidth, lImageHeight, lImageByteWidth, lResolution);
            }
            catch (Exception ex)
            {
                showMessageBoxDelegate.Invoke(ex.Message + "\n" + ex.InnerException, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Receives the OCR-B reading plus a mobile OCR reading of the same image. It retries until
        /// one of them parses as a payment codeline, the user cancels the edit dialog, or the
        /// passes run out.
        /// </summary>
        private void CPenOcrBWrapper_ocrBRecognizedEvent(string ocrBText,string textCodeline)
        {
            OutputManager outputManager = new OutputManager();
            ESR_Beleg esrBeleg = new ESR_Beleg();
            bool done = false;

            string local = "";
            // Unlike the mobile handler there is no default case, but the effect is the same: an
            // unmapped language keeps "" and so the invariant culture.
            switch (ReaderContext.Instance.Language)
            {
                case UserLanguage.English:
                    local = "en";
                    break;
                case UserLanguage.French:
                    local = "fr";
                    break;
                case UserLanguage.German:
                    local = "de";
                    break;
                case UserLanguage.Italian:
                    local = "it";
                    break;
            }

            System.Threading.Thread.CurrentThread.CurrentUICulture = new
                System.Globalization.CultureInfo(local);

            // At most four passes, i = 0 to 3. Example: on pass 0 the OCR-B text is invalid but
            // textCodeline is valid, so ocrBText takes textCodeline and pass 1 loads it as the
            // primary candidate. If both stay invalid and the edit dialog is enabled, passes 0, 1
            // and 2 offer it with attempt numbers 1, 2 and 3.
            for (var i = 0; i <= 3 && done == false; i++)
            {
                
                esrBeleg.LoadESR(ocrBText);

                // While TestCenterIsRunning is true, the codeline is sent even when it fails
                // validation.
                if (esrBeleg.IsESR_OK() || ReaderContext.Instance.TestCenterIsRunning == true)
                {

                    outputManager.ESRBeleg = esrBeleg;
                    outputManager.Kreditor = kreditor;
                    // The error box only informs; output still continues with the same Kreditor.
                    if (kreditor.Name == @"<nicht definiert>")
                    {
                        MessageBox.Show(Resources.NoSoftwareSelected, ReaderContext.Instance.Model, MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                    outputManager.SendStrToWindow();
                    done = true;
                    // The success beep plays only after the output has been sent.
                    if (ReaderContext.Instance.CodelineBeepOnOK == true)
                    {
                        new System.Media.SoundPlayer(ResourceImageAudio.ocr_read).Play();
                    }
                    
                }
                else if (i < 3)
                {
                    // On passes 0 to 2, the mobile OCR reading is tried as the alternative
                    // candidate.
                    esrBeleg.LoadESR(textCodeline);

                    if (esrBeleg.IsESR_OK())
                    {
                        // Replacing ocrBText makes the next pass load this reading as its primary
                        // candidate.
                        ocrBText = textCodeline;
                    }
                    else
                    {
                        if (ReaderContext.Instance.CodelineBeepOnError == true)
                        {
                            new System.Media.SoundPlayer(ResourceImageAudio.ocr_error).Play();
                        }

                        if (ReaderContext.Instance.CodelineTextOnError == true)
                        {

                            // For the two names checked first, F8 is sent before TextOnError; for
                            // the third name, F6 is sent.
                            if (kreditor.Name == "SELLAZA.PayMaker" || kreditor.Name == "PayMaker")
                            {
                                OutputToCursor.SendKey(OutputToCursor.VK.F8);
                            }
                            if (kreditor.Name == "ABACUS")
                            {
                                OutputToCursor.SendKey(OutputToCursor.VK.F6);
                            }

                            CDirectWrapper.SendTextToCursor(ReaderContext.Instance.TextOnError);
                        }

                        if (ReaderContext.Instance.CodelineShowOnError == true)
                        {
                            ShowCodline EditCodeline = new ShowCodline();

                            // Only the first pass marks the codeline as wrong and stores the
                            // dialog in ReaderContext.
                            if (i < 1)
                            {
                                ReaderContext.Instance.CodelineWrong = true;
                                ReaderContext.Instance.AppShowCodeline = EditCodeline;
                            }

                            // The dialog is pre-filled with the current candidate so the user
                            // corrects it instead of retyping it.
                            EditCodeline.CodelineToEdit = ocrBText;
                            EditCodeline.ImageDir = ReaderSettings.GetSettingsPath("btPayPen.bmp");

                            // When the dialog opens, Cancel ends the loop but the edited text is
                            // still copied to ocrBText. Any other result leaves done false, so the
                            // next pass validates the edit.
                            if (EditCodeline.ShowCodlineDialog("PayPen", i + 1))
                            {
                                var result = EditCodeline.ShowDialogBeforeTyping();
                                if (result == DialogResult.Cancel)
                                {
                                    done = true;
                                }
                                ocrBText = EditCodeline.CodelineToEdit;
                            }
                            else
                            {
                                // If the dialog cannot be set up, done stays false and the next
                                // pass retries with the unchanged text.
                                showMessageBoxDelegate.Invoke("Failed to initialize the ShowCodelineDialog!", MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            // Without the edit dialog nothing can change between passes, so the
                            // first failure ends the loop.
                            done = true;
                        }
                    }
                }
                else
                {
                    // Pass 3 has no fallback reading or dialog, so a failed check there ends the
                    // loop.
                    done = true;
                }
            }
        }
    
        private void CPenCoreWrapper_barcodeScannedEvent(string str)
        {
            CDirectWrapper.SendTextToCursor(str);
            // Barcodes use BarcodeSeparator, configured separately from the TextSeparator used for
            // OCR text.
            switch (ReaderContext.Instance.BarcodeSeparator)
            {
                case Separator.None:
                    break;
                case Separator.Tab:
                    OutputToCursor.SendKey(OutputToCursor.VK.TAB);
                    break;
                case Separator.Return:
                    OutputToCursor.SendKey(OutputToCursor.VK.RETURN);
                    break;
                case Separator.Space:
                    OutputToCursor.SendKey(OutputToCursor.VK.SPACE);
                    break;
            }
        }

        /// <summary>
        /// Write-only setters; assigning null removes a callback. Handlers read the fields when an
        /// event fires, so callbacks can be set or changed after construction.
        /// </summary>
        public PenConnectDelegate PenConnectDelegate
        {
            set
            {
                penConnectDelegate = value;
            }
        }
        public FirstConnectDelegate FirstConnectDelegate
        {
            set
            {
                firstConnectDelegate = value;
            }
        }

        public PenButtonClickedDelegate PenButtonClickedDelegate
        {
            set
            {
                penButtonClickedDelegate = value;
            }
        }

        public ScanStartDelegate ScanStartDelegate
        {
            set
            {
                scanStartDelegate = value;
            }
        }

        public ScanStopDelegate ScanStopDelegate
        {
            set
            {
                scanStopDelegate = value;
            }
        }

        public ScanFailedDelegate ScanFailedDelegate
        {
            set
            {
                scanFailedDelegate = value;
            }
        }

        public TextScannedDelegate TextScannedDelegate
        {
            set
            {
                textScannedDelegate = value;
            }
        }

        public TextMobileScannedDelegate TextMobileScannedDelegate
        {
            set
            {
                textMobileScannedDelegate = value;
            }
        }

        public ShowMessageBoxDelegate ShowMessageBoxDelegate
        {
            set
            {
                showMessageBoxDelegate = value;
            }
        }

        public ShowImageDelegate ShowImageDelegate
        {
            set
            {
                showImageDelegate = value;
            }
        }

        public OcrBTextScannedDelegate OcrBTextScannedDelegate
        {
            set
            {
                ocrBTextScannedDelegate = value;
            }
        }

        public PenBatteryStatusDelegate PenBatteryStatusDelegate
        {
            set
            {
                penBatteryStatusDelegate = value;
            }
        }

        public CodelineReadInTextModeDelegate CodelineReadInTextModeDelegate
        {
            set
            {
                codelineReadInTextModeDelegate = value;
            }
        }

        public bool Initialized
        {
            // Reflects only the pen core; the two OCR wrappers keep their own flags.
            get { return CPenCoreWrapper.IsInitialized; }
        }

        public bool IsReaderConnected()
        {
            return CPenCoreWrapper.IsPenConnected();
        }

        public bool CanReadText
        {
            get { return true; }
        }

        /// <summary>
        /// Offers the same four modes, "Text", "Digit", "Banking" and "Barcode", with
        /// model-specific icons. Any ReaderType other than the two listed yields an empty array.
        /// </summary>
        public DisplayItem[] GetReaderTechLanguages()
        {
            System.Collections.Generic.List<DisplayItem> list =
                new System.Collections.Generic.List<DisplayItem>();

            switch (ReaderContext.Instance.ReaderType)
            {
                case ReaderType.PayPen:
                    list.Add(new DisplayItem("Text", Properties.Resources.DisplayReadingModeText, Icons.Icons.PayPenConnectTexts, Icons.Icons.PayPenDisconnected, Properties.Resources.PenNotConnected));
                    list.Add(new DisplayItem("Digit", Properties.Resources.DisplayReadingModeDigit, Icons.Icons.PayPenConnectDigits, Icons.Icons.PayPenDisconnected, Properties.Resources.PenNotConnected));
                    list.Add(new DisplayItem("Banking", Properties.Resources.DisplayReadingModeBanking, Icons.Icons.PayPenConnectBanking, Icons.Icons.PayPenDisconnected, Properties.Resources.PenNotConnected));
                    list.Add(new DisplayItem("Barcode", Properties.Resources.DisplayReadingModeBarcode, Icons.Icons.PayPenConnectBarcodes, Icons.Icons.PayPenDisconnected, Properties.Resources.PenNotConnected));
                    break;
                case ReaderType.PayPenWireless:
                    list.Add(new DisplayItem("Text", Properties.Resources.DisplayReadingModeText, Icons.Icons.WPayPenConnectTexts, Icons.Icons.WPayPenDisconnected, Properties.Resources.PenNotConnected));
                    list.Add(new DisplayItem("Digit", Properties.Resources.DisplayReadingModeDigit, Icons.Icons.WPayPenConnectDigits, Icons.Icons.WPayPenDisconnected, Properties.Resources.PenNotConnected));
                    list.Add(new DisplayItem("Banking", Properties.Resources.DisplayReadingModeBanking, Icons.Icons.WPayPenConnectBanking, Icons.Icons.WPayPenDisconnected, Properties.Resources.PenNotConnected));
                    list.Add(new DisplayItem("Barcode", Properties.Resources.DisplayReadingModeBarcode, Icons.Icons.WPayPenConnectBarcodes, Icons.Icons.WPayPenDisconnected, Properties.Resources.PenNotConnected));
                    break;
            }                    

            return list.ToArray();
        }

        public void SetReaderLanguage(bool barcode,string language)
        {
            // The OCR language changes only when barcode mode is off, so the last text language
            // stays set while reading barcodes.
            CPenCoreWrapper.EnableBarcode(barcode);
            if (!barcode)
            {
                SetLanguage(language);
            }
        }

        public void SetReaderUILanguage()
        {
        }

        /// <summary>
        /// Detaches the handlers attached during initialisation, then uninitialises the core,
        /// mobile OCR and OCR-B in that order. An exception from one step stops the steps after it,
        /// and CPenOcrBWrapper.Uninitialize throws on any non-OK status.
        /// </summary>
        public void Unload()
        {
            CPenCoreWrapper.barcodeScannedEvent -= CPenCoreWrapper_barcodeScannedEvent;
            CPenCoreWrapper.imageScannedToBufferEvent -= CPenCoreWrapper_imageScannedToBufferEvent;
            CPenCoreWrapper.imageScannedToFileEvent -= CPenCoreWrapper_imageScannedToFileEvent;
            CPenCoreWrapper.penBatteryStatusEvent -= CPenCoreWrapper_penBatteryStatus;
            CPenCoreWrapper.penButtonPressedEvent -= CPenCoreWrapper_penButtonPressedEvent;
            CPenCoreWrapper.penConnectEvent -= CPenCoreWrapper_penConnectEvent;
            CPenCoreWrapper.scanFailEvent -= CPenCoreWrapper_scanFailEvent;
            CPenCoreWrapper.scanStartEvent -= CPenCoreWrapper_scanStartEvent;
            CPenCoreWrapper.scanStopEvent -= CPenCoreWrapper_scanStopEvent;
            CPenCoreWrapper.UnInitialize();

            AbbyyMobileOcrWrapper.textMobileScannedEvent -= AbbyyMobileOcrWrapper_textMobileScannedEvent;
            AbbyyMobileOcrWrapper.UnInitialize();

             CPenOcrBWrapper.ocrBScannedEvent -= CPenOcrBWrapper_ocrBRecognizedEvent;
            CPenOcrBWrapper.Uninitialize();
          }

    }
}
