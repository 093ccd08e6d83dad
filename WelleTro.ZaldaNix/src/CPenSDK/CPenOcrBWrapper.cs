/*
 * Wraps the native OCR-B library with static P/Invoke calls and one static event. Initialize and
 * Uninitialize keep the initialized flag in step with the native status and throw on failure.
 * OcrBRecognizeImageData runs native OCR-B on a raw image, copies and releases the native result
 * string, reads the same image with the mobile OCR engine, and raises ocrBScannedEvent with both
 * readings before returning. On a non-OK status, it reads the image with the mobile engine in
 * "Digits" language and passes that one result twice.
 */
using System;
using System.Runtime.InteropServices;

namespace WelleTro.ZaldaNix.CPenSDK
{
    class CPenOcrBWrapper
    {
        private const string CPenOcrBDll = "CPenOcrB.dll";

        /// <summary>
        /// Changed only by Initialize and Uninitialize; a failed Uninitialize throws and leaves it
        /// true.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// Backing delegate for ocrBScannedEvent; it is replaced whole on each add or remove, never
        /// mutated.
        /// </summary>
        private static NotifyOcrBScannedDelegate ocrBScannedHandler;

        #region extern

        [DllImport(CPenOcrBDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
        EntryPoint = "InitializeCPenOcrB")]
        private static extern CPenOcrBAPIStatus ExtInitializeCPenOcrB(string dllVersion);

        [DllImport(CPenOcrBDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
        EntryPoint = "UninitializeCPenOcrB")]
        private static extern CPenOcrBAPIStatus ExtUninitializeCPenOcrB();

        /// <summary>
        /// Unicode marshalling matches PtrToStringUni below. ppString receives a native buffer,
        /// which this wrapper hands back to ExtCPenOcrBReleaseString after copying it.
        /// </summary>
        [DllImport(CPenOcrBDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
        EntryPoint = "OcrBRecognizeImageData")]
        private static extern CPenOcrBAPIStatus ExtOcrBRecognizeImageData(byte[] pImageData, int lImageWidth,
        int lImageHeight,
        int lImageByteWidth,
        int lResolution, ref IntPtr ppString);


        [DllImport(CPenOcrBDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
        EntryPoint = "CPenOcrBReleaseString")]
        private static extern CPenOcrBAPIStatus ExtCPenOcrBReleaseString(ref IntPtr ppString);

        [DllImport(CPenOcrBDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
        EntryPoint = "SetCPenOcrBAPILogLevel")]
        private static extern CPenOcrBAPIStatus ExtSetCPenOcrBAPILogLevel(CPenOcrBAPILogLevel eNewLogLevel);

        #endregion

        public static event NotifyOcrBScannedDelegate ocrBScannedEvent
        {
            add
            {
               
                    NotifyOcrBScannedDelegate newHandler;
                    NotifyOcrBScannedDelegate currentHandler;
                    // Lock-free add: combine with the current list and publish it only if no other
                    // thread replaced the field in between; otherwise retry against the newer
                    // value.
                    do
                    {
                        currentHandler = ocrBScannedHandler;
                        newHandler =
                            (NotifyOcrBScannedDelegate)System.Delegate.Combine(currentHandler, value);
                    } while (System.Threading.Interlocked.CompareExchange<NotifyOcrBScannedDelegate>(
                        ref ocrBScannedHandler, newHandler, currentHandler) != currentHandler);
                
            }

            remove
            {
                
                    NotifyOcrBScannedDelegate newHandler;
                    NotifyOcrBScannedDelegate currentHandler;
                    // Same compare-and-retry loop as add; removing a handler that is not in the
                    // list leaves the list unchanged.
                    do
                    {
                        currentHandler = ocrBScannedHandler;
                        newHandler =
                            (NotifyOcrBScannedDelegate)System.Delegate.Remove(currentHandler, value);
                    } while (System.Threading.Interlocked.CompareExchange<NotifyOcrBScannedDelegate>(
                        ref ocrBScannedHandler, newHandler, currentHandler) != currentHandler);
            
            }
        }

        public static bool IsInitialized
        {
            get
            {
                return initialized;
            }
        }

        public static void Initialize()
        {
            CPenOcrBAPIStatus status = ExtInitializeCPenOcrB(Constants.CPenOcrBVersion);
            if (status == CPenOcrBAPIStatus.CPENOCRB_STATUS_OK)
            {
                initialized = true;
            }
            else
            {
                initialized = false;
                // The flag is cleared before throwing, so IsInitialized reports false after a
                // failed start.
                throw new Exception("Failed to initialize CPenOcrB. Status: " + status);
            }
        }

        public static void Uninitialize()
        {
            CPenOcrBAPIStatus status = ExtUninitializeCPenOcrB();
            if (status == CPenOcrBAPIStatus.CPENOCRB_STATUS_OK)
            {
                initialized = false;
            }
            else
            {
                throw new Exception("Failed to uninitialize CPenOcrB. Status: " + status);
            }
        }

        public static void SetLogLevel(CPenOcrBAPILogLevel newLogLevel)
        {
            CPenOcrBAPIStatus status = ExtSetCPenOcrBAPILogLevel(newLogLevel);
            if (status != CPenOcrBAPIStatus.CPENOCRB_STATUS_OK)
            {
                throw new Exception("Failed to set log level for CPenOcrB. Status: " + status);
            }
        }

        public static void OcrBRecognizeImageData(byte[] pImageData, int lImageWidth, int lImageHeight, int lImageByteWidth, int lResolution)
        {
            IntPtr result = IntPtr.Zero;

            CPenOcrBAPIStatus status = ExtOcrBRecognizeImageData(pImageData, lImageWidth, lImageHeight, lImageByteWidth, lResolution, ref result);
            if (status == CPenOcrBAPIStatus.CPENOCRB_STATUS_OK)
            {
                // Get data, release string and notify
                if (result == IntPtr.Zero)
                {
                    throw new Exception("OcrBRecognizeImageData: Result string is null");
                }
                // PtrToStringUni copies the characters into a managed string, so the native buffer
                // can be released right after.
                string ocrBText = Marshal.PtrToStringUni(result);
                ExtCPenOcrBReleaseString(ref result);

                // The mobile engine's language is set to ReadLanguage on each success, which
                // undoes a "Digits" setting left by the failure branch below.
                AbbyyMobileOcrWrapper.SetLanguage(ReaderContext.Instance.ReadLanguage);
                string textCodeline = AbbyyMobileOcrWrapper.MobileOcrRecognizeImageData(pImageData, lImageWidth, lImageHeight, lImageByteWidth);

                // Subscribers run before this method returns, so their exceptions propagate to its
                // caller.
                ocrBScannedHandler.Invoke(ocrBText, textCodeline);
            }
            else
            {
                // With no OCR-B result, the digit reading is passed as both arguments, so the
                // subscriber checks the same text as primary and alternative.
                AbbyyMobileOcrWrapper.SetLanguage("Digits");
                string textCodeline = AbbyyMobileOcrWrapper.MobileOcrRecognizeImageData(pImageData, lImageWidth, lImageHeight, lImageByteWidth);

                ocrBScannedHandler.Invoke(textCodeline, textCodeline);
            }
        }
    }
}
