/*
 * Wraps the native pen-scanner library behind static members: it declares its exported functions,
 * starts and stops the library, handles Bluetooth pairing, and reads the pen's serial number and
 * version. Initialize must run first. It creates the shared scan-settings handle, registers one
 * managed callback for each kind of native notification, applies the settings, and then optionally
 * searches for and pairs pens. The native library then calls the private callbacks, which
 * translate each notification into one of the public static events or update ReaderContext flags.
 * Several private fields hold state shared across calls: the settings handle, the scan counter,
 * the cached serial and version strings, and the technology language.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WelleTro.Log;


namespace WelleTro.ZaldaNix.CPenSDK
{
    /// <summary>
    /// Raised by ScanImageCallback and BarcodeCallback when the native side reports a scan error,
    /// and by ScanImageCallback when reading or writing the image throws.
    /// </summary>
    internal delegate void NotifyScanFailDelegate();

    /// <summary>
    /// Receives the path of the bitmap file that ScanImageCallback has just written.
    /// </summary>
    internal delegate void NotifyImageScannedToFileDelegate(string fileName);

    /// <summary>
    /// Receives the raw image copied out of native memory, with the width, height, byte width and
    /// resolution the library reported as longs, each cast to int.
    /// </summary>
    internal delegate void NotifyImageScannedToBufferDelegate(byte[] imageData, int width, int height, int byteWidth, int resolution);

    internal delegate void NotifyScanStartDelegate();

    internal delegate void NotifyScanStopDelegate();

    /// <summary>
    /// PenConnectCallback and MediaChangeCallback pass true; only MediaChangeCallback ever passes
    /// false.
    /// </summary>
    internal delegate void NotifyPenConnectDelegate(bool connected);

    /// <summary>
    /// Receives the native callback's second byte unchanged, and only for button number 2.
    /// </summary>
    internal delegate void NotifyPenButtonPressedDelegate(byte down);

    /// <summary>
    /// The four coordinate values are passed through from the native callback without conversion.
    /// </summary>
    internal delegate void NotifyCoordinateDelegate(uint X, uint Y, uint Xfrac, uint Yfrac);

    /// <summary>
    /// The same capacity is also stored in ReaderContext.BatteryState before this event is raised.
    /// </summary>
    internal delegate void NotifyPenBatteryStatusDelegate(uint capacity);

    /// <summary>
    /// Receives the barcode text after it has been copied from the native ANSI string into a
    /// managed string.
    /// </summary>
    internal delegate void NotifyBarcodeScannedDelegate(string barcode);

    internal partial class CPenCoreWrapper
    {
        /// <summary>
        /// ScanImageCallback compares TechLanguage with this value to choose the raw-buffer path
        /// over the file-only path.
        /// </summary>
        public const string LanguageOcr = "OCRA";
        public const string LanguageDigits = "Digits";
        /// <summary>
        /// Every DllImport in the class uses this name, so all of them resolve against the same
        /// native module when it is first called.
        /// </summary>
        const string dllName = "CPenCore.dll";

        #region Private Members
        /// <summary>
        /// The StringBuilder is passed by reference and is not read after the call; only the
        /// returned status is checked.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern CPenCoreAPIStatus InitializeCPenCore(string dllVersion, string usingApp, ref StringBuilder sb);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus UnInitializeCPenCore();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus IsPenPresent(out int present);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetCPenCoreAPILogLevel(CPenCoreAPILogLevel level);

        /// <summary>
        /// This getter and the size, width and height getters below fill the long passed by
        /// reference and return a status, which callers must check before trusting the value.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetScanImageBitmapSize(IntPtr pScanImage, ref long plSize);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetScanImageRawSize(IntPtr pScanImage, ref long plSize);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetScanImageByteWidth(IntPtr pScanImage, ref long plByteWidth);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetScanImageWidth(IntPtr pScanImage, ref long plWidth);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetScanImageHeight(IntPtr pScanImage, ref long plHeight);

        /// <summary>
        /// ScanImageCallback calls this in its finally block, so every image handle passed to that
        /// callback is released exactly once.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus DestroyScanImage(IntPtr pScanImage);

        /// <summary>
        /// The caller owns the buffer and must allocate at least the size reported by
        /// GetScanImageBitmapSize; WriteRawScanImage below expects the raw size in the same way.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus WriteScanImageBitmap(IntPtr handle, IntPtr buffer, long size);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus WriteRawScanImage(IntPtr handle, IntPtr buffer, long size);

        /// <summary>
        /// Writes the new handle into the variable passed by reference; CreateScanSettingsHandle
        /// passes the static field directly.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus CreateScanSettings(ref IntPtr handle);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus DestroyScanSettings(IntPtr handle);

        /// <summary>
        /// Changes made through the Enable functions reach the library only after this call;
        /// Initialize and EnableBarcode both call it last.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetScanSettings(IntPtr handle);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus EnableAdjustDeskewForAsianCharacters(IntPtr handle, [MarshalAs(UnmanagedType.I1)]bool enable);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus EnableLineExtraction(IntPtr handle, [MarshalAs(UnmanagedType.I1)]bool enable);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetLineExtraction(ref IntPtr handle, [MarshalAs(UnmanagedType.I1)]ref bool enable);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus EnableRasterFilter(IntPtr handle, [MarshalAs(UnmanagedType.I1)]bool enable);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetThickness(IntPtr handle, byte newValue);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus EnableInvertBackgroundAutoDetection([MarshalAs(UnmanagedType.I1)]bool enable);

        /// <summary>
        /// Returns a pointer to a string the native side allocated; GetSerialAndVersion copies it
        /// and then hands it back to CPenCoreReleaseString.
        /// </summary>
        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetPenSerialNumber(ref IntPtr handle);

        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetPenVersion(ref IntPtr handle);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus CPenCoreReleaseString(ref IntPtr handle);

        // Callback functions
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetScanStartCallbackFunc(IntPtr scanStartReceiver);
        /// <summary>
        /// Each registration function stores a raw function pointer, so the managed delegate behind
        /// it must stay reachable for as long as the library might call it.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetScanStopCallbackFunc(IntPtr scanStopReceiver);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetScanImageCallbackFunc(IntPtr scanImageReceiver);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetButtonCallbackFunc(IntPtr buttonReceiver);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetPenConnectCallbackFunc(IntPtr connectReceiver);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetScanImageCoordCallbackFunc(IntPtr coordReceiver);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetScanImageResolution(IntPtr pScanImage, ref long plResolution);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus InitializeBTPenSupport();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus UninitializeBTPenSupport();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus DisconnectBTPen();

        /// <summary>
        /// The address is a 64-bit value; PairManually passes 0 when the pen is attached by USB and
        /// an address from GetBTPenAddress otherwise.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus PairBTPen(long BTAddr, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string pPIN);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus RemovePair(long BTAddr);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus ChangeBTPIN(string pNewPIN);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetBTPenAddress(int iPenIndex, ref long pDevAddress);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetMediaChangeCallbackFunc(IntPtr mediaChangeReceiver);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus GetPenBTStatus(ref int ePenStatus);

        /// <summary>
        /// Fills pNumPen with the number of pens found; the flag chooses whether only authenticated
        /// pens are returned, and GetBTPenAddress then indexes from 0 to that count minus one.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus PerformInquiry(bool bReturnAuthenticated, ref int pNumPen);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetBatteryStatusCallbackFunc(IntPtr batteryStatusReceiver);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus SetBarCodeCallbackFunc(IntPtr barcodeReceiver);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus EnableBarCode(IntPtr scanSettingsHandle, [MarshalAs(UnmanagedType.I1)]bool enable);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern CPenCoreAPIStatus ChangePowerDownSettings(int iELPTime, int iESDTimeNoBT, int iESDTime);
        #endregion

        /// <summary>
        /// Returned to the native side from ScanStartCallback and then incremented, so the first
        /// scan gets 0 and the next gets 1.
        /// </summary>
        private static int scanID = 0;
        /// <summary>
        /// Stays Zero until CreateScanSettingsHandle runs in Initialize, and is set back to Zero by
        /// UnInitialize after the native object is destroyed.
        /// </summary>
        private static IntPtr scanSettingsHandle = IntPtr.Zero;
        private static CPenCoreSettings cpenCoreSettings = new CPenCoreSettings();
        /// <summary>
        /// "---" stands in whenever no pen is reported present; GetSerialAndVersion overwrites this
        /// and penVersionNumber.
        /// </summary>
        private static string penSerialNumber = "---";
        private static string penVersionNumber = "---";
        /// <summary>
        /// Set to true only as the last step of Initialize, so an exception anywhere earlier leaves
        /// it false.
        /// </summary>
        private static bool initialized = false;

        internal class CPenCoreSettings
        {
            public bool adjustAsianChar;
            public bool rasterFilter;
            public bool lineExtraction;
            public bool invertBackgroundAuto;
            public byte thickness;
        }

        /// <summary>
        /// Empty by default, so scans take the file-only path in ScanImageCallback until a caller
        /// sets LanguageOcr or a test center is running.
        /// </summary>
        private static string techLanguage = string.Empty;

        // Callbacks
        public static event NotifyScanFailDelegate scanFailEvent;
        /// <summary>
        /// These static events are raised from inside the native callbacks, so handlers run on the
        /// thread the library uses to call back.
        /// </summary>
        public static event NotifyImageScannedToFileDelegate imageScannedToFileEvent;
        public static event NotifyImageScannedToBufferDelegate imageScannedToBufferEvent;
        public static event NotifyScanStartDelegate scanStartEvent;
        public static event NotifyScanStopDelegate scanStopEvent;
        public static event NotifyPenConnectDelegate penConnectEvent;
        public static event NotifyPenButtonPressedDelegate penButtonPressedEvent;
        public static event NotifyCoordinateDelegate penCoordinateEvent;
        public static event NotifyPenBatteryStatusDelegate penBatteryStatusEvent;
        public static event NotifyBarcodeScannedDelegate barcodeScannedEvent;

        /// <summary>
        /// These fields keep each delegate passed to GetFunctionPointerForDelegate reachable; the
        /// function pointer alone does not stop the garbage collector from collecting the delegate.
        /// </summary>
        private static ScanStartDelegate scanStartDelegate;
        private static ScanStopDelegate scanStopDelegate;
        private static ScanImageDelegate scanImageDelegate;
        private static ButtonReceiverDelegate buttonReceiverDelegate;
        private static PenConnectDelegate penConnectDelegate;
        private static PenCoordinateDelegate penCoordinateDelegate;
        private static MediaChangeDelegate mediaChangeDelegate;
        private static BatteryStatusDelegate batteryStatusDelegate;
        private static BarcodeDelegate barCodeDelegate;

        public static string PenSerialNumber
        {
            get { return penSerialNumber; }
        }

        public static string PenVersionNumber
        {
            get { return penVersionNumber; }
        }

        public static bool IsInitialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// Read on every scan callback, so a change applies to the next image delivered.
        /// </summary>
        public static string TechLanguage
        {
            get { return techLanguage; }
            set { techLanguage = value; }
        }


        #region Public Methods

        /// <summary>
        /// Any failed core call or callback registration throws and stops here, leaving later
        /// callbacks unregistered and IsInitialized false. Bluetooth startup, the pen search and
        /// pairing report no errors; their statuses are only used to decide the next step.
        /// </summary>
        public static void Initialize()
        {
            StringBuilder sb = new StringBuilder();
            // Only a non-OK status here throws; the StringBuilder's contents are ignored.
            CPenCoreAPIStatus status = InitializeCPenCore(Constants.CPenCoreDllVersion, "PayPen-Wireless Application", ref sb);

            if (status != CPenCoreAPIStatus.CPENCORE_API_OK)
            {
                throw new Exception("Failed to initialize CPenCore. Status: " + status);
            }

            // The status of the log-level call is overwritten by the next assignment and is never
            // checked.
            status = SetCPenCoreAPILogLevel(CPenCoreAPILogLevel.CPENCORE_API_ERROR);

            // Has to run before EnableLineExtraction and UpdateScanSettingsInSDK, because both use
            // the handle it stores.
            CreateScanSettingsHandle();

            // Line extraction is switched off on the new settings object. The result is not
            // checked, and the change takes effect only when UpdateScanSettingsInSDK runs later.
            status = EnableLineExtraction(scanSettingsHandle, false);

            // set scanStart callback
            scanStartDelegate = new ScanStartDelegate(ScanStartCallback);
            // The same three steps repeat for each callback: keep the delegate in a static field,
            // get its function pointer, register it, and throw if the status is not OK.
            IntPtr receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(scanStartDelegate);
            CPenCoreAPIStatus APIStatus = SetScanStartCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set scan start callback. Status: " + APIStatus);
            }

            // set scanStop callback
            scanStopDelegate = new ScanStopDelegate(ScanStopCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(scanStopDelegate);
            APIStatus = SetScanStopCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set scan stop callback. Status: " + APIStatus);
            }

            // set scanImage callback
            scanImageDelegate = new ScanImageDelegate(ScanImageCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(scanImageDelegate);
            APIStatus = SetScanImageCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set scan image callback. Status: " + APIStatus);
            }

            // set button callback
            buttonReceiverDelegate = new ButtonReceiverDelegate(ButtonCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(buttonReceiverDelegate);
            APIStatus = SetButtonCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set button callback. Status: " + APIStatus);
            }

            // set penConnect callback
            penConnectDelegate = new PenConnectDelegate(PenConnectCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(penConnectDelegate);
            APIStatus = SetPenConnectCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set pen connect callback. Status: " + APIStatus);
            }

            // set coordinate callback
            penCoordinateDelegate = new PenCoordinateDelegate(PenCoordinateCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(penCoordinateDelegate);
            APIStatus = SetScanImageCoordCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set pen coordinate callback. Status: " + APIStatus);
            }

            // Runs before the media-change callback is registered, so a pen that is already
            // attached when the program starts gets the USB bit here instead of from
            // MediaChangeCallback.
            if (IsPenConnected())
            {
                ReaderContext.Instance.ConnectionStatus |= (int)ConnectionState.USB;
            }

            // set media changed callback
            mediaChangeDelegate = new MediaChangeDelegate(MediaChangeCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(mediaChangeDelegate);
            APIStatus = SetMediaChangeCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set media change callback. Status: " + APIStatus);
            }

            // set battery status callback
            batteryStatusDelegate = new BatteryStatusDelegate(BatteryStatusCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(batteryStatusDelegate);
            APIStatus = SetBatteryStatusCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set button callback. Status: " + APIStatus);
            }

            // set barcode callback
            barCodeDelegate = new BarcodeDelegate(BarcodeCallback);
            receiver = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(barCodeDelegate);
            APIStatus = SetBarCodeCallbackFunc(receiver);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set barcode callback. Status: " + APIStatus);
            }

            // Pushes the settings object, including the line-extraction change made above, to the
            // library after every callback is in place.
            UpdateScanSettingsInSDK();

            // When FirstStart is Active, this status message and its 2-second pause are skipped.
            if (ReaderContext.Instance.FirstStart != FirstStartState.Active)
            {
                string message = string.Format(WelleTro.ZaldaNix.Properties.Resources.InitialisationBluetooth);
                SplashScreen.SetStatus(message, false);
                System.Threading.Thread.Sleep(2000);
            }

            // A failure here does not throw; BTInitialized is simply left as it was, and the
            // search block below is skipped.
            APIStatus = InitializeBTPenSupport();
            if (APIStatus == CPenCoreAPIStatus.CPENCORE_API_OK)
            {
                ReaderContext.Instance.BTInitialized = true;
            }

            //search and paired
            if (APIStatus == CPenCoreAPIStatus.CPENCORE_API_OK && ReaderContext.Instance.FirstStart != FirstStartState.Active && ReaderContext.Instance.ReaderType != ReaderType.PayPen)
            {
                // The search runs only when Bluetooth started, FirstStart is not Active and the
                // reader-type check passes. The PIN is a fixed literal that every pairing below
                // uses.
                int numOfPens = 0;
                long btAddr = 0;
                string pin = "1234";


                bool returnAuthenticated = true;
                // The first inquiry asks only for authenticated pens and stores the number found
                // in numOfPens.
                APIStatus = PerformInquiry(returnAuthenticated, ref numOfPens);

                string message = string.Format(WelleTro.ZaldaNix.Properties.Resources.SearchPairedPen, ReaderContext.Instance.Model);
                SplashScreen.SetStatus(message);
                System.Threading.Thread.Sleep(2000);

                int currentBTStatus = 0;
                // The Bluetooth status read here decides whether the retry below uses
                // unauthenticated pens.
                APIStatus = GetPenBTStatus(ref currentBTStatus);

                if (numOfPens == 0)
                {
                    if (currentBTStatus == (int)BTStatus.CPENCORE_BT_UNPLUG && numOfPens == 0)
                    {
                        returnAuthenticated = false;
                        APIStatus = PerformInquiry(returnAuthenticated, ref numOfPens);
                        message = string.Format(WelleTro.ZaldaNix.Properties.Resources.SearchUnpairedPen, ReaderContext.Instance.Model);
                        SplashScreen.SetStatus(message);
                        System.Threading.Thread.Sleep(2000);
                    }
                    if (numOfPens == 0)
                    {
                        // A last inquiry with the current flag, which is true unless the unplugged
                        // branch above changed it.
                        APIStatus = PerformInquiry(returnAuthenticated, ref numOfPens);
                    }

                    // Each found pen is paired in index order, and every pairing adds a 2-second
                    // pause; for example, 3 pens add about 6 seconds. Each status is overwritten
                    // and never checked.
                    for (int i = 0; i < numOfPens; i++)
                    {
                        APIStatus = GetBTPenAddress(i, ref btAddr);
                        APIStatus = PairBTPen(btAddr, pin);
                        message = string.Format(WelleTro.ZaldaNix.Properties.Resources.Pairing, ReaderContext.Instance.Model);
                        SplashScreen.SetStatus(message);
                        System.Threading.Thread.Sleep(2000);
                    }
                }

            }

            // Can throw if the pen is present but its serial or version cannot be read, in which
            // case initialized stays false.
            GetSerialAndVersion();
            initialized = true;
        }

        /// <summary>
        /// The settings object is destroyed before the core is uninitialized, which keeps its
        /// handle valid until the library shuts down. All native statuses are ignored, and
        /// subscribers to the public events stay attached.
        /// </summary>
        public static void UnInitialize()
        {

            if (scanSettingsHandle != IntPtr.Zero)
            {
                DestroyScanSettings(scanSettingsHandle);
                scanSettingsHandle = IntPtr.Zero;
            }

            UninitializeBTPenSupport();
            ReaderContext.Instance.BTInitialized = false;

            UnInitializeCPenCore();
            initialized = false;
        }

        /// <summary>
        /// With the USB bit set, it pairs directly with address 0. Otherwise it removes the
        /// pairings of every authenticated pen, searches for unauthenticated pens, and pairs each
        /// one found. Each status is logged only when the log file is active and never stops the
        /// sequence.
        /// </summary>
        public static void PairBTManualy()
        {
            CPenCoreAPIStatus stsCPenCore = CPenCoreAPIStatus.CPENCORE_API_FAIL;
            bool enumAuthenticated = true;
            int numPen = 0;
            long btAddr = 0;
            string pin = "1234";
            string debugmsg = string.Empty;


            if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) == (int)ConnectionState.USB)
            {
                // Address 0 is passed for the USB case, with no inquiry beforehand.
                btAddr = 0;
                stsCPenCore = PairBTPen(btAddr, pin);
                debugmsg = String.Format("PairBTPen, BTAddr = 0, stsCPenCore = {0}", stsCPenCore);

                if (ReaderContext.Instance.LogFileActivated)
                    LogManager.Instance.WriteLogMsg(LogManager.LogLevel.Information, LogManager.LogType.Technical, debugmsg);
            }
            else
            {
                // The authenticated pens found here are unpaired in the loop below before the
                // search for new pens starts.
                stsCPenCore = PerformInquiry(enumAuthenticated, ref numPen);
                debugmsg = String.Format("PerformInquiry (TRUE), NumPen = {0}, stsCPenCore = {1}", numPen, stsCPenCore);

                if (ReaderContext.Instance.LogFileActivated)
                    LogManager.Instance.WriteLogMsg(LogManager.LogLevel.Information, LogManager.LogType.Technical, debugmsg);

                for (int i = 0; i < numPen; i++)
                {
                    stsCPenCore = GetBTPenAddress(i, ref btAddr);
                    stsCPenCore = RemovePair(btAddr);
                }

                enumAuthenticated = false;
                // Up to 4 unauthenticated inquiries run, stopping as soon as one finds a pen. Each
                // waits 1.5 seconds, so finding nothing costs about 6 seconds.
                for (int i = 0; (i < 4) && (numPen == 0); i++)
                {
                    stsCPenCore = PerformInquiry(enumAuthenticated, ref numPen);
                    debugmsg = String.Format("PerformInquiry (FALSE), NumPen = {0}, stsCPenCore = {1}", numPen, stsCPenCore);
                    if (ReaderContext.Instance.LogFileActivated)
                        LogManager.Instance.WriteLogMsg(LogManager.LogLevel.Information, LogManager.LogType.Technical, debugmsg);
                    System.Threading.Thread.Sleep(1500);
                }

                // Pairs every pen from the last inquiry, with a 1.5-second wait after each
                // attempt.
                for (int i = 0; i < numPen; i++)
                {
                    stsCPenCore = GetBTPenAddress(i, ref btAddr);
                    stsCPenCore = PairBTPen(btAddr, pin);
                    debugmsg = String.Format("PairBTPen, BTAddr = {0}, stsCPenCore = {1}", btAddr, stsCPenCore);
                    if (ReaderContext.Instance.LogFileActivated)
                        LogManager.Instance.WriteLogMsg(LogManager.LogLevel.Information, LogManager.LogType.Technical, debugmsg);
                    System.Threading.Thread.Sleep(1500);
                }
            }

            // Refreshes the cached serial and version so ReaderContext reflects whichever pen is
            // now present; this can throw as described there.
            GetSerialAndVersion();
        }

        /// <summary>
        /// Starts Bluetooth support without touching ReaderContext.BTInitialized, unlike Initialize
        /// and UnInitialize.
        /// </summary>
        public static bool BluetoothInitialization()
        {
            CPenCoreAPIStatus stsCPenCore = InitializeBTPenSupport();
            return (stsCPenCore == CPenCoreAPIStatus.CPENCORE_API_OK);
        }

        public static bool BluetoothUninitialization()
        {
            CPenCoreAPIStatus stsCPenCore = UninitializeBTPenSupport();
            return (stsCPenCore == CPenCoreAPIStatus.CPENCORE_API_OK);
        }

        /// <summary>
        /// Public entry point for refreshing the cached serial number and version; it has the same
        /// exceptions as GetSerialAndVersion.
        /// </summary>
        public static void UpdateSerialNumber()
        {
            GetSerialAndVersion();
        }

        private static void CreateScanSettingsHandle()
        {
            // The handle is written straight into the static field, so a failed call can leave
            // whatever value the native side wrote there.
            CPenCoreAPIStatus APIStatus = CreateScanSettings(ref scanSettingsHandle);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to create scan settings. Status: " + APIStatus);
            }
        }

        private static void UpdateScanSettingsInSDK()
        {
            // Throws on a non-OK status; EnableBarcode and Initialize rely on this to report a
            // failed apply.
            CPenCoreAPIStatus APIStatus = SetScanSettings(scanSettingsHandle);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("Failed to set scan settings. Status: " + APIStatus);
            }
        }

        /// <summary>
        /// Maps the native present code to ReaderContext.PenTyp and returns true for any non-zero
        /// code. A CPENCORE_API_FAIL status returns false without changing PenTyp, and any other
        /// non-OK status throws.
        /// </summary>
        public static bool IsPenConnected()
        {
            int present;
            CPenCoreAPIStatus APIStatus = IsPenPresent(out present);
            if (CPenCoreAPIStatus.CPENCORE_API_OK == APIStatus)
            {
                // Code 513 changes PenTyp only while the USB bit is set; with the bit clear, the
                // previous PenTyp is kept. Code 259 always sets it, and every other code,
                // including 0, sets NotDefined.
                if (present == 513)
                {
                    if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.USB) == (int)ConnectionState.USB)
                    {
                        ReaderContext.Instance.PenTyp = PenTypes.PayPenWireless;
                    }
                }
                else if (present == 259)
                {
                    ReaderContext.Instance.PenTyp = PenTypes.PayPen;
                }
                else
                {
                    ReaderContext.Instance.PenTyp = PenTypes.NotDefined;
                }
                // Presence depends only on the code being non-zero. For example, 513 returns true
                // even when the branch above left PenTyp unchanged.
                if (present != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (CPenCoreAPIStatus.CPENCORE_API_FAIL == APIStatus)
            {
                return false;
            }
            else
            {
                throw new Exception("Failed to check whether pen was present");
            }
        }

        public static void UpdateScanSettings()
        {


        }

        /// <summary>
        /// The value returned is the identifier the native side gives to this scan; it is the value
        /// before the increment.
        /// </summary>
        private static int ScanStartCallback()
        {
            if (scanStartEvent != null)
            {
                scanStartEvent.Invoke();
            }
            return scanID++;
        }

        /// <summary>
        /// The scan identifier is ignored, so subscribers cannot tell which scan stopped.
        /// </summary>
        private static void ScanStopCallback(int scanIdentity)
        {
            if (scanStopEvent != null)
            {
                scanStopEvent.Invoke();
            }
        }

        /// <summary>
        /// Notifications for any button number other than 2 are dropped.
        /// </summary>
        private static void ButtonCallback(byte btnNumber, byte up)
        {
            if (2 == btnNumber)
            {
                if (penButtonPressedEvent != null)
                {
                    penButtonPressedEvent.Invoke(up);
                }
            }
        }

        /// <summary>
        /// Only CPENCORE_CONNECT_COMPLETE raises the event, always with true; other connect
        /// messages are ignored here.
        /// </summary>
        private static void PenConnectCallback(PenConnectMessage connectInfo)
        {
            if (penConnectEvent != null)
            {
                if (connectInfo == PenConnectMessage.CPENCORE_CONNECT_COMPLETE)
                {
                    penConnectEvent.Invoke(true);
                }
            }
        }

        /// <summary>
        /// Both strings are copied only when a pen is present. A null pointer or a failed call
        /// throws before ReaderContext is updated, and if the version read fails, penSerialNumber
        /// has already been replaced.
        /// </summary>
        public static void GetSerialAndVersion()
        {
            if (IsPenConnected())
            {
                IntPtr ptr = IntPtr.Zero;
                if (CPenCoreAPIStatus.CPENCORE_API_OK == GetPenSerialNumber(ref ptr))
                {
                    if (ptr == IntPtr.Zero)
                    {
                        throw new ArgumentNullException("ptr");
                    }
                    penSerialNumber = Marshal.PtrToStringAnsi(ptr);
                    // The native string is released right after it is copied, so the pointer must
                    // not be read again.
                    CPenCoreReleaseString(ref ptr);   // Free memory allocated by C code
                }
                else
                {
                    throw new Exception("Failed to get pen serial number");
                }

                // Reset so that a call which succeeds without writing a pointer fails the null
                // check instead of reusing the released one.
                ptr = IntPtr.Zero;
                if (CPenCoreAPIStatus.CPENCORE_API_OK == GetPenVersion(ref ptr))
                {
                    if (ptr == IntPtr.Zero)
                    {
                        throw new ArgumentNullException("ptr");
                    }
                    penVersionNumber = Marshal.PtrToStringAnsi(ptr);
                    CPenCoreReleaseString(ref ptr);   // Free memory allocated by C code
                }
                else
                {
                    throw new Exception("Failed to get pen version");
                }
            }
            else
            {
                penVersionNumber = "---";
                penSerialNumber = "---";
            }

            // ReaderContext is updated only when neither read above threw, including the "---"
            // placeholders when no pen is present.
            ReaderContext.Instance.FirmwareVersion = penVersionNumber;
            ReaderContext.Instance.SerialNumber = penSerialNumber;
        }
        

        /// <summary>
        /// The OCR language, or a running test center, takes the buffer path: the bitmap is written
        /// to a file and the raw image goes to imageScannedToBufferEvent. Every other language only
        /// writes the bitmap and passes its file name to imageScannedToFileEvent. A failed scan, or
        /// one whose image cannot be read or written, raises scanFailEvent instead.
        /// </summary>
        private static void ScanImageCallback(IntPtr handle, int scanId, CPenCoreScanError error)
        {
            try
            {
                if (error == CPenCoreScanError.CPENCORE_SCAN_NOERROR)
                {
                    if ((techLanguage == CPenCoreWrapper.LanguageOcr) || ReaderContext.Instance.TestCenterIsRunning)
                    {
                        long rawSize = 0;
                        long bitmapSize = 0;

                        // Both sizes are requested before either is checked; if both fail, the
                        // raw-size failure is the one reported.
                        CPenCoreAPIStatus apiStatusRaw = GetScanImageRawSize(handle, ref rawSize);
                        CPenCoreAPIStatus apiStatusbmp = GetScanImageBitmapSize(handle, ref bitmapSize);

                        if (CPenCoreAPIStatus.CPENCORE_API_OK == apiStatusRaw)
                        {
                            if (CPenCoreAPIStatus.CPENCORE_API_OK == apiStatusbmp)
                            {
                                // Both paths write to the same settings file, so each scan
                                // overwrites the previous bitmap.
                                string fileName = ReaderSettings.GetSettingsPath("btPayPen.bmp");

                                // The unmanaged buffer is freed before throwing when the write
                                // fails, and after copying when it succeeds, so neither exit leaks
                                // it.
                                IntPtr nativeBuf = Marshal.AllocHGlobal((int)bitmapSize);
                                if (CPenCoreAPIStatus.CPENCORE_API_OK != WriteScanImageBitmap(handle, nativeBuf, bitmapSize))
                                {
                                    Marshal.FreeHGlobal(nativeBuf);
                                    throw new Exception("WriteScanImageBitmap failed");
                                }

                                byte[] bitmapBytes = new byte[bitmapSize];
                                System.Runtime.InteropServices.Marshal.Copy(nativeBuf, bitmapBytes, 0, (int)bitmapSize);
                                Marshal.FreeHGlobal(nativeBuf);
                                // In this path the file is written, but its name is not sent to
                                // imageScannedToFileEvent.
                                System.IO.File.WriteAllBytes(fileName, bitmapBytes);

                                IntPtr nativeBufRaw = Marshal.AllocHGlobal((int)rawSize);
                                if (CPenCoreAPIStatus.CPENCORE_API_OK != WriteRawScanImage(handle, nativeBufRaw, rawSize))
                                {
                                    Marshal.FreeHGlobal(nativeBufRaw);
                                    throw new Exception("WriteRawScanImage failed");
                                }

                                byte[] rawBytes = new byte[rawSize];
                                System.Runtime.InteropServices.Marshal.Copy(nativeBufRaw, rawBytes, 0, (int)rawSize);
                                Marshal.FreeHGlobal(nativeBufRaw);

                                // The four dimension statuses are checked together below; if any
                                // one fails, neither the buffer event nor scanFailEvent is raised.
                                long width = 0;
                                CPenCoreAPIStatus apiStatusWidth = GetScanImageWidth(handle, ref width);

                                long height = 0;
                                CPenCoreAPIStatus apiStatusHeight = GetScanImageHeight(handle, ref height);

                                long byteWidth = 0;
                                CPenCoreAPIStatus apiStatusByteWidth = GetScanImageByteWidth(handle, ref byteWidth);

                                long resolution = 0;
                                CPenCoreAPIStatus apiStatusResolution = GetScanImageResolution(handle, ref resolution);

                                if (((CPenCoreAPIStatus.CPENCORE_API_OK == apiStatusWidth) && (CPenCoreAPIStatus.CPENCORE_API_OK == apiStatusHeight))
                                    && ((CPenCoreAPIStatus.CPENCORE_API_OK == apiStatusByteWidth) && (CPenCoreAPIStatus.CPENCORE_API_OK == apiStatusResolution)))
                                {
                                    if (imageScannedToBufferEvent != null)
                                    {
                                        // The long values are cast to int when passed to
                                        // subscribers.
                                        imageScannedToBufferEvent.Invoke(rawBytes, (int)width, (int)height, (int)byteWidth, (int)resolution);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("GetScanImageBitmapSize failed");
                            }
                        }
                        else
                        {
                            throw new Exception("GetScanImageRawSize failed");
                        }
                    }
                    else
                    {
                        // Only the bitmap size is needed here, because the raw image is not read
                        // in this path.
                        long bitmapSize = 0;

                        CPenCoreAPIStatus APIStatus = GetScanImageBitmapSize(handle, ref bitmapSize);

                        if (CPenCoreAPIStatus.CPENCORE_API_OK == APIStatus)
                        {
                            string fileName = ReaderSettings.GetSettingsPath("btPayPen.bmp");

                            IntPtr nativeBuf = Marshal.AllocHGlobal((int)bitmapSize);
                            if (CPenCoreAPIStatus.CPENCORE_API_OK != WriteScanImageBitmap(handle, nativeBuf, bitmapSize))
                            {
                                Marshal.FreeHGlobal(nativeBuf);
                                throw new Exception("WriteScanImageBitmap failed");
                            }

                            byte[] bitmapBytes = new byte[bitmapSize];
                            System.Runtime.InteropServices.Marshal.Copy(nativeBuf, bitmapBytes, 0, (int)bitmapSize);
                            Marshal.FreeHGlobal(nativeBuf);
                            System.IO.File.WriteAllBytes(fileName, bitmapBytes);

                            if (imageScannedToFileEvent != null)
                            {
                                imageScannedToFileEvent.Invoke(fileName);
                            }
                        }
                        else
                        {
                            throw new Exception("GetScanImageBitmapSize failed");
                        }
                    }
                }
                else
                {
                    // The native side reported a scan error, so no image data is read; the handle
                    // is still destroyed in the finally block.
                    if (scanFailEvent != null)
                    {
                        scanFailEvent.Invoke();
                    }
                }
            }
            catch (Exception)
            {
                // Thrown on the pen's native thread, an exception would end the program: a scan
                // whose image cannot be read or written counts as a failed scan.
                if (scanFailEvent != null)
                {
                    scanFailEvent.Invoke();
                }
            }
            finally
            {
                // The native image is released whether the scan succeeded or failed. The handle
                // must not be used after this line.
                DestroyScanImage(handle);
            }
        }

        /// <summary>
        /// Coordinates are forwarded with no filtering or scaling.
        /// </summary>
        private static void PenCoordinateCallback(uint X, uint Y, uint Xfrac, uint Yfrac)
        {
            if (penCoordinateEvent != null)
            {
                penCoordinateEvent.Invoke(X, Y, Xfrac, Yfrac);
            }
        }

        /// <summary>
        /// Updates the USB and Bluetooth bits of ConnectionStatus, then raises penConnectEvent with
        /// true for either connect message and false for any other message.
        /// </summary>
        private static void MediaChangeCallback(MediaChangeMessage mediaChangeMessage)
        {
            if (mediaChangeMessage == MediaChangeMessage.CPENCORE_MEDIA_USB_CONNECT)
            {
                ReaderContext.Instance.ConnectionStatus |= (int)ConnectionState.USB;
            }

            if (mediaChangeMessage == MediaChangeMessage.CPENCORE_MEDIA_BT_CONNECT)
            {
                ReaderContext.Instance.ConnectionStatus |= (int)ConnectionState.Bluetooth;
            }

            if (mediaChangeMessage == MediaChangeMessage.CPENCORE_MEDIA_USB_DISCONNECT)
            {
                // The AND keeps only the Bluetooth bit, which clears USB and any other bits that
                // were set.
                ReaderContext.Instance.ConnectionStatus &= (int)ConnectionState.Bluetooth;

                if (ReaderContext.Instance.PenTyp == PenTypes.PayPen)
                {
                    ReaderContext.Instance.PenTyp = PenTypes.NotDefined;
                }
            }

            if (mediaChangeMessage == MediaChangeMessage.CPENCORE_MEDIA_BT_DISCONNECT)
            {
                // This AND likewise keeps only the USB bit.
                ReaderContext.Instance.ConnectionStatus &= (int)ConnectionState.USB;
            }


            // Connect messages wait 300 ms before raising true, and only when there is a
            // subscriber. Every other message, including the disconnects and any unlisted value,
            // raises false.
            if (mediaChangeMessage == MediaChangeMessage.CPENCORE_MEDIA_BT_CONNECT || mediaChangeMessage == MediaChangeMessage.CPENCORE_MEDIA_USB_CONNECT)
            {
                if (penConnectEvent != null)
                {
                    System.Threading.Thread.Sleep(300);
                    penConnectEvent.Invoke(true);
                }
            }
            else
            {
                if (penConnectEvent != null)
                {
                    penConnectEvent.Invoke(false);
                }
            }

        }

        /// <summary>
        /// The capacity and charging state are stored in ReaderContext whether or not anyone
        /// subscribes to the event.
        /// </summary>
        private static void BatteryStatusCallback(uint remainingCapacity, bool isCharging)
        {
            ReaderContext.Instance.BatteryState = (int)remainingCapacity;
            ReaderContext.Instance.IsCharging = isCharging;

            if (penBatteryStatusEvent != null)
            {
                penBatteryStatusEvent.Invoke(remainingCapacity);
            }
        }

        ///<summary>Allows to enable barcode reading</summary>
        public static void EnableBarcode(bool enable)
        {
            // The flag is set on the shared settings handle, so Initialize must already have
            // created it.
            CPenCoreAPIStatus APIStatus = EnableBarCode(scanSettingsHandle, enable);
            if (CPenCoreAPIStatus.CPENCORE_API_OK != APIStatus)
            {
                throw new Exception("EnableBarCode failed. Status: " + APIStatus);
            }
            // The flag reaches the library only after the settings are applied again here.
            UpdateScanSettingsInSDK();
        }

        /// <summary>
        /// The native string is copied with PtrToStringAnsi before the subscribers are called.
        /// Unlike ScanImageCallback, this callback has no try block, so an exception thrown by a
        /// handler propagates back into the native caller.
        /// </summary>
        private static void BarcodeCallback(IntPtr strPtr, UInt32 scanIdentity, CPenCoreScanError error)
        {
            if (error == CPenCoreScanError.CPENCORE_SCAN_NOERROR)
            {
                String value = Marshal.PtrToStringAnsi(strPtr);
                if (barcodeScannedEvent != null)
                {
                    // The event is invoked directly, not through Invoke, which has the same effect
                    // after the null check.
                    barcodeScannedEvent(value);
                }
            }
            else
            {
                if (scanFailEvent != null)
                {
                    scanFailEvent();
                }
            }
        }


        #endregion

        #region Private Methods

        #endregion
    }
}
