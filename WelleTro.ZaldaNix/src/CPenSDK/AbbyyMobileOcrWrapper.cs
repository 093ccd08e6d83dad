/*
 * Wraps a native OCR library through P/Invoke as a set of static methods over process-wide state.
 * Initialize must succeed before recognition, and UnInitialize clears the flag again. Each
 * recognition call receives a native Unicode string pointer, copies it into a managed string and
 * hands the pointer back to the library's release function. RecognizeImageFromFile delivers its
 * text to subscribers of textMobileScannedEvent, while the codeline and raw-buffer variants return
 * the text to the caller. Every non-OK status from the library is turned into an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace WelleTro.ZaldaNix.CPenSDK
{
    /// <summary>
    /// Receives the text recognized from a file by RecognizeImageFromFile.
    /// </summary>
    internal delegate void TextMobileScanned(string str);

    internal class AbbyyMobileOcrWrapper
    {
        /// <summary>
        /// Becomes true only when Initialize gets an OK status and false only after UnInitialize
        /// succeeds; no other method here reads it.
        /// </summary>
        private static bool initialized = false;
        private const string dllFile = "AbbyyMobileOcr.dll";
        /// <summary>
        /// Static backing delegate for the event, so subscribers are shared by every caller in the
        /// process until they are removed.
        /// </summary>
        private static TextMobileScanned textMobileScanned;

        #region DllImport

        /// <summary>
        /// Ansi marshalling passes the version and language as single-byte strings.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "InitializeAbbyyMobileOcr", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus InitializeAbbyyMobileOcr(string dllVersion, string readingLanguage);

        [DllImport(dllFile, EntryPoint = "UnInitializeAbbyyMobileOcr", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus UnInitializeAbbyyMobileOcr();

        /// <summary>
        /// The library fills ppString with a native UTF-16 string that the caller must return
        /// through AbbyyMobileReleaseString.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AbbyyMobileRecognizeImageData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus AbbyyMobileRecognizeImageData(byte[] pImageData, int lImageWidth, int lImageHeight, int lImageByteWidth, ref IntPtr ppString);

        /// <summary>
        /// The path is passed as UTF-16, and the result pointer is read with PtrToStringUni.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "WAbbyyMobileRecognizeImage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus WAbbyyMobileRecognizeImage(string filePath, ref IntPtr result);

        [DllImport(dllFile, EntryPoint = "AbbyyMobileRecognizeImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus AbbyyMobileRecognizeImage(string filePath, ref IntPtr result);

        /// <summary>
        /// Takes the pointer by reference so the library can both free the string and update the
        /// caller's variable.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AbbyyMobileReleaseString", CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus AbbyyMobileReleaseString(ref IntPtr result);

        [DllImport(dllFile, EntryPoint = "SetOcrReadingLanguage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus SetOcrReadingLanguage(string language);

        [DllImport(dllFile, EntryPoint = "SetAbbyyMobileOcrAPILogLevel", CallingConvention = CallingConvention.Cdecl)]
        static extern AbbyyMobileOcrAPIStatus SetAbbyyMobileOcrAPILogLevel(AbbyyMobileOcrAPILogLevel logLevel);

        #endregion


        /// <summary>
        /// Event fired when RecognizeImageFromFile has recognized text.
        /// </summary>
        public static event TextMobileScanned textMobileScannedEvent
        {
            add
            {
                textMobileScanned += value;
            }
            remove
            {
                textMobileScanned -= value;
            }
        }

        public static bool IsInitialized
        {
            get { return initialized; }
        }

        public static void Initialize()
        {
            // Uses the reader's current ReadLanguage as the starting OCR language.
            var lResult = InitializeAbbyyMobileOcr(Constants.AbbyyMobileOcrDllVersion, ReaderContext.Instance.ReadLanguage);
            // On any status other than OK an exception is thrown naming the status, and
            // initialized keeps its previous value.
            switch (lResult)
            {
                case AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK:
                    initialized = true;

                    break;
                case AbbyyMobileOcrAPIStatus.ABBYYOCR_API_FAIL:
                    throw new Exception("Failed to initialize AbbyyMobileOcr.dll. Error Code: API FAIL");
                case AbbyyMobileOcrAPIStatus.ABBYYOCR_API_NOPEN:
                    throw new Exception("Failed to initialize AbbyyMobileOcr.dll. Error Code: NO Open");
                case AbbyyMobileOcrAPIStatus.ABBYYOCR_API_NOTINITIALIZED:
                    throw new Exception("Failed to initialize AbbyyMobileOcr.dll. Error Code: Not Initialized");
                case AbbyyMobileOcrAPIStatus.ABBYYOCR_API_VERSION_ERR:
                    throw new Exception("Failed to initialize AbbyyMobileOcr.dll. Error Code: Version Error");
                default:
                    throw new Exception("Failed to initialize AbbyyMobileOcr.dll. Error Code: Unknow Error");
            }
        }

        public static void SetLogLevel(AbbyyMobileOcrAPILogLevel level)
        {
            var result = SetAbbyyMobileOcrAPILogLevel(level);

            if (result != AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK)
                throw new Exception($"Failed to set AbbyyMobileOcr log level. Status: {result}");
        }

        public static void UnInitialize()
        {
            var result = UnInitializeAbbyyMobileOcr();

            // Throwing before the flag is cleared leaves IsInitialized true when uninitialization
            // fails.
            if (result != AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK)
                throw new Exception($"Failed to uninitialize AbbyyMobileOcr. Status: {result}");

            initialized = false;
        }

        public static void SetLanguage(string language)
        {
            AbbyyMobileOcrAPIStatus result;
            // The literal "OCRA" is replaced by the reader's configured ReadLanguage; any other
            // value is passed through unchanged. The error message still shows the argument as
            // given.
            if (language == "OCRA")
            {
                result = SetOcrReadingLanguage(ReaderContext.Instance.ReadLanguage);
            }
            else
            {
                result = SetOcrReadingLanguage(language);
            }
            

            if (result != AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK)
                throw new Exception($"Failed to set reading language to '{language}'. Status: {result}");
        }

        public static void RecognizeImageFromFile(string path)
        {
            IntPtr result = IntPtr.Zero;
            // Calls the same native entry point as RecognizeCodelineImageFromFile, but hands the
            // text to the event instead of returning it.
            var status = WAbbyyMobileRecognizeImage(path, ref result);

            if (status == AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK)
            {
                // An OK status with a zero pointer is reported as an ArgumentNullException that
                // names path.
                if (result == IntPtr.Zero)
                    throw new ArgumentNullException("path");
                // The text is copied into managed memory before the release call, which hands the
                // native buffer back to the library. The release status is not checked.
                String rStr = Marshal.PtrToStringUni(result);
                var releaseStatus = AbbyyMobileReleaseString(ref result);
                // With no listener subscribed the text is dropped.
                if (textMobileScanned != null)
                {
                    // Subscribers run synchronously on the calling thread, before this method
                    // returns.
                    textMobileScanned(rStr);
                }
            }
            else
            {
                throw new Exception("Failed to recognize scanned image as text. Status: " + status);
            }
        }

        public static string RecognizeCodelineImageFromFile(string path)
        {
            IntPtr result = IntPtr.Zero;
            // Nothing is raised here. The caller gets the text directly, and the same zero-pointer
            // and status checks apply.
            var status = WAbbyyMobileRecognizeImage(path, ref result);

            if (status == AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK)
            {
                if (result == IntPtr.Zero)
                    throw new ArgumentNullException("path");
                String rStr = Marshal.PtrToStringUni(result);
                var releaseStatus = AbbyyMobileReleaseString(ref result);
                return rStr;
            }
            else
            {
                throw new Exception("Failed to recognize scanned codeline image as text. Status: " + status);
            }
        }

        public static string MobileOcrRecognizeImageData(byte[] pImageData, int lImageWidth, int lImageHeight, int lImageByteWidth)
        {
            var result = IntPtr.Zero;
            // The buffer and the three dimensions go to the library unchanged, with no check here
            // that the array length matches them.
            var status = AbbyyMobileRecognizeImageData(pImageData, lImageWidth, lImageHeight, lImageByteWidth, ref result);

            if (status != AbbyyMobileOcrAPIStatus.ABBYYOCR_API_OK)
                throw new Exception("Failed to call CPenOcrB (MobileOcrRecognizeImageData). Status: " + status);

            // Unlike the file-based methods, a zero pointer here raises a plain Exception.
            if (result == IntPtr.Zero)
                throw new Exception("MobileOcrRecognizeImageData: Result string is null");

            var rStr = Marshal.PtrToStringUni(result);
            // Release happens after the copy, so the returned string stays valid once the native
            // buffer is freed.
            var releaseStatus = AbbyyMobileReleaseString(ref result);
            return rStr;
        }
    }
}
