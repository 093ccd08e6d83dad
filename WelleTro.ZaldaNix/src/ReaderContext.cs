/*
 * Holds the settings shared across the application as one lazily built singleton, plus a small
 * item type that pairs combo box text with an object. Nearly every member is a private field with
 * a default value behind a plain get/set property. The setters for ReaderType, ImageType,
 * Resolution and OperatingMode replace undefined enum values with a fallback. Setting Language is
 * the only step that refreshes the shared HelpProvider's namespace: it reads HelpFileName, which
 * picks one of two URL builders by reader type and language. Changing ReaderType afterwards leaves
 * the namespace unchanged until Language is set again. SetHelpKeyword and ShowHelp attach topic
 * ids to controls through that same HelpProvider.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using WelleTro.ZaldaNix.FENDATOR;

namespace WelleTro.ZaldaNix
{
    #region ReaderContext class
    
    /// <summary>
    /// Process-wide singleton holding the settings shared by the whole application; the private
    /// constructor means Instance is the only way to reach it.
    /// </summary>
    public sealed class ReaderContext
    {
        #region variables

        /// <summary>
        /// Public so forms can attach it directly; its HelpNamespace is reassigned whenever
        /// Language is set, so controls registered here follow the language.
        /// </summary>
        public HelpProvider helpProvider = new HelpProvider();

        /// <summary>
        /// Has no initializer, so it starts false like the other bool fields here that have none.
        /// </summary>
        private bool showMessageBox;

        /// <summary>
        /// Starts at the enum's zero value, and its setter stores any value without a check.
        /// </summary>
        private ReaderGroup readerGroup;

        private UserLanguage language;

        private string model;

        private ReaderType readerType;

        /// <summary>
        /// Zero until a caller sets it; the property stores any Int32 unchanged.
        /// </summary>
        private int productFlag = 0;

        /// <summary>
        /// HelpFileName, the Language setter and ShowHelp never read this value; it is stored only
        /// for callers of HelpPath.
        /// </summary>
        private string helpPath = string.Empty;
        private string settingsPath = string.Empty;

        /// <summary>
        /// Version strings start empty rather than null, so callers can concatenate or compare them
        /// before they are filled in.
        /// </summary>
        private string firmwareVersion = string.Empty;
        private string krediSwCfgVersion = string.Empty;

        /// <summary>
        /// Default address used for the networked reader until settings override it.
        /// </summary>
        private string giromatIP = "172.16.1.109";

        /// <summary>
        /// On by default; the property stores the new value without side effects.
        /// </summary>
        private bool autorun = true;

        /// <summary>
        /// Selects one of the six KrediSwName slots; the default of 1 points at the first slot.
        /// </summary>
        private int currentKrediSw = 1;

        /// <summary>
        /// Each slot starts as a placeholder text until a payment software name is configured for
        /// it.
        /// </summary>
        private string krediSwName1 = "<nicht definiert>";
        /// <summary>
        /// Slots two to six share slot one's placeholder text; a slot keeps that text until its own
        /// property is assigned.
        /// </summary>
        private string krediSwName2 = "<nicht definiert>";
        private string krediSwName3 = "<nicht definiert>";
        private string krediSwName4 = "<nicht definiert>";
        private string krediSwName5 = "<nicht definiert>";
        private string krediSwName6 = "<nicht definiert>";

        /// <summary>
        /// Free text with no check against a fixed list; any string given to ReadingModeInternal is
        /// stored as is.
        /// </summary>
        private string readingModeInternal = "Banking";

        /// <summary>
        /// Empty until configured; it is not combined with any path inside this class.
        /// </summary>
        private string imageDir = string.Empty;

        /// <summary>
        /// Error display is on by default, but codelineShowOnOK has no initializer, so showing on
        /// success starts off.
        /// </summary>
        private bool codelineShowOnError = true;

        private bool imageSave = false;

        /// <summary>
        /// Starts at the enum's zero value, which the field gets directly; the JPG fallback in the
        /// setter applies only to values passed through ImageType.
        /// </summary>
        private ImageType imageType;

        /// <summary>
        /// The field default differs from the fallback in the Resolution setter, so an unset value
        /// and an invalid value do not end up the same.
        /// </summary>
        private ScanMode resolution = ScanMode.GR16DPI200;

        private bool codelineShowOnOK;

        private bool codelineBeepOnOK;

        /// <summary>
        /// Both beep flags start false, so beeping stays off until the settings turn it on.
        /// </summary>
        private bool codelineBeepOnError;

        /// <summary>
        /// Starts true, together with codelineShowOnError, while textOnError itself starts as an
        /// empty string.
        /// </summary>
        private bool codelineTextOnError = true;

        private string textOnError = string.Empty;

        /// <summary>
        /// No initializer, so document sorting starts off.
        /// </summary>
        private bool sortDocument;

        /// <summary>
        /// Starts at the enum's zero value; only values set through OperatingMode fall back to
        /// AUTO.
        /// </summary>
        private OperatingMode operatingMode;

        /// <summary>
        /// Start hotkey is stored as a key name plus separate modifier flags, so it defaults to F12
        /// with no modifiers.
        /// </summary>
        private string startKey = "F12";

        /// <summary>
        /// All three modifier flags start false, so the default hotkey is the bare key in startKey.
        /// </summary>
        private bool startCtrl = false;

        private bool startAlt=false;

        private bool startShift = false;

        /// <summary>
        /// Empty until set; the property stores null or any text unchanged.
        /// </summary>
        private string insertText = string.Empty;

        /// <summary>
        /// One list is created with the singleton; the ModeSwitch setter swaps in whole references,
        /// so code still holding the old list keeps editing that list and not the new one.
        /// </summary>
        private List<string> modeSwitch = new List<string>();

        /// <summary>
        /// A free-text name kept apart from the language enum field; setting ReadLanguage does not
        /// change Language or the help namespace, and the reverse holds too.
        /// </summary>
        private string readLanguage = "German";

        /// <summary>
        /// Default text for the barcode type; it is stored as a string with no check against
        /// allowed values.
        /// </summary>
        private string barcodeType = "Automatic Detection";

        /// <summary>
        /// Starts at the enum's zero value; FunctionButton stores any value unchanged.
        /// </summary>
        private FunctionButton functionButton;

        /// <summary>
        /// The text and barcode separators are independent fields with no initializer, so both
        /// start at the enum's zero value.
        /// </summary>
        private Separator textSeparator;

        private Separator barcodeSeparator;

        /// <summary>
        /// Null until an icon is assigned, so readers of ProductIcon must handle a missing icon.
        /// </summary>
        private Icon productIcon;

        /// <summary>
        /// Unlike most string fields here it has no initializer and starts null, not empty.
        /// </summary>
        private string checkScanOutputPath;

        /// <summary>
        /// Has no initializer and starts false; this class only stores it.
        /// </summary>
        private bool testCenterIsRunning;

        /// <summary>
        /// Starts at 100 so the battery reads as full before the pen reports a real value.
        /// </summary>
        private int batteryState = 100;

        /// <summary>
        /// Zero until a pen address is stored; the long holds the address as a plain number.
        /// </summary>
        private long bluetoothAddress = 0;

        /// <summary>
        /// firstStart and skipFirstStart share the enum type but are separate fields; each setter
        /// writes only its own field.
        /// </summary>
        private FirstStartState firstStart;

        private string applicationGUID = string.Empty;

        /// <summary>
        /// Starts at 1, while connectionStatus below starts at 0; both setters store any int
        /// unchanged.
        /// </summary>
        private int patchState = 1;

        private int connectionStatus = 0;

        /// <summary>
        /// Empty until set; it is not read from the system in this class.
        /// </summary>
        private string computerName = string.Empty;

        private FirstStartState skipFirstStart;


        /// <summary>
        /// All help-id fields start at 0 and are written only through their own properties.
        /// </summary>
        private int hidPayPenWireless;
        private int hidRegisterAllgemein;
        private int hidRegisterZahlungsSoftware;
        private int hidRegisterSprache;
        private int hidRegisterFunktionstaste;
        private int hidRegisterPayPenWireless;
        private int hidRegisterBluetooth;
        private int hidRegisterG130IP;
        private int hidRegisterBetriebsart;

        /// <summary>
        /// Holds a number only; nothing in this class turns it into a help topic.
        /// </summary>
        private int hidTestCenter;

        private int hidAboutBox;
        private int hidShowCodeline;

        /// <summary>
        /// Starts false; this class only stores the flag and does not check it anywhere.
        /// </summary>
        private bool noConnectionDlgIsRunning;

        private bool bTInitialized;

        /// <summary>
        /// No enum check in its setter, unlike ReaderType, so any value cast to PenTypes is stored.
        /// </summary>
        private PenTypes penTyp;

        /// <summary>
        /// Empty string by default; it is separate from the Language enum and ReadLanguage.
        /// </summary>
        private string languageFromCDMenu = string.Empty;

        private bool logFileActivated;

        private bool displayImageActivated;

        /// <summary>
        /// Starts false and, like the other flags here, keeps whatever value is last assigned.
        /// </summary>
        private bool programWasNotRunning;

        /// <summary>
        /// Two flags and the saved name for the payment software given on the command line; the
        /// name starts empty and no member here combines the three.
        /// </summary>
        private bool setCmdLineKrediSW;
        private bool removeCmdLineKrediSW;
        private string originalKrediSW = string.Empty;

        /// <summary>
        /// No initializer, so it starts false.
        /// </summary>
        private bool codelineWrong;
        /// <summary>
        /// Position and width defaults for the city coupon layout, exposed through the Pos_ and
        /// Weite_ properties.
        /// </summary>
        private int pos_X_CityVereinigung = 50;
        /// <summary>
        /// Each position and width value keeps its default until its matching Pos_ or Weite_
        /// property is set.
        /// </summary>
        private int pos_Y_CityVereinigung = 7;
        private int weite_CityVereinigung = 60;

        /// <summary>
        /// Starts at the enum's zero value; AppShowCodeline stores any value unchanged.
        /// </summary>
        private ShowCodline appShowCodeline;

        /// <summary>
        /// Starts at the enum's zero value; the date of the last question is kept apart as a
        /// string.
        /// </summary>
        private RegistrationState registrationStatus;

        /// <summary>
        /// A plain string; this class never parses it as a date, so its format is whatever the
        /// caller writes.
        /// </summary>
        private string lastRegistrationQuestionDate = string.Empty;

        /// <summary>
        /// Empty until set; SerialNumber stores any text unchanged.
        /// </summary>
        private string serialNumber = string.Empty;

        private bool isCharging;

        #endregion variables

        /// <summary>
        /// Private so no second instance can be created beside the singleton.
        /// </summary>
        private ReaderContext()
        {
        }

        #region properties

        /// <summary>
        /// Backed by the Nested class so the instance is built on first access; the runtime runs
        /// the static initializer only once, so no lock is needed.
        /// </summary>
        public static ReaderContext Instance
        {
            // Reading this field is the first point at which the singleton can be required to
            // exist.
            get { return Nested.instance; }
        }

        /// <summary>
        /// Plain storage; assigning it does not refresh helpProvider.HelpNamespace.
        /// </summary>
        public string HelpPath
        {
            get
            { 
                return helpPath; 
            }
            set 
            {
                helpPath = value; 
            }
        }

        /// <summary>
        /// Returns the web page of the pen readers or of the desktop readers, by reader type and
        /// language.
        /// </summary>
        public string HelpFileName
        {
            // Reads the reader type through the singleton, which is this same object since the
            // constructor is private; the result is computed anew on every read.
            get
            {
                // PayPen and PayPenWireless go to the pen page; every other reader type, including
                // unknown ones, goes to the desktop page.
                if(ReaderContext.Instance.ReaderType == WelleTro.ZaldaNix.ReaderType.PayPenWireless ||
                    ReaderContext.Instance.ReaderType == WelleTro.ZaldaNix.ReaderType.PayPen)
                {
                    return getURLforPPandPPW();
                }
                return getURLforGiromat();
            }
        }

        #region G5 Methoden

        /// <summary>
        /// French gets the French page, German gets the German page, and every other language falls
        /// back to the German page.
        /// </summary>
        private string getURLforPPandPPW()
        {
            // lang is "fr" only for French, so the first format below gets "fr" or "de", and the
            // second format has "de" written into it.
            string url = string.Empty;
            string lang = string.Empty;
            // The same host text is written out again in getURLforGiromat, so a host change has to
            // be made in both builders.
            string domain = "http://www.melbetra.com";

            if (Language == UserLanguage.French)
            {
                lang = "fr";
            }
            else
            {
                lang = "de";
            }

            // Only French and German have their own pages; other languages keep the German path
            // even though lang is already "de".
            if ((Language == UserLanguage.French) || (Language == UserLanguage.German))
            {
                // For example PayPen with German gives a path of
                // "/de/kundendienst/support-e-payment/clxpaypen" after the host.
                url = String.Format(@"{0}/{1}/kundendienst/support-e-payment/clxpaypen", domain, lang);
            }
            else
            {
                // Reached for every language that is neither French nor German.
                url = String.Format(@"{0}/de/kundendienst/support-e-payment/clxpaypen", domain);
            }

            return url;
        }


        /// <summary>
        /// Builds the support URL for the desktop readers, for example G515 in French gives
        /// ".../fr/kundendienst/clxgiromat-g515".
        /// </summary>
        private string getURLforGiromat()
        {
            // Local defaults are overwritten before use: lang by the if below and giromatTyp by
            // every switch branch.
            string url = string.Empty;
            string lang = string.Empty;
            string domain = "http://www.melbetra.com";
            string giromatTyp = string.Empty;

            // lang only counts in the first format below, since the fallback format writes "de"
            // itself.
            if (Language == UserLanguage.French)
            {
                lang = "fr";
            }
            else
            {
                lang = "de";
            }

            // G130 and G130IP share one page, and any unlisted reader type also uses the 130 page.
            switch (ReaderContext.Instance.ReaderType)
            {
                // Each case maps to a three-digit page code; only G515 gives a code other than
                // 130.
                case WelleTro.ZaldaNix.ReaderType.G130:
                    giromatTyp = "130";
                    break;
                case WelleTro.ZaldaNix.ReaderType.G515:
                    giromatTyp = "515";
                    break;
                case WelleTro.ZaldaNix.ReaderType.G130IP:
                    giromatTyp = "130";
                    break;
                default:
                    giromatTyp = "130";
                    break;
            }

            // Languages other than French and German always get the German G130 page, whatever the
            // reader type is.
            if ((Language == UserLanguage.French) || (Language == UserLanguage.German))
            {
                // For example G130IP with German gives "de" and "130", so the path ends in
                // "/de/kundendienst/clxgiromat-g130".
                url = String.Format(@"{0}/{1}/kundendienst/clxgiromat-g{2}", domain, lang, giromatTyp);
            }
            else
            {
                // The fallback skips giromatTyp, so a G515 with another language still gets the
                // G130 page.
                url = String.Format(@"{0}/de/kundendienst/clxgiromat-g130", domain);
            }

            return url;
        }

        #endregion G5 Methoden

        /// <summary>
        /// The getter only returns the stored value; the help namespace is rebuilt in the setter.
        /// </summary>
        public UserLanguage Language
        {
            get
            {
                return language;
            }
            // ReaderType must be set before Language, because the reader type picks the help URL.
            set
            {
                // Both branches store the value first and then read HelpFileName, so the URL is
                // built with the new language.
                if (
                        ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless ||
                        ReaderContext.Instance.ReaderType == ReaderType.PayPen
                    )
                {
                    language = value;
                    // For the pen readers the help target is a web URL, so it is used as is
                    // without HelpPath.
                    helpProvider.HelpNamespace = HelpFileName;
                }
                else
                {
                    language = value;
                    // The desktop readers' help is a web page too, so it is used as is.
                    helpProvider.HelpNamespace = HelpFileName;
                }
            }
        }

        public bool ShowMessageBox
        {
            get
            { return showMessageBox; }
            set
            { showMessageBox = value; }
        }

        public string KrediSwCfgVersion
        {
            get
            {
                return krediSwCfgVersion;
            }
            set
            {
                krediSwCfgVersion = value;
            }
        }

        public string Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        public ReaderGroup ReaderGroup
        {
            get
            { return readerGroup; }
            set
            { readerGroup = value; }
        }

        /// <summary>
        /// Values outside the enum are replaced by PayPen, so help URLs and language handling
        /// always see a known reader type.
        /// </summary>
        public ReaderType ReaderType
        {
            // Returns the value stored after the setter's check, so it is always a defined
            // ReaderType member.
            get
            {
                return readerType;
            }
            set
            {
                // Enum.IsDefined compares against named members, so for example a cast value such
                // as (ReaderType)99 is stored as PayPen.
                if (!Enum.IsDefined(typeof(ReaderType), value))
                {
                    value = ReaderType.PayPen;
                }
                readerType = value;
            }
        }

        /// <summary>
        /// Stores any Int32 with no range check.
        /// </summary>
        public Int32 ProductFlag
        {
            get
            {
                return productFlag;
            }
            set
            {
                productFlag = value;
            }
        }

        public bool Autorun
        {
            get
            {
                return autorun;
            }
            set
            {
                autorun = value;
            }
        }

        /// <summary>
        /// Stored and returned as is, including null.
        /// </summary>
        public string ReadingModeInternal
        {
            get
            {
                return readingModeInternal;
            }
            set
            {
                readingModeInternal = value;
            }
        }

        public string ReadLanguage
        {
            get
            {
                return readLanguage;
            }
            set
            {
                readLanguage = value;
            }
        }

        /// <summary>
        /// Any enum value, defined or not, is stored since this setter has no check.
        /// </summary>
        public Separator TextSeparator
        {
            get
            {
                return textSeparator;
            }
            set
            {
                textSeparator = value;
            }
        }

        /// <summary>
        /// Holds the index of the active payment software slot; the setter does not range-check it,
        /// so callers must keep it within the six slots.
        /// </summary>
        public int CurentKrediSw
        {
            // Reading returns the raw stored number, which can be outside the six slots if a
            // caller set it so.
            get
            {
                return currentKrediSw;
            }
            set
            {
                currentKrediSw = value;
            }
        }

        /// <summary>
        /// Each of the six name properties stores null or empty text too, which replaces the
        /// placeholder default.
        /// </summary>
        public string KrediSwName1
        {
            get
            {
                return krediSwName1;
            }
            set
            {
                krediSwName1 = value;
            }
        }

        public string KrediSwName2
        {
            get
            {
                return krediSwName2;
            }
            set
            {
                krediSwName2 = value;
            }
        }

        public string KrediSwName3
        {
            get
            {
                return krediSwName3;
            }
            set
            {
                krediSwName3 = value;
            }
        }

        public string KrediSwName4
        {
            get
            {
                return krediSwName4;
            }
            set
            {
                krediSwName4 = value;
            }
        }

        public string KrediSwName5
        {
            get
            {
                return krediSwName5;
            }
            set
            {
                krediSwName5 = value;
            }
        }

        public string KrediSwName6
        {
            get
            {
                return krediSwName6;
            }
            set
            {
                krediSwName6 = value;
            }
        }

        public string FirmwareVersion
        {
            get
            {
                return firmwareVersion;
            }
            set
            {
                firmwareVersion = value;
            }
        }

        /// <summary>
        /// No enum check here, unlike OperatingMode and ImageType.
        /// </summary>
        public FunctionButton FunctionButton
        {
            get
            {
                return functionButton;
            }
            set
            {
                functionButton = value;
            }
        }

        public string InsertText
        {
            get
            {
                return insertText;
            }
            set
            {
                insertText = value;
            }
        }

        /// <summary>
        /// The getter returns the live list, so a caller that adds or removes entries changes the
        /// shared settings directly.
        /// </summary>
        public List<string> ModeSwitch
        {
            get
            {
                return modeSwitch;
            }
            set
            {
                modeSwitch = value;
            }
        }

        /// <summary>
        /// The address is kept as text with no format check.
        /// </summary>
        public string GiromatIP
        {
            get
            {
                return giromatIP;
            }
            set
            {
                giromatIP = value;
            }
        }

        /// <summary>
        /// Only a flag; this class does not write images or use ImageDir or ImageType itself.
        /// </summary>
        public bool ImageSave
        {
            get
            {
                return imageSave;
            }
            set
            {
                imageSave = value;
            }
        }

        /// <summary>
        /// Undefined enum values fall back to JPG instead of being stored.
        /// </summary>
        public ImageType ImageType
        {
            get
            {
                return imageType;
            }
            set
            {
                // A value that is not a named member, for example (ImageType)50, is replaced
                // before it is stored.
                if (!Enum.IsDefined(typeof(ImageType), value))
                {
                    value = ImageType.JPG;
                }
                imageType = value;
            }
        }

        public string ImageDir
        {
            get
            {
                return imageDir;
            }
            set
            {
                imageDir = value;
            }
        }

        /// <summary>
        /// Undefined values fall back to GR256DPI200, which is not the field's initial GR16DPI200.
        /// </summary>
        public ScanMode Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                // For example an out-of-range cast value becomes GR256DPI200, so a bad setting and
                // an unset field show different scan modes.
                if (!Enum.IsDefined(typeof(ScanMode), value))
                {
                    value = ScanMode.GR256DPI200;
                }
                resolution = value;
            }
        }

        public bool CodelineShowOnOK
        {
            get
            {
                return codelineShowOnOK;
            }
            set
            {
                codelineShowOnOK = value;
            }
        }

        public bool CodelineBeepOnOK
        {
            get
            {
                return codelineBeepOnOK;
            }
            set
            {
                codelineBeepOnOK = value;
            }
        }

        public bool CodelineShowOnError
        {
            get
            {
                return codelineShowOnError;
            }
            set
            {
                codelineShowOnError = value;
            }
        }

        public bool CodelineBeepOnError
        {
            get
            {
                return codelineBeepOnError;
            }
            set
            {
                codelineBeepOnError = value;
            }
        }

        public bool CodelineTextOnError
        {
            get
            {
                return codelineTextOnError;
            }
            set
            {
                codelineTextOnError = value;
            }
        }

        /// <summary>
        /// Holds the custom error text; the flag CodelineTextOnError is stored separately and is
        /// not checked here.
        /// </summary>
        public string TextOnError
        {
            get
            {
                return textOnError;
            }
            set
            {
                textOnError = value;
            }
        }

        /// <summary>
        /// Undefined values fall back to AUTO.
        /// </summary>
        public OperatingMode OperatingMode
        {
            get
            {
                return operatingMode;
            }
            set
            {
                // Undefined values are changed before they are stored, so the getter never returns
                // an undefined OperatingMode.
                if (!Enum.IsDefined(typeof(OperatingMode), value))
                {
                    value = OperatingMode.AUTO;
                }
                operatingMode = value;
            }
        }

        /// <summary>
        /// Key name text only, not checked against the Keys enum; the modifier flags are separate
        /// properties.
        /// </summary>
        public string StartKey
        {
            get
            {
                return startKey;
            }
            set
            {
                startKey = value;
            }
        }

        public bool StartCtrl
        {
            get
            {
                return startCtrl;
            }
            set
            {
                startCtrl = value;
            }
        }

        public bool StartAlt
        {
            get
            {
                return startAlt;
            }
            set
            {
                startAlt = value;
            }
        }

        public bool StartShift
        {
            get
            {
                return startShift;
            }
            set
            {
                startShift = value;
            }
        }

        public string BarcodeType
        {
            get
            {
                return barcodeType;
            }
            set
            {
                barcodeType = value;
            }
        }

        public Separator BarcodeSeparator
        {
            get
            {
                return barcodeSeparator;
            }
            set
            {
                barcodeSeparator = value;
            }
        }

        public string CheckScanOutputPath
        {
            get
            {
                return checkScanOutputPath;
            }
            set
            {
                checkScanOutputPath = value;
            }
        }

        /// <summary>
        /// Zero is the starting value before any address is assigned.
        /// </summary>
        public long BluetoothAddress
        {
            get
            {
                return bluetoothAddress;
            }
            set
            {
                bluetoothAddress = value;
            }
        }

        /// <summary>
        /// No clamping: values above 100 or below 0 are stored as given.
        /// </summary>
        public int BatteryState
        {
            get
            {
                return batteryState;
            }
            set
            {
                batteryState = value;
            }
        }

        /// <summary>
        /// Plain storage; nothing here compares it with SkipFirstStart.
        /// </summary>
        public FirstStartState FirstStart
        {
            get
            {
                return firstStart;
            }
            set
            {
                firstStart = value;
            }
        }

        public string ApplicationGUID
        {
            get
            {
                return applicationGUID;
            }
            set
            {
                applicationGUID = value;
            }
        }

        /// <summary>
        /// Stores any int; the default of 1 stays until a caller assigns another value.
        /// </summary>
        public int PatchState
        {
            get
            {
                return patchState;
            }
            set
            {
                patchState = value;
            }
        }

        /// <summary>
        /// Plain int with no mapping to named states inside this class.
        /// </summary>
        public int ConnectionStatus
        {
            get
            {
                return connectionStatus;
            }
            set
            {
                connectionStatus = value;
            }
        }

        public string ComputerName
        {
            get
            {
                return computerName;
            }
            set
            {
                computerName = value;
            }
        }

        public FirstStartState SkipFirstStart
        {
            get
            {
                return skipFirstStart;
            }
            set
            {
                skipFirstStart = value;
            }
        }

        /// <summary>
        /// The HID properties only store numbers; none of them is registered with helpProvider
        /// here.
        /// </summary>
        public int HIDPayPenWireless
        {
            get { return hidPayPenWireless; }
            set { hidPayPenWireless = value; }
        }

        public int HIDRegisterAllgemein
        {
            get { return hidRegisterAllgemein; }
            set { hidRegisterAllgemein = value; }
        }

        public int HIDRegisterZahlungsSoftware
        {
            get { return hidRegisterZahlungsSoftware; }
            set { hidRegisterZahlungsSoftware = value; }
        }

        public int HIDRegisterSprache
        {
            get { return hidRegisterSprache; }
            set { hidRegisterSprache = value; }
        }

        public int HIDRegisterFunktionstaste
        {
            get { return hidRegisterFunktionstaste; }
            set { hidRegisterFunktionstaste = value; }
        }

        public int HIDRegisterPayPenWireless
        {
            get { return hidRegisterPayPenWireless; }
            set { hidRegisterPayPenWireless = value; }
        }

        public int HIDRegisterBluetooth
        {
            get { return hidRegisterBluetooth; }
            set { hidRegisterBluetooth = value; }
        }

        public int HIDRegisterG130IP
        {
            get { return hidRegisterG130IP; }
            set { hidRegisterG130IP = value; }
        }

 
        public int HIDRegisterBetriebsart
        {
            get { return hidRegisterBetriebsart; }
            set { hidRegisterBetriebsart = value; }
        }


        public int HIDTestCenter
        {
            get { return hidTestCenter; }
            set { hidTestCenter = value; }
        }

        public int HIDAboutBox
        {
            get { return hidAboutBox; }
            set { hidAboutBox = value; }
        }

        public int HIDShowCodeline
        {
            get { return hidShowCodeline; }
            set { hidShowCodeline = value; }
        }

        /// <summary>
        /// Stores any int, including negative or zero sizes, with no check.
        /// </summary>
        public int Pos_X_CityVereinigung
        {
            get { return pos_X_CityVereinigung; }
            set { pos_X_CityVereinigung = value; }
        }

        public int Pos_Y_CityVereinigung
        {
            get { return pos_Y_CityVereinigung; }
            set { pos_Y_CityVereinigung = value; }
        }

        public int Weite_CityVereinigung
        {
            get { return weite_CityVereinigung; }
            set { weite_CityVereinigung = value; }
        }


        /// <summary>
        /// Stores any value of the enum without a check.
        /// </summary>
        public RegistrationState RegistrationStatus
        {
            get
            {
                return registrationStatus;
            }
            set
            {
                registrationStatus = value;
            }
        }

        public string LastRegistrationQuestionDate
        {
            get
            {
                return lastRegistrationQuestionDate;
            }
            set
            {
                lastRegistrationQuestionDate = value;
            }
        }

        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                serialNumber = value;
            }
        }

        public bool IsCharging
        {
            get
            {
                return isCharging;
            }
            set
            {
                isCharging = value;
            }
        }

        /// <summary>
        /// Only the reference is swapped; the setter makes no copy of the icon.
        /// </summary>
        public Icon ProductIcon
        {
            get
            {
                return productIcon;
            }
            set
            {
                productIcon = value;
            }
        }

        public bool SortDocument
        {
            get
            {
                return sortDocument;
            }
            set
            {
                sortDocument = value;
            }
        }

        /// <summary>
        /// Plain flag storage with no side effects.
        /// </summary>
        public bool TestCenterIsRunning
        {
            get
            {
                return testCenterIsRunning;
            }
            set
            {
                testCenterIsRunning = value;
            }
        }

        public bool NoConnectionDlgIsRunning
        {
            get
            {
                return noConnectionDlgIsRunning;
            }
            set
            {
                noConnectionDlgIsRunning = value;
            }
        }

        public string LanguageFromCDMenu
        {
            get
            {
                return languageFromCDMenu;
            }
            set
            {
                languageFromCDMenu = value;
            }
        }

        /// <summary>
        /// Only records state; setting it does not start or stop anything.
        /// </summary>
        public bool BTInitialized
        {
            get
            {
                return bTInitialized;
            }
            set
            {
                bTInitialized = value;
            }
        }

        public PenTypes PenTyp
        {
            get
            {
                return penTyp;
            }
            set
            {
                penTyp = value;
            }
        }

        public bool LogFileActivated
        {
            get
            {
                return logFileActivated;
            }
            set
            {
                logFileActivated = value;
            }
        }

        public bool DisplayImageActivated
        {
            get
            {
                return displayImageActivated;
            }
            set
            {
                displayImageActivated = value;
            }
        }

        public bool ProgramWasNotRunning
        {
            get
            {
                return programWasNotRunning;
            }
            set
            {
                programWasNotRunning = value;
            }
        }

        /// <summary>
        /// Setting one command-line flag does not clear the other; both can be true at once.
        /// </summary>
        public bool SetCmdLineKrediSW
        {
            get
            {
                return setCmdLineKrediSW;
            }
            set
            {
                setCmdLineKrediSW = value;
            }
        }

        public bool RemoveCmdLineKrediSW
        {
            get
            {
                return removeCmdLineKrediSW;
            }
            set
            {
                removeCmdLineKrediSW = value;
            }
        }

        public string OriginalKrediSW
        {
            get
            {
                return originalKrediSW;
            }
            set
            {
                originalKrediSW = value;
            }
        }

        /// <summary>
        /// Plain storage; no member of this class sets it.
        /// </summary>
        public bool CodelineWrong
        {
            get
            {
                return codelineWrong;
            }
            set
            {
                codelineWrong = value;
            }
        }

        public ShowCodline AppShowCodeline
        {
            get
            {
                return appShowCodeline;
            }
            set
            {
                appShowCodeline = value;
            }
        }

        #endregion properties

        #region constants

        /// <summary>
        /// Bare file names with no directory part; the reader-specific settings file names are
        /// further down.
        /// </summary>
        public const string SETTINGSFILE = "Settings.xml";

        /// <summary>
        /// Three payment configuration files that differ only by suffix: the general one, the check
        /// one and the city coupon one.
        /// </summary>
        public const string KREDITORENCONFIG = "PeReConfig.cci";
        public const string KREDITORENCONFIG_CHECK = "PeReConfigCheck.cci";
        public const string KREDITORENCONFIG_CITY_COUPON = "PeReConfigCityCoupon.cci";

        public const string WINDOWSETTINGS = "ReaderWindow.xml";

        /// <summary>
        /// Like the other constants, a fixed file name with no path.
        /// </summary>
        public const string CODELINE_ERROR_FILENAME = "SELLAZACodelineError.jpg";
        public const string BTPAYPEN_IMAGE = "btPayPen.bmp";
        public const string LOGPATH = "LOG";

        public const string START_CMD_LINE_FILE = "StartCmdLine.xml";

        /// <summary>
        /// Separate settings file names for the G130 and G515 readers beside the general
        /// SETTINGSFILE.
        /// </summary>
        public const string SETTINGSFILE_G130 = "Settings_G130.xml";
        public const string SETTINGSFILE_G515 = "Settings_G515.xml";

        #endregion constants

        #region methods

        /// <summary>
        /// The help topic is identified by the numeric value of the enum, sent as a decimal string,
        /// for example a define with value 12 becomes "12".
        /// </summary>
        public void SetHelpKeyword(Control control, HelpIdDefines helpIdDefine)
        {
            // The navigator is set to TopicId first, so the keyword set on the next line is
            // treated as a topic id and not as a search word.
            helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
            helpProvider.SetHelpKeyword(control, ((int)helpIdDefine).ToString());
        }

        /// <summary>
        /// Overload for topic ids that have no entry in HelpIdDefines.
        /// </summary>
        public void SetHelpKeyword(Control control, int helpIdDefine)
        {
            // Same two steps as the overload above, with the number passed straight through.
            helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
            helpProvider.SetHelpKeyword(control, helpIdDefine.ToString());
        }

        /// <summary>
        /// Shows the topic directly; the event is cancelled so the default help handling does not
        /// open a second time.
        /// </summary>
        public void ShowHelp(Control control, HelpIdDefines helpIdDefine, System.ComponentModel.CancelEventArgs e)
        {
            // A null e is allowed, so the method can also be called outside a help event.
            if (e != null)
            {
                e.Cancel = true;
            }
            // HelpFileName is a full web address, so it is used without HelpPath.
            Help.ShowHelp(control, HelpFileName, HelpNavigator.TopicId, ((int)helpIdDefine).ToString());
        }

        #endregion methods

        //Nested class for singleton
        class Nested
        {
            /// <summary>
            /// Nested has no explicit static constructor, so the runtime may run this initializer
            /// at any time before the field is first read, but only once.
            /// </summary>
            internal static readonly ReaderContext instance = new ReaderContext();
        }
    }

    #endregion ReaderContext class
    #region ComboBoxItem class

    /// <summary>
    /// Pairs the text shown in a combo box with the object behind it; the box displays the ToString
    /// result.
    /// </summary>
    public class ComboBoxItem
    {
        /// <summary>
        /// Starts empty, but the constructor always overwrites it, so a null display argument makes
        /// ToString return null.
        /// </summary>
        private string display = string.Empty;
        private object obj;

        /// <summary>
        /// Both values are stored as given, with no null check on either.
        /// </summary>
        public ComboBoxItem(string display, object obj)
        {
            this.display = display;
            this.obj = obj;
        }

        /// <summary>
        /// Returns the object as plain object, so callers must cast it back to its own type.
        /// </summary>
        public object GetObject()
        {
            return obj;
        }
        /// <summary>
        /// The combo box shows this text, so two items with equal text look the same even when
        /// their objects differ.
        /// </summary>
        public override string ToString()
        {
            return display;
        }
    }

    #endregion
}
