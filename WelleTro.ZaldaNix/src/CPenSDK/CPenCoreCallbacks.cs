/*
 * Declares the delegate types through which native pen code reports scans, images, buttons,
 * connection, coordinates, media changes, battery state and barcodes, plus the integer status,
 * log-level, error and event codes those calls carry. The delegates are private members of the
 * partial CPenCoreWrapper, so only that class can create them. Each delegate uses Cdecl, so the
 * marshalled function pointer uses the convention where the caller cleans up the stack. Enum
 * members have explicit values because they cross the boundary as plain ints and must equal the
 * native codes.
 */
using System;
using System.Runtime.InteropServices;

namespace WelleTro.ZaldaNix.CPenSDK
{
    /// <summary>
    /// The callbacks the native pen library calls. They are nested here so that inside the
    /// wrapper they take the place of the reader callbacks of the same name.
    /// </summary>
    internal partial class CPenCoreWrapper
    {
        /// <summary>
        /// Any instance of these delegates that is handed to native code must stay referenced from
        /// managed code for as long as native code may call it. Otherwise the garbage collector can
        /// free it and leave the native side holding a dangling pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int ScanStartDelegate();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ScanStopDelegate(int scanIdentity);

        /// <summary>
        /// The image arrives as a raw IntPtr, so the handler must read it itself. The error enum
        /// crosses the boundary as its underlying int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ScanImageDelegate(IntPtr handle, int scanId, CPenCoreScanError error);

        /// <summary>
        /// Both arguments arrive as single bytes. Keeping up as a byte instead of a bool means no
        /// bool marshalling applies, so any nonzero value reaches the handler unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ButtonReceiverDelegate(byte btnNumber, byte up);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PenConnectDelegate(PenConnectMessage connectInfo);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PenCoordinateDelegate(uint X, uint Y, uint Xfrac, uint Yfrac);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void MediaChangeDelegate(MediaChangeMessage mediaChangeMessage);

        /// <summary>
        /// isCharging is a bool with default marshalling, which is a four-byte Win32 BOOL.
        /// ButtonReceiverDelegate uses a one-byte flag instead.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BatteryStatusDelegate(uint remainingCapacity, bool isCharging);

        /// <summary>
        /// The barcode text arrives as a pointer, not a string. scanIdentity is UInt32 here, while
        /// ScanStopDelegate takes an int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BarcodeDelegate(IntPtr strPtr, UInt32 scanIdentity, CPenCoreScanError error);
    }

    internal delegate void TextScanned(string text);

    internal delegate void NotifyOcrBScannedDelegate(string ocrBText, string textCodeline);

    /// <summary>
    /// The value 0 means success in every status enum in this file.
    /// </summary>
    public enum CPenCoreAPIStatus
    {
        CPENCORE_API_OK = 0,
        CPENCORE_API_FAIL = 1
    }

    public enum CPenCoreAPILogLevel
    {
        CPENCORE_API_DEBUG = 0,
        CPENCORE_API_INFO = 1,
        CPENCORE_API_WARNING = 2,
        CPENCORE_API_ERROR = 3
    }

    public enum CPenCoreScanError
    {
        CPENCORE_SCAN_NOERROR = 0,
        CPENCORE_SCAN_ERROR = 1
    }

    public enum PenConnectMessage
    {
        CPENCORE_CONNECT_COMPLETE = 0,
        CPENCORE_DISCONNECT = 1
    }

    /// <summary>
    /// Media events come in connect and disconnect pairs for USB and Bluetooth, with connect codes
    /// even and disconnect codes odd.
    /// </summary>
    public enum MediaChangeMessage
    {
        CPENCORE_MEDIA_USB_CONNECT = 0,
        CPENCORE_MEDIA_USB_DISCONNECT = 1,
        CPENCORE_MEDIA_BT_CONNECT = 2,
        CPENCORE_MEDIA_BT_DISCONNECT = 3
    }

    public enum BTStatus
    {
        CPENCORE_BT_PLUG = 0,
        CPENCORE_BT_UNPLUG = 1
    }

    /// <summary>
    /// The two OCR status enums have the same members and values but are separate types, so moving
    /// a value from one to the other needs a cast.
    /// </summary>
    public enum AbbyyOcrAPIStatus
    {
        ABBYYOCR_API_OK = 0,
        ABBYYOCR_API_FAIL = 1,
        ABBYYOCR_API_NOPEN = 2,
        ABBYYOCR_API_NOTINITIALIZED = 3,
        ABBYYOCR_API_VERSION_ERR = 4
    }

    public enum AbbyyOcrAPILogLevel
    {
        ABBYYOCR_API_DEBUG = 0,
        ABBYYOCR_API_INFO = 1,
        ABBYYOCR_API_WARNING = 2,
        ABBYYOCR_API_ERROR = 3
    }

    public enum AbbyyMobileOcrAPIStatus
    {
        ABBYYOCR_API_OK = 0,
        ABBYYOCR_API_FAIL = 1,
        ABBYYOCR_API_NOPEN = 2,
        ABBYYOCR_API_NOTINITIALIZED = 3,
        ABBYYOCR_API_VERSION_ERR = 4
    }

    public enum AbbyyMobileOcrAPILogLevel
    {
        ABBYYOCR_API_DEBUG = 0,
        ABBYYOCR_API_INFO = 1,
        ABBYYOCR_API_WARNING = 2,
        ABBYYOCR_API_ERROR = 3
    }

    public enum CPenOcrBAPIStatus
    {
        CPENOCRB_STATUS_OK = 0,
        CPENOCRB_STATUS_FAIL = 1
    }

    public enum CPenOcrBAPILogLevel
    {
        CPENOCRB_LOG_DEBUG = 0,
        CPENOCRB_LOG_INFO = 1,
        CPENOCRB_LOG_WARNING = 2,
        CPENOCRB_LOG_ERROR = 3
    }

    public enum CDirectAPIStatus
    {
        CDIRECT_API_OK = 0,
        CDIRECT_API_FAIL = 1
    }
}
