/*
 * Wraps the native AbbyyOcr.dll through P/Invoke and turns every non-OK AbbyyOcrAPIStatus into an
 * Exception. Initialize passes the expected version string and sets a static flag that
 * UnInitialize clears, while SetLanguage and SetLogLevel forward settings. Both recognition
 * methods send a file path through the Unicode entry point, copy the returned native UTF-16 text
 * into a managed string and give the buffer back with AbbyyReleaseString. One returns the text and
 * the other pushes it to textScannedEvent handlers.
 */
using System;
using System.Runtime.InteropServices;

namespace WelleTro.ZaldaNix.CPenSDK
{
    class AbbyyOcrWrapper
    {
        /// <summary>
        /// Kept as a const because DllImport attribute arguments must be compile-time constants;
        /// every import in this class binds to this library name.
        /// </summary>
        private const string dllFile = "AbbyyOcr.dll";

        /// <summary>
        /// Static and process-wide; it becomes true only on an OK status from Initialize and false
        /// only after UnInitialize succeeds, so a failed UnInitialize leaves it true.
        /// </summary>
        private static bool initialized = false;

        public static bool IsInitialized { get { return initialized; } }

        /// <summary>
        /// CharSet.Ansi marshals the version string as a narrow, null-terminated string for the
        /// native side.
        /// </summary>
        [DllImport(dllFile, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, 
            EntryPoint = "InitializeAbbyyOcr")]
        private static extern AbbyyOcrAPIStatus
          InitializeAbbyyOcr(string dllVersion);

        public static void Initialize()
        {
            AbbyyOcrAPIStatus Status = AbbyyOcrWrapper.InitializeAbbyyOcr(Constants.AbbyyOcrDllVersion);
            // Each known failure status maps to its own message; only ABBYYOCR_API_OK returns
            // normally.
            switch (Status)
            {
                case AbbyyOcrAPIStatus.ABBYYOCR_API_OK:
                    { 
                        initialized = true; 
                        return; 
                    }
                case AbbyyOcrAPIStatus.ABBYYOCR_API_FAIL:
                    { 
                        throw new Exception("Failed to initialize AbbyyOcr.dll. Error Code: API FAIL"); 
                    }
                case AbbyyOcrAPIStatus.ABBYYOCR_API_NOPEN:
                    { 
                        throw new Exception("Failed to initialize AbbyyOcr.dll. Error Code: NO Open"); 
                    }
                case AbbyyOcrAPIStatus.ABBYYOCR_API_NOTINITIALIZED:
                    { 
                        throw new Exception("Failed to initialize AbbyyOcr.dll. Error Code: Not Initialized"); 
                    }
                case AbbyyOcrAPIStatus.ABBYYOCR_API_VERSION_ERR:
                    { 
                        throw new Exception("Failed to initialize AbbyyOcr.dll. Error Code: Version Error"); 
                    }
                // Reached for any other status value, including integers not declared in
                // AbbyyOcrAPIStatus, since a native return value is not limited to the named
                // members.
                default:
                    throw new Exception("Failed to initialize AbbyyOcr.dll. Error Code: Unknow Error"); 
            }
        }

        [DllImport(dllFile, CharSet = CharSet.Auto,
            CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "UnInitializeAbbyyOcr")]
        private static extern AbbyyOcrAPIStatus
          UnInitializeAbbyyOcr();

        /// <summary>
        /// The W entry point takes the path as UTF-16 and fills result with a pointer to a native
        /// text buffer, which the recognition methods below give back through AbbyyReleaseString.
        /// </summary>
        [DllImport(dllFile, CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "WAbbyyRecognizeImage")]
        private static extern AbbyyOcrAPIStatus
          WAbbyyRecognizeImage(string filePath, ref IntPtr result);

        [DllImport(dllFile, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "AbbyyRecognizeImage")]
        private static extern AbbyyOcrAPIStatus
          AbbyyRecognizeImage(string filePath, ref IntPtr result);

        [DllImport(dllFile, CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "AbbyyReleaseString")]
        private static extern AbbyyOcrAPIStatus
          AbbyyReleaseString(ref IntPtr result);

