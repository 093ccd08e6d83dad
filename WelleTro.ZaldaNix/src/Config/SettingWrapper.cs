/*
 * Maps string values from ReaderSettings onto the ReaderContext singleton, one key at a time.
 * GetValue returns null for a key that is absent. Text keys are copied whenever they are not null,
 * while bool, int and enum keys go through the Wrap overloads and are assigned only when parsing
 * succeeds. WrapGeneralSetting calls WrapGeneralReadertypeSetting before anything else, so
 * ReaderContext already holds the reader type when language, autorun, message box and address
 * values are applied. WrapSetting handles the reader section in the same way.
 */
using System;
using WelleTro.ZaldaNix.FENDATOR;
using Keys = WelleTro.ZaldaNix.ReaderSettings.GUISettingKeys;

namespace WelleTro.ZaldaNix.Config
{
    /// <summary>
    /// Copies the values stored in the settings files into ReaderContext, the reverse of what
    /// ZaldaNix.SetSettingsByApply writes. A key that is absent or unreadable leaves
    /// ReaderContext's value as it is.
    /// </summary>
    public static class SettingWrapper
    {
        /// <summary>
        /// Reads the reader type of the "general" section into ReaderContext, which then picks
        /// the settings file of that model.
        /// </summary>
        public static ReaderType WrapGeneralReadertypeSetting(ReaderSettings readerSettings)
        {
            // If parsing fails, Enum.TryParse overwrites readerType with default(ReaderType). The
            // method then returns that default, which equals Undefined only if Undefined is the
            // zero member. In either case the context keeps its current value.
            ReaderType readerType = ReaderType.Undefined;
            if (Wrap(readerSettings, Keys.ReaderType, ref readerType))
            {
                ReaderContext.Instance.ReaderType = readerType;
            }
            return readerType;
        }

        /// <summary>
        /// Copies the "general" section (reader type first, then language, autostart, address)
        /// into ReaderContext and returns the reader type.
        /// </summary>
        public static ReaderType WrapGeneralSetting(ReaderSettings readerSettings)
        {
            ReaderContext context = ReaderContext.Instance;
            // This call comes first so that ReaderContext holds the reader type before any later
            // assignment in this method.
            ReaderType readerType = WrapGeneralReadertypeSetting(readerSettings);

            // The language is stored as the text of the menu language list.
            switch (readerSettings.GetValue(Keys.Language))
            {
                // The cases compare exactly and are case-sensitive: "Deutsch" sets German, but
                // "deutsch" falls through to the default branch.
                case "English": context.Language = UserLanguage.English; break;
                case "Français": context.Language = UserLanguage.French; break;
                case "Deutsch": context.Language = UserLanguage.German; break;
                case "Italiano": context.Language = UserLanguage.Italian; break;
                // Any other text is tried as a UserLanguage name, ignoring case, or as a number.
                // For example, "german" gives German and "2" gives (UserLanguage)2 even if no
                // member has that value. Text that cannot be parsed keeps the current language.
                default:
                    UserLanguage language = context.Language;
                    if (Wrap(readerSettings, Keys.Language, ref language))
                    {
                        context.Language = language;
                    }
                    break;
            }

            bool value = context.Autorun;
            if (Wrap(readerSettings, Keys.Autorun, ref value)) context.Autorun = value;
            // The stored key is the negation of ShowMessageBox. When ShowMessageBox is true the
            // starting value is false, and a stored "True" then sets ShowMessageBox to false.
            value = !context.ShowMessageBox;
            if (Wrap(readerSettings, Keys.DontShowMessageBox, ref value)) context.ShowMessageBox = !value;
            string text = readerSettings.GetValue(Keys.GiromatIp);
            // The address is copied exactly as stored, with no check of its form.
            if (text != null) context.GiromatIP = text;

            return readerType;
        }

