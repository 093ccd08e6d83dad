/*
 * Declares the delegate signatures ZaldaNix is wired with. The first group are handlers for its
 * own events; the second are callback types a reader is handed. Changing a signature means
 * changing every handler and every reader that stores one.
 */
using System.Windows.Forms;

namespace WelleTro.ZaldaNix
{
    // Events of ZaldaNix
    public delegate void ConnectionStatusChangedHandler(bool connected);
    public delegate void ReaderChangedHandler();
    public delegate void LanguageClickHandler();
    public delegate void SettingsChangedHandler();
    public delegate void UserLanguageChangedHandler(string culture);
    public delegate void BatteryStatusChangedHandler(uint remainingCapacity);
    public delegate void FirstConnectionHandler();
    public delegate void CodelineReadInTextModeHandler();

    // Callbacks a reader (ICCReader) makes into ZaldaNix
    public delegate void PenConnectDelegate(bool connected);
    public delegate void FirstConnectDelegate();
    public delegate void PenButtonClickedDelegate();
    public delegate void ScanStartDelegate();
    public delegate void ScanStopDelegate();
    public delegate void ScanFailedDelegate();
    public delegate void TextScannedDelegate(string text);
    public delegate void TextMobileScannedDelegate(string text);
    /// <summary>
    /// This is the only signature that takes a Windows Forms type, which is why this file imports
    /// System.Windows.Forms.
    /// </summary>
    public delegate void ShowMessageBoxDelegate(string text, MessageBoxIcon messageBoxIcon);
    public delegate void ShowImageDelegate(string path);
    public delegate void OcrBTextScannedDelegate(string ocrBText, string textCodeline);
    public delegate void PenBatteryStatusDelegate(uint remainingCapacity);
    public delegate void CodelineReadInTextModeDelegate();
}