        [DllImport(dllFile, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "SetOcrReadingLanguage")]
        private static extern AbbyyOcrAPIStatus
          SetOcrReadingLanguage(string language);

        [DllImport(dllFile, CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "SetAbbyyOcrAPILogLevel")]
        private static extern AbbyyOcrAPIStatus
            SetAbbyyOcrAPILogLevel(AbbyyOcrAPILogLevel logLevel);

        public static void SetLogLevel(AbbyyOcrAPILogLevel level)
        {
            AbbyyOcrAPIStatus status = SetAbbyyOcrAPILogLevel(level);

            if (status != AbbyyOcrAPIStatus.ABBYYOCR_API_OK)
            {
                throw new Exception("Failed to set AbbyyOcr log level. Status: " + status);
            }
        }

        public static void UnInitialize()
        {
            AbbyyOcrAPIStatus status = UnInitializeAbbyyOcr();

            if (status != AbbyyOcrAPIStatus.ABBYYOCR_API_OK)
            {
                throw new Exception("Failed to uninitilalize AbbyyOcr. Status: " + status);
            }

            initialized = false;
        }

        public static void SetLanguage(string language)
        {
            AbbyyOcrAPIStatus status = SetOcrReadingLanguage(language);

            if (status != AbbyyOcrAPIStatus.ABBYYOCR_API_OK)
            {
                throw new Exception(String.Format("Failed to set reading language to '{0}'. Status: {1}", language, status));
            }
        }

        /// <summary>
        /// Recognized text is not returned but passed to the textScanned subscribers; if none are
        /// subscribed, it is dropped.
        /// </summary>
        public static void RecognizeImageFromFile(string path)
        {
            AbbyyOcrAPIStatus apiStatus;
                
            // Starts at IntPtr.Zero so that an OK status without a returned buffer can be detected
            // below.
            IntPtr result = IntPtr.Zero;

            apiStatus = WAbbyyRecognizeImage(path, ref result);

            if (apiStatus == AbbyyOcrAPIStatus.ABBYYOCR_API_OK)
            {
                // An OK status with no buffer is still treated as a failure and surfaces as
                // ArgumentNullException naming path.
                if (result == IntPtr.Zero)
                {
                    throw new ArgumentNullException("path");
                }

                // Copies the UTF-16 text up to its null terminator into a managed string; this has
                // to happen before the next line hands the buffer back to the native library.
                string text = Marshal.PtrToStringUni(result);

                AbbyyReleaseString(ref result);

                // Handlers run synchronously on the calling thread, each receiving the same text.
                if (textScanned != null)
                {
                    textScanned(text);
                }
            }
            else
            {
                throw new Exception("Failed to recognize scanned image as text. Status: " + apiStatus);
            }
        }

        /// <summary>
        /// Same native call and buffer handling as RecognizeImageFromFile, but the text goes back
        /// to the caller and no textScannedEvent handlers are notified.
        /// </summary>
        public static string RecognizeCodelineImageFromFile(string path)
        {
            AbbyyOcrAPIStatus apiStatus;

            IntPtr result = IntPtr.Zero;

            apiStatus = WAbbyyRecognizeImage(path, ref result);

            if (apiStatus == AbbyyOcrAPIStatus.ABBYYOCR_API_OK)
            {
                if (result == IntPtr.Zero)
                {
                    throw new ArgumentNullException("path");
                }

                string text = Marshal.PtrToStringUni(result);

                AbbyyReleaseString(ref result);

                return text;
            }
            else
            {
                throw new Exception("Failed to recognize scanned codeline image as text. Status: " + apiStatus);
            }
        }

        /// <summary>
        /// Backing multicast delegate for textScannedEvent; it is null while no handlers are
        /// attached, which is why RecognizeImageFromFile tests it before invoking.
        /// </summary>
        private static TextScanned textScanned;
        /// <summary>
        /// Explicit add and remove accessors let outside code attach and detach handlers while only
        /// this class can raise them through the private field.
        /// </summary>
        public static event TextScanned textScannedEvent
        {
            add {textScanned += value;}
            remove {textScanned -= value;}
        }
    }
}