        /// <summary>
        /// Copies every key of the reader section into ReaderContext.
        /// </summary>
        public static void WrapSetting(ReaderSettings readerSettings)
        {
            ReaderContext context = ReaderContext.Instance;
            ReaderSettings s = readerSettings;

            // A value that fails int parsing leaves the current selection in place.
            int number = context.CurentKrediSw;
            if (Wrap(s, Keys.CurrentKrediSw, ref number)) context.CurentKrediSw = number;
            // Each text key that is present replaces the current value, whatever its content; only
            // an absent key keeps the old one.
            string text = s.GetValue(Keys.KrediSwName1);
            if (text != null) context.KrediSwName1 = text;
            text = s.GetValue(Keys.KrediSwName2);
            if (text != null) context.KrediSwName2 = text;
            text = s.GetValue(Keys.KrediSwName3);
            if (text != null) context.KrediSwName3 = text;
            text = s.GetValue(Keys.KrediSwName4);
            if (text != null) context.KrediSwName4 = text;
            text = s.GetValue(Keys.KrediSwName5);
            if (text != null) context.KrediSwName5 = text;
            text = s.GetValue(Keys.KrediSwName6);
            if (text != null) context.KrediSwName6 = text;
            text = s.GetValue(Keys.ReadingModeInternal);
            if (text != null) context.ReadingModeInternal = text;
            text = s.GetValue(Keys.ReadLanguage);
            if (text != null) context.ReadLanguage = text;
            text = s.GetValue(Keys.ImageDir);
            if (text != null) context.ImageDir = text;
            text = s.GetValue(Keys.TextOnError);
            if (text != null) context.TextOnError = text;
            text = s.GetValue(Keys.StartKey);
            if (text != null) context.StartKey = text;
            text = s.GetValue(Keys.InsertText);
            if (text != null) context.InsertText = text;
            text = s.GetValue(Keys.BarcodeType);
            if (text != null) context.BarcodeType = text;
            text = s.GetValue(Keys.Firmware);
            if (text != null) context.FirmwareVersion = text;
            text = s.GetValue(Keys.CheckScanOutputPath);
            if (text != null) context.CheckScanOutputPath = text;
            text = s.GetValue(Keys.ApplicationGUID);
            if (text != null) context.ApplicationGUID = text;
            text = s.GetValue(Keys.ComputerName);
            if (text != null) context.ComputerName = text;
            text = s.GetValue(Keys.LastRegistrationQuestionDate);
            if (text != null) context.LastRegistrationQuestionDate = text;
            text = s.GetValue(Keys.SerialNumber);
            if (text != null) context.SerialNumber = text;

            // bool.TryParse accepts only True or False, in any case and with surrounding white
            // space. Values such as "1" or "yes" fail and keep the context value.
            bool flag = context.ImageSave;
            if (Wrap(s, Keys.ImageSave, ref flag)) context.ImageSave = flag;
            flag = context.CodelineShowOnOK;
            if (Wrap(s, Keys.CodelineShowOnOK, ref flag)) context.CodelineShowOnOK = flag;
            flag = context.CodelineBeepOnOK;
            if (Wrap(s, Keys.CodelineBeepOnOK, ref flag)) context.CodelineBeepOnOK = flag;
            flag = context.CodelineShowOnError;
            if (Wrap(s, Keys.CodelineShowOnError, ref flag)) context.CodelineShowOnError = flag;
            flag = context.CodelineBeepOnError;
            if (Wrap(s, Keys.CodelineBeepOnError, ref flag)) context.CodelineBeepOnError = flag;
            flag = context.CodelineTextOnError;
            if (Wrap(s, Keys.CodelineTextOnError, ref flag)) context.CodelineTextOnError = flag;
            flag = context.StartCtrl;
            if (Wrap(s, Keys.StartCtrl, ref flag)) context.StartCtrl = flag;
            flag = context.StartAlt;
            if (Wrap(s, Keys.StartAlt, ref flag)) context.StartAlt = flag;
            flag = context.StartShift;
            if (Wrap(s, Keys.StartShift, ref flag)) context.StartShift = flag;
            flag = context.SortDocument;
            if (Wrap(s, Keys.SortDocument, ref flag)) context.SortDocument = flag;
            flag = context.LogFileActivated;
            if (Wrap(s, Keys.LogFileActivated, ref flag)) context.LogFileActivated = flag;
            flag = context.IsCharging;
            if (Wrap(s, Keys.IsCharging, ref flag)) context.IsCharging = flag;

            // Enum keys accept a member name in any case, or a number. A number outside the
            // defined members still parses and is assigned.
            ImageType imageType = context.ImageType;
            if (Wrap(s, Keys.ImageType, ref imageType)) context.ImageType = imageType;
            ScanMode resolution = context.Resolution;
            if (Wrap(s, Keys.Resolution, ref resolution)) context.Resolution = resolution;
            OperatingMode operatingMode = context.OperatingMode;
            if (Wrap(s, Keys.OperatingMode, ref operatingMode)) context.OperatingMode = operatingMode;
            FunctionButton functionButton = context.FunctionButton;
            if (Wrap(s, Keys.FunctionButton, ref functionButton)) context.FunctionButton = functionButton;
            Separator separator = context.TextSeparator;
            if (Wrap(s, Keys.TextSeparator, ref separator)) context.TextSeparator = separator;
            separator = context.BarcodeSeparator;
            if (Wrap(s, Keys.BarcodeSeparator, ref separator)) context.BarcodeSeparator = separator;
            FirstStartState firstStart = context.FirstStart;
            if (Wrap(s, Keys.FirstStart, ref firstStart)) context.FirstStart = firstStart;
            RegistrationState registration = context.RegistrationStatus;
            if (Wrap(s, Keys.RegistrationStatus, ref registration)) context.RegistrationStatus = registration;

            // Only the stored modes are listed; the first absent key ends the list.
            Keys[] modeSwitchKeys = { Keys.ModeSwitch1, Keys.ModeSwitch2, Keys.ModeSwitch3, Keys.ModeSwitch4 };
            // The list is replaced only when ModeSwitch1 exists; otherwise the current list is
            // kept. For example, with keys 1, 2 and 4 stored but 3 absent, the list becomes the
            // values of keys 1 and 2, and key 4 is ignored.
            if (s.GetValue(Keys.ModeSwitch1) != null)
            {
                // The list is cleared only after the first key is known to exist, so a section
                // without mode keys never empties it.
                context.ModeSwitch.Clear();
                foreach (Keys key in modeSwitchKeys)
                {
                    text = s.GetValue(key);
                    if (text == null) break;
                    context.ModeSwitch.Add(text);
                }
            }

            // The address must be a decimal integer within the range of long. Text containing hex
            // letters or separators fails to parse and leaves the context value unchanged.
            long address = context.BluetoothAddress;
            if (long.TryParse(s.GetValue(Keys.BluetoothAddress), out address)) context.BluetoothAddress = address;
            // int keys accept an optional sign and surrounding white space. Values such as "3.0",
            // or numbers beyond the int range, fail and keep the current value.
            number = context.BatteryState;
            if (Wrap(s, Keys.BatteryState, ref number)) context.BatteryState = number;
            number = context.PatchState;
            if (Wrap(s, Keys.PatchState, ref number)) context.PatchState = number;
            number = context.HIDPayPenWireless;
            if (Wrap(s, Keys.HIDPayPenWireless, ref number)) context.HIDPayPenWireless = number;
            number = context.HIDRegisterAllgemein;
            if (Wrap(s, Keys.HIDRegisterAllgemein, ref number)) context.HIDRegisterAllgemein = number;
            number = context.HIDRegisterZahlungsSoftware;
            if (Wrap(s, Keys.HIDRegisterZahlungsSoftware, ref number)) context.HIDRegisterZahlungsSoftware = number;
            number = context.HIDRegisterSprache;
            if (Wrap(s, Keys.HIDRegisterSprache, ref number)) context.HIDRegisterSprache = number;
            number = context.HIDRegisterFunktionstaste;
            if (Wrap(s, Keys.HIDRegisterFunktionstaste, ref number)) context.HIDRegisterFunktionstaste = number;
            number = context.HIDRegisterPayPenWireless;
            if (Wrap(s, Keys.HIDRegisterPayPenWireless, ref number)) context.HIDRegisterPayPenWireless = number;
            number = context.HIDRegisterBluetooth;
            if (Wrap(s, Keys.HIDRegisterBluetooth, ref number)) context.HIDRegisterBluetooth = number;
            number = context.HIDRegisterG130IP;
            if (Wrap(s, Keys.HIDRegisterG130IP, ref number)) context.HIDRegisterG130IP = number;
            number = context.HIDRegisterBetriebsart;
            if (Wrap(s, Keys.HIDRegisterBetriebsart, ref number)) context.HIDRegisterBetriebsart = number;
            number = context.HIDTestCenter;
            if (Wrap(s, Keys.HIDTestCenter, ref number)) context.HIDTestCenter = number;
            number = context.HIDAboutBox;
            if (Wrap(s, Keys.HIDAboutBox, ref number)) context.HIDAboutBox = number;
            number = context.HIDShowCodeline;
            if (Wrap(s, Keys.HIDShowCodeline, ref number)) context.HIDShowCodeline = number;
            // The position and width values are plain ints with no range check.
            number = context.Pos_X_CityVereinigung;
            if (Wrap(s, Keys.Pos_X_CityVereinigung, ref number)) context.Pos_X_CityVereinigung = number;
            number = context.Pos_Y_CityVereinigung;
            if (Wrap(s, Keys.Pos_Y_CityVereinigung, ref number)) context.Pos_Y_CityVereinigung = number;
            number = context.Weite_CityVereinigung;
            if (Wrap(s, Keys.Weite_Cityvereinigung, ref number)) context.Weite_CityVereinigung = number;
        }

        /// <summary>
        /// value is passed on as an out argument, so its incoming value is ignored and it is reset
        /// to false on failure. Callers must use it only when the method returns true, as every
        /// caller here does.
        /// </summary>
        private static bool Wrap(ReaderSettings readerSettings, Keys key, ref bool value)
        {
            return bool.TryParse(readerSettings.GetValue(key), out value);
        }

        /// <summary>
        /// On failure value becomes 0, which callers discard because they check the result first.
        /// </summary>
        private static bool Wrap(ReaderSettings readerSettings, Keys key, ref int value)
        {
            return int.TryParse(readerSettings.GetValue(key), out value);
        }

        /// <summary>
        /// Reads an enum by its name (in any case) or number.
        /// </summary>
        private static bool Wrap<T>(ReaderSettings readerSettings, Keys key, ref T value) where T : struct
        {
            // Passing true makes name matching case-insensitive. A null value from an absent key
            // returns false. Comma-separated names are also accepted and are combined into one
            // value.
            return Enum.TryParse(readerSettings.GetValue(key), true, out value);
        }
    }
}
