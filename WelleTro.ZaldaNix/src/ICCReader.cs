/*
 * Lets ZaldaNix drive any reader through one contract: it hands the reader its callbacks, asks
 * whether it is connected and what it can do, sets its languages and unloads it.
 */
namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// A reader (Giromat scanner or pen) as ZaldaNix drives it.
    /// </summary>
    public interface ICCReader
    {
        /// <summary>
        /// Each callback property is write-only. An implementation can store and invoke the
        /// delegate, but callers cannot read it back.
        /// </summary>
        PenConnectDelegate PenConnectDelegate { set; }
        FirstConnectDelegate FirstConnectDelegate { set; }
        PenButtonClickedDelegate PenButtonClickedDelegate { set; }
        ScanStartDelegate ScanStartDelegate { set; }
        ScanStopDelegate ScanStopDelegate { set; }
        ScanFailedDelegate ScanFailedDelegate { set; }
        TextScannedDelegate TextScannedDelegate { set; }
        TextMobileScannedDelegate TextMobileScannedDelegate { set; }
        ShowMessageBoxDelegate ShowMessageBoxDelegate { set; }
        ShowImageDelegate ShowImageDelegate { set; }
        OcrBTextScannedDelegate OcrBTextScannedDelegate { set; }
        PenBatteryStatusDelegate PenBatteryStatusDelegate { set; }
        CodelineReadInTextModeDelegate CodelineReadInTextModeDelegate { set; }
        bool Initialized { get; }
        bool CanReadText { get; }
        /// <summary>
        /// KeyWasPressed and Kreditor are likewise write-only inputs to the reader.
        /// </summary>
        bool KeyWasPressed { set; }
        Kreditor Kreditor { set; }
        bool IsReaderConnected();
        DisplayItem[] GetReaderTechLanguages();
        void SetReaderLanguage(bool barcode, string language);
        void SetReaderUILanguage();
        void Unload();
    }
}
