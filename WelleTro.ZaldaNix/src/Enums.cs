namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// The reader models the program drives.
    /// </summary>
    public enum ReaderType
    {
        Undefined,
        PayPen,
        PayPenWireless,
        G130,
        G130IP,
        G515,
        G40,
        G150Check,
        G515CheckCity
    }

    /// <summary>
    /// The families of readers: desktop scanners, pens and the PortXL.
    /// </summary>
    public enum ReaderGroup
    {
        GIROMAT,
        PEN,
        PortXL
    }

    /// <summary>
    /// Languages of the menus and dialogs.
    /// </summary>
    public enum UserLanguage
    {
        English,
        French,
        German,
        Italian
    }

    /// <summary>
    /// State of the first start wizard.
    /// </summary>
    public enum FirstStartState
    {
        NotDefined,
        Active,
        Done,
        NoRun
    }

    /// <summary>
    /// Answer of the registration question.
    /// </summary>
    public enum RegistrationState
    {
        NotRegistered,
        RegistrationOk,
        RegistrationNever
    }

    /// <summary>
    /// File format of saved scans.
    /// </summary>
    public enum ImageType
    {
        JPG,
        BMP,
        TIF
    }

    /// <summary>
    /// What the pen's function button does.
    /// </summary>
    public enum FunctionButton
    {
        None,
        Tab,
        Return,
        Backspace,
        Escape,
        InsertText,
        ModeSwitch
    }

    /// <summary>
    /// Key sent after a text or barcode read by the pen.
    /// </summary>
    public enum Separator
    {
        None,
        Tab,
        Return,
        Space
    }

    /// <summary>
    /// The kind of pen found on the USB port.
    /// </summary>
    public enum PenTypes
    {
        NotDefined,
        PayPen,
        PayPenWireless
    }

    /// <summary>
    /// Topic ids of the help file.
    /// </summary>
    public enum HelpIdDefines
    {
        HID_DerSELLAZAPayPenWireless = 1000
    }

    /// <summary>
    /// Connection flags of ReaderContext.ConnectionStatus.
    /// </summary>
    public enum ConnectionState
    {
        Bluetooth = 1,
        USB = 2
    }
}

namespace WelleTro.ZaldaNix.FENDATOR
{
    /// <summary>
    /// How a document is started: at once, or after the start key.
    /// </summary>
    public enum OperatingMode
    {
        AUTO,
        SINGLE_KEY,
        AUTO_KEY
    }
}
