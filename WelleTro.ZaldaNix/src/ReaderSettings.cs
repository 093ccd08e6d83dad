/*
 * Loads, edits and saves reader settings held in XML files, picking the file name from the reader
 * model in ReaderContext and the folder from GetSettingsPath. The static loaders copy every child
 * of the root's "general" section and of the section named after the setting type into one
 * Hashtable keyed by lowercased element name. Instances then read and update values by enum key.
 * WriteReaderSettings rewrites the file, putting five shared keys under "general" and the rest
 * under the setting type. GetSettingBool and SetSettingBool skip the Hashtable and read or write
 * one "general" entry directly in the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix
{
  /// <summary>
  /// Store and retrieve information to and from xml files
  /// </summary>
  public class ReaderSettings
  {
    /// <summary>
    /// Each key is looked up as its member name in lower case, so renaming a member changes the XML
    /// element it reads and writes; for example, GiromatIp maps to the element "giromatip".
    /// </summary>
    public enum GUISettingKeys
    {
      Language,
      Autorun,
      DontShowMessageBox,
      ReaderType,
      GiromatIp,
      CurrentKrediSw,
      KrediSwName1,
      KrediSwName2,
      KrediSwName3,
      KrediSwName4,
      KrediSwName5,
      KrediSwName6,
      ReadingModeInternal,
      ImageSave,
      ImageType,
      ImageDir,
      CodelineShowOnOK,
      CodelineBeepOnOK,
      CodelineShowOnError,
      CodelineBeepOnError,
      Resolution,
      OperatingMode,
      StartKey,
      StartCtrl,
      StartAlt,
      StartShift,
      FunctionButton,
      InsertText,
      ModeSwitch1,
      ModeSwitch2,
      ModeSwitch3,
      ModeSwitch4,
      ReadLanguage,
      TextSeparator,
      BarcodeType,
      BarcodeSeparator,
      Firmware,
      SortDocument,
      CheckScanOutputPath,
      BluetoothAddress,
      /// <summary>
      /// BatteryState
      /// </summary>
      BatteryState,
      /// <summary>
      /// FirstStart  
      /// </summary>
      FirstStart,
      /// <summary>
      /// ApplicationGUID
      /// </summary>
      ApplicationGUID,
      /// <summary>
      /// PatchState  
      /// </summary>
      PatchState,
      /// <summary>
      /// ComputerName
      /// </summary>
      ComputerName,
      /// <summary>
      /// LogFileActivated
      /// </summary>
      LogFileActivated,
      /// <summary>
      /// HIDPayPenWireless 
      /// </summary>
      HIDPayPenWireless,
      /// <summary>
      /// HIDRegisterAllgemein 
      /// </summary>
      HIDRegisterAllgemein,
      /// <summary>
      /// HIDRegisterZahlungsSoftware
      /// </summary>
      HIDRegisterZahlungsSoftware,
      /// <summary>
      /// HIDRegisterSprache
      /// </summary>
      HIDRegisterSprache,
      /// <summary>
      /// HIDRegisterFunktionstaste 
      /// </summary>
      HIDRegisterFunktionstaste,
      /// <summary>
      /// HIDRegisterPayPenWireless
      /// </summary>
      HIDRegisterPayPenWireless,
      /// <summary>
      /// HIDRegisterBluetooth
      /// </summary>
      HIDRegisterBluetooth,
      /// <summary>
      /// HIDRegisterG130IP
      /// </summary>
      HIDRegisterG130IP,
      /// <summary>
      /// HIDRegisterBetriebsart
      /// </summary>
      HIDRegisterBetriebsart,
      /// <summary>
      /// HIDTestCenter
      /// </summary>
      HIDTestCenter,
      /// <summary>
      /// HIDAboutBox
      /// </summary>
      HIDAboutBox,
      /// <summary>
      /// HIDShowCodeline
      /// </summary>
      HIDShowCodeline,
      Pos_X_CityVereinigung,
      Pos_Y_CityVereinigung,
      Weite_Cityvereinigung,
      RegistrationStatus,
      LastRegistrationQuestionDate,
      SerialNumber,
      IsCharging,
      CodelineTextOnError,
      TextOnError
    }


    /// <summary>
    /// Name of the XML section this instance loads from, and the element name used for that section
    /// when writing back.
    /// </summary>
    private string settingType;
    /// <summary>
    /// Keys are lowercased setting names and values are strings; it holds both the general entries
    /// and the type-specific ones, with no record of which section each came from.
    /// </summary>
    private Hashtable settings = new Hashtable();

    /// <summary>
    /// ReaderSettings
    /// </summary>
    public ReaderSettings(string settingType)
    {
      this.settingType = settingType;
    }

    /// <summary>
    /// SettingType
    /// </summary>
    public string SettingType
    {
      get
      {
        return settingType;
      }
    }
    /// <summary>
    /// AddSetting
    /// </summary>
    private void AddSetting(string name, string value)
    {
      // Hashtable.Add throws on a duplicate key, so an element name that appears twice across the
      // general and type sections makes the loader fail.
      settings.Add(name.ToLower(), value);
    }
    /// <summary>
    /// Update
    /// </summary>
    public void UpdateSetting(GUISettingKeys guiSettingKeys, string value)
    {
      string key = guiSettingKeys.ToString();
      key = key.ToLower();
      // Adds the key if it is missing, so a setting absent from the file is still written out by
      // WriteReaderSettings.
      if (settings.ContainsKey(key))
        settings[key] = value;
      else
        settings.Add(key, value);
    }
    /// <summary>
    /// Get n parameter value
    /// </summary>
    public string GetValue(GUISettingKeys guiSettingKeyName)
    {
      // Returns null when the key was never loaded or set, because the Hashtable indexer yields
      // null for a missing key.
      return (string)settings[guiSettingKeyName.ToString().ToLower()];
    }

    /// <summary>
    /// GetReaderSettings
    /// </summary>
    public static ReaderSettings GetReaderSettings(string settingType)
    {
      ReaderSettings readerSettings = new ReaderSettings(settingType);
      XmlDocument doc = new XmlDocument();

      string settingsPath = string.Empty;

      // G130 and G515 each keep their own file; every other model shares Settings.xml.
      if (ReaderContext.Instance.ReaderType == ReaderType.G130)
        settingsPath = ReaderSettings.GetSettingsPath("Settings_G130.xml");
      else if (ReaderContext.Instance.ReaderType == ReaderType.G515)
        settingsPath = ReaderSettings.GetSettingsPath("Settings_G515.xml");
      else
        settingsPath = ReaderSettings.GetSettingsPath("Settings.xml");

      // If the model file is missing, this falls back to Settings.xml beside the executable. If
      // that file is also missing, doc.Load throws.
      if (!File.Exists(settingsPath))
      {
        string settingsPathXml = Application.ExecutablePath;
        settingsPathXml = Path.GetDirectoryName(settingsPathXml);
        settingsPath = Path.Combine(settingsPathXml, "Settings.xml");
      }

      doc.Load(settingsPath);

      // Only direct children of the root are checked, and section names match without regard to
      // case, so "General" or "GENERAL" is accepted.
      foreach (XmlNode node in doc.DocumentElement.ChildNodes)
      {
        if (string.Compare(node.Name, settingType, true) == 0 ||
            string.Compare(node.Name, "general", true) == 0)
        {
          foreach (XmlNode setting in node.ChildNodes)
          {
            readerSettings.AddSetting(setting.Name, setting.InnerText);
          }
        }
      }

      return readerSettings;
    }

    /// <summary>
    /// GetReaderSettingsFromExePath
    /// </summary>
    public static ReaderSettings GetReaderSettingsFromExePath(string settingType)
    {
      ReaderSettings readerSettings = new ReaderSettings(settingType);
      XmlDocument doc = new XmlDocument();

      // Always reads Settings.xml beside the executable, ignoring both the reader model and the
      // memory-stick or app-data logic in GetSettingsPath.
      string settingsPath = Application.ExecutablePath;
      settingsPath = Path.GetDirectoryName(settingsPath);

      settingsPath = Path.Combine(settingsPath, "Settings.xml");

      // Unlike GetReaderSettings, there is no fallback here: a missing file is reported at once.
      if (!File.Exists(settingsPath))
        throw new FileNotFoundException(Resources.FileNotFound, settingsPath);

      doc.Load(settingsPath);

      foreach (XmlNode node in doc.DocumentElement.ChildNodes)
      {
        if (string.Compare(node.Name, settingType, true) == 0 ||
            string.Compare(node.Name, "general", true) == 0)
        {
          foreach (XmlNode setting in node.ChildNodes)
            readerSettings.AddSetting(setting.Name, setting.InnerText);
        }
      }

      return readerSettings;
    }

    /// <summary>
    /// GetSettingsPath
    /// </summary>
    public static string GetSettingsPath(string filename)
    {
      string settingsPath = string.Empty;

      // On a removable drive the settings stay beside the program; otherwise they go in the
      // per-user application data folder.
      if (IsApplicationWorkingOnMemoryStick())
        settingsPath = StartupPath(filename);
      else
      {
        settingsPath = UserAppDataPathWithoutVersion(filename);
        if (!File.Exists(settingsPath))
        {
          // Builds the path the file had under the older company folder name. If the current path
          // does not contain that folder name, Replace returns it unchanged, and the File.Exists
          // check below fails because that path was just found missing.
          string companyFormerPath = settingsPath.Replace("MELBETRA AG", "MELBETRA E-Payment AG");
          if (File.Exists(companyFormerPath))
          {
            // An empty file name makes Path.Combine return just the folder, which is created
            // before the copy.
            string dir = UserAppDataPathWithoutVersion(string.Empty);
            if (!Directory.Exists(dir))
              Directory.CreateDirectory(dir);
            // The copy cannot hit an existing target because settingsPath was just found missing;
            // from then on the new location is used.
            File.Copy(companyFormerPath, settingsPath);
          }
        }
      }
      return settingsPath;
    }

    /// <summary>
    /// IsApplicationWorkingOnMemoryStick
    /// </summary>
    public static bool IsApplicationWorkingOnMemoryStick()
    {
      bool isOnMemoryStick = false;
      string startPath = Application.StartupPath;
      DriveInfo[] drives = DriveInfo.GetDrives();
      foreach (DriveInfo info in drives)
      {
        // Drive names look like "E:\", so this is a substring test on the startup path. The loop
        // does not stop early, and any matching removable drive sets the flag.
        if (startPath.Contains(info.Name) && info.DriveType == DriveType.Removable)
          isOnMemoryStick = true;
      }

      return isOnMemoryStick;
    }

    /// <summary>
    /// UserAppDataPathWithoutVersion
    /// </summary>
    private static string UserAppDataPathWithoutVersion(string xmlFileName)
    {
      string settingsPath = Application.UserAppDataPath;
      // Application.UserAppDataPath ends in a product-version folder; taking its parent lets every
      // version of the program share one settings file.
      if (settingsPath.EndsWith(Application.ProductVersion))
        settingsPath = Path.GetDirectoryName(settingsPath);

      settingsPath = Path.Combine(settingsPath, xmlFileName);
      return settingsPath;
    }

    /// <summary>
    /// StartupPath
    /// </summary>
    private static string StartupPath(string xmlFileName)
    {
      return Path.Combine(Application.StartupPath, xmlFileName);
    }

    /// <summary>
    /// Writes the ReaderSettings to the XML File.
    /// </summary>
    /// <param name="readerSettings">ReaderSettings</param>
    public static void WriteReaderSettings(ReaderSettings readerSettings)
    {
      XmlWriter xmlWriter = null;
      try
      {
        string settingsPath = string.Empty;
        if (ReaderContext.Instance.ReaderType == ReaderType.G130)
          settingsPath = ReaderSettings.GetSettingsPath("Settings_G130.xml");
        else if (ReaderContext.Instance.ReaderType == ReaderType.G515)
          settingsPath = ReaderSettings.GetSettingsPath("Settings_G515.xml");
        else
          settingsPath = ReaderSettings.GetSettingsPath("Settings.xml");


        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        xmlWriterSettings.Indent = true;
        // XmlWriter.Create replaces the whole file. Only the general section and this instance's
        // section are written, so any other sections the file held are lost.
        xmlWriter = XmlWriter.Create(settingsPath, xmlWriterSettings);
        xmlWriter.WriteComment("Settings for the SELLAZA.Reader application");
        xmlWriter.WriteStartElement("setting");

        xmlWriter.WriteStartElement("general");

        // These five keys always go to the general section and are excluded from the type section
        // below, so each key is written exactly once.
        foreach (DictionaryEntry dictEntry in readerSettings.settings)
        {
          if (string.Compare(dictEntry.Key.ToString(), "readertype", true) == 0 ||
              string.Compare(dictEntry.Key.ToString(), "language", true) == 0 ||
              string.Compare(dictEntry.Key.ToString(), "autorun", true) == 0 ||
              string.Compare(dictEntry.Key.ToString(), "dontshowmessagebox", true) == 0 ||
              string.Compare(dictEntry.Key.ToString(), "giromatip", true) == 0
              )
            xmlWriter.WriteElementString(dictEntry.Key.ToString(), dictEntry.Value.ToString());
        }
        xmlWriter.WriteEndElement();

        // The setting type is used directly as an element name, so it must be a valid XML name or
        // the writer throws.
        xmlWriter.WriteStartElement(readerSettings.settingType);

        foreach (DictionaryEntry dictEntry in readerSettings.settings)
        {
          if (string.Compare(dictEntry.Key.ToString(), "readertype", true) != 0 &&
              string.Compare(dictEntry.Key.ToString(), "language", true) != 0 &&
              string.Compare(dictEntry.Key.ToString(), "autorun", true) != 0 &&
              string.Compare(dictEntry.Key.ToString(), "dontshowmessagebox", true) != 0 &&
              string.Compare(dictEntry.Key.ToString(), "giromatip", true) != 0
              )
            xmlWriter.WriteElementString(dictEntry.Key.ToString(), dictEntry.Value.ToString());
        }

        xmlWriter.WriteEndElement();

        xmlWriter.WriteEndElement();

        xmlWriter.Flush();
        xmlWriter.Close();
      }
      finally
      {
        if (xmlWriter != null)
          xmlWriter.Close();

      }
    }

    /// <summary>
    /// Gets Setting Bool
    /// </summary>
    internal static bool GetSettingBool(GUISettingKeys guiSettingKeys, bool defaultValue)
    {
      XmlDocument doc = new XmlDocument();
      string settingsPath = string.Empty;

      if (ReaderContext.Instance.ReaderType == ReaderType.G130)
        settingsPath = ReaderSettings.GetSettingsPath("Settings_G130.xml");
      else if (ReaderContext.Instance.ReaderType == ReaderType.G515)
        settingsPath = ReaderSettings.GetSettingsPath("Settings_G515.xml");
      else
        settingsPath = ReaderSettings.GetSettingsPath("Settings.xml");

      // A missing file yields the default here, whereas SetSettingBool throws for the same case.
      if (!File.Exists(settingsPath))
        return defaultValue;

      doc.Load(settingsPath);
      // The path is relative to the document, for example "setting/general/autorun", so only
      // entries in the general section are found.
      XmlNode node = doc.SelectSingleNode(doc.DocumentElement.Name + "/general/" + guiSettingKeys.ToString().ToLower());

      if (node == null)
        return defaultValue;

      bool result;
      string innerText = node.InnerText;

      // bool.TryParse accepts "True" or "false" in any letter case, trimmed of spaces; any other
      // text, such as "1" or "yes", falls back to the default.
      if (innerText != null && bool.TryParse(innerText, out result))
        return bool.Parse(innerText);

      return defaultValue;
    }

    /// <summary>
    /// Sets Setting Bool
    /// </summary>
    internal static void SetSettingBool(GUISettingKeys guiSettingKeys, bool check)
    {
      XmlDocument doc = new XmlDocument();
      string settingsPath = string.Empty;


      if (ReaderContext.Instance.ReaderType == ReaderType.G130)
        settingsPath = ReaderSettings.GetSettingsPath("Settings_G130.xml");
      else if (ReaderContext.Instance.ReaderType == ReaderType.G515)
        settingsPath = ReaderSettings.GetSettingsPath("Settings_G515.xml");
      else
        settingsPath = ReaderSettings.GetSettingsPath("Settings.xml");

      if (!File.Exists(settingsPath))
        throw new FileNotFoundException(Resources.FileNotFound, settingsPath);

      doc.Load(settingsPath);
      XmlNode node = doc.SelectSingleNode(doc.DocumentElement.Name + "/general/" + guiSettingKeys.ToString().ToLower());

      if (node == null)
      {
        // This needs the file to already have a general section under the root; the new entry is
        // appended there.
        node = doc.SelectSingleNode(doc.DocumentElement.Name + "/general");
        XmlNode newNode = doc.CreateElement(guiSettingKeys.ToString().ToLower());
        // bool.ToString writes "True" or "False", which GetSettingBool parses back.
        newNode.InnerText = check.ToString();
        node.AppendChild(newNode);
      }
      else
        node.InnerText = check.ToString();

      // Saves the whole document back to the path it was loaded from, keeping every other section
      // and entry unchanged.
      doc.Save(settingsPath);
    }

  }
}
