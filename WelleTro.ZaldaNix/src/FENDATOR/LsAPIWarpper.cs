namespace WelleTro.ZaldaNix.FENDATOR
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;
	
	/// <summary>
	/// Values mirror the return codes of the native scanner library; negative values are failures
	/// reported by the library, positive values are device or workflow conditions, and only LS_OK
	/// (0) means success.
	/// </summary>
	public enum ReplyCode:int
	{
		/// <summary>
		/// Immer eine Antwort, nie ein Fehlercode. Die Antwort ist 
		/// LS_OK falls ein Beleg in der Schu
		/// sselstellung eingezogen wurde
		/// LS_NOT_OK, falls kein Beleg angefordert wurde oder ein 
		/// Beleg in eine falsche Position gezo
		/// gen wurde.
		/// </summary>
		LS_SENDOSENS_DOC_PRESENT = -81,
	
        /// <summary>
        /// Diesen Fehlercode kann man bekommen, falls man andere Felder 
        /// beschrieben will als neben dem Kodierfeld
        /// </summary>
        LS_STAMP_FIELD_NOT_ALLOWED = -71,
	
        /// <summary>
        /// Diesen Fehlercode kann man bekommen, falls man andere Felder 
        /// beschrieben will als neben dem Kodierfeld
        /// </summary>
        LS_DUPLICATED_FIELD = -70,
	
        LS_RESERVED_DRV_3 = -68,
	
        LS_RESERVED_DRV_2 = -67,
	
        LS_RESERVED_DRV_1 = -66,
	
        LS_FEEDER_DOUBLE_FEED = -65,
	
		/// <summary>
		/// Diesen Fehlercode kann man bekommen, falls man andere Felder 
		/// beschrieben will als neben dem Kodierfeld
		/// </summary>
		LS_STAMP_FIELD_NOT_ALLOWED_ID = -63,
	
		LS_RESERVED_DRV_4 = -62,
	
		LS_NTF_INIT_FAILED = -61,
	
		LS_NO_NTF_OPENED = -60,
	
		LS_NTF_COMMAND_FAILED = -59,
	
		LS_NOTIFICATION_FAILED = -57,
	
		LS_FILE_GEOMETRY_NOT_FOUND = -56,
	
		LS_EXTERNAL_DATA_PRESENT = -55,
	
		LS_SCR_NO_DISPLAY_CONNECTED = -54,
	
		LS_SCR_NO_SCREEN = -53,
	
		LS_SCR_ERROR = -52,
	
		LS_READ_CODELINE_FAILED = -51,
	
		LS_READ_BARCODE_FAILED = -50,
	
		/// <summary>
		/// Laut Montreal keine Fehlermeldungen  auf die dllNameLP/API-Version
		/// </summary>
		LS_FONT_ERROR = -29,
	
		LS_PIN_TO_BIG = -28,
	
		LS_PIN_NOT_ALLOWED = -27,
	
		LS_PIN_AREA_ERR = -26,
	
		/// <summary>
		/// Laut Montreal keine Fehlermeldungen  auf die dllNameLP/API-Version
		/// </summary>
		LS_CC_MAX_CMD_BUFFER = -25,
	
		/// <summary>
		/// Laut Montreal keine Fehlermeldungen  auf die dllNameLP/API-Version
		/// </summary>
		LS_CODE_FILE_ERROR = -24,
	
		/// <summary>
		/// Laut Montreal keine Fehlermeldungen  auf die dllNameLP/API-Version
		/// 
		/// 
		/// </summary>
		LS_STORAGE_FILE_ERROR = -23,
	
		LS_SENSOR_OVERFLOW = -22,
	
		LS_SENSOR_BUSY = -21,
	
		LS_SENSOR_ERR_MSG_PARAM = -20,
	
		LS_SENSOR_ERR_MSG_FORMAT = -19,
	
		LS_SENSOR_ERR_MSG_CODE = -18,
	
		LS_SENSOR_ERR_MSG_SEQUENCE = -17,
	
		LS_SENSOR_ERR_INIT = -16,
	
		LS_SENSOR_NOT_INIT = -15,
	
		LS_SENSOR_OUTOF_RANGE = -14,
	
		LS_SENSOR_ERR_DATA = -13,
	
		LS_SENSOR_ERR_CDIO = -12,
	
		LS_SENSOR_ERROR = -11,
	
		LS_OP_REQUIRED = -10,
	
		LS_INV_INPUT = -9,
	
		LS_COMMUNICATION_ERROR = -8,
	
		LS_NOT_FOUND = -7,
		/// <summary>
		/// Paper jam (bourrage); shares -7 with LS_NOT_FOUND.
		/// </summary>
		LS_BOURRAGE = -7,
	
		/// <summary>
		/// Die Nachricht sieht zwar gut aus - aber irgendwas stimmt mit den Parametern nicht!
		/// </summary>
		LS_BAD_PARAMS_ERROR = -6,
	
		/// <summary>
		/// Mögliche Ursachen: Zu wenig Speicher, oder eine andere fatale Ursache
		/// </summary>
		LS_GENERIC_ERROR = -5,
	
		/// <summary>
		/// Das empfangene Pakte war zu groß
		/// </summary>
		LS_PACKET_TOO_BIG_ERROR = -4,
	
		LS_NO_PACKET_FOUND_ERROR = -3,
	
		/// <summary>
		/// Der Rückgabewert konnte nicht zugeordnet werden!
		/// </summary>
		LS_NO_REPLY_VALUE = -2,
	
		/// <summary>
		/// Die Funktion konnte nicht  durchgeführt werden.
		/// </summary>
		LS_NOT_OK = -1,
	
		LS_OK = 0,
		/// <summary>
		/// Name GiromatHost checks for success; the same value as LS_OK.
		/// </summary>
		LS_ARICH = 0,
	
		LS_ALWAYS_OPEN_ERROR = 1,
	
		LS_LIM_ALWAYS_OPEN_ERROR = 2,
	
		LS_LIM_VERIF_CD_ERROR = 3,
	
		LS_INIT_CONFIG_ERROR = 4,
	
		/// <summary>
		/// Es gab ein Problem mit dem Treiber. Beim Init konnte ein Schredder nicht gestartet werden.
		/// </summary>
		LS_DRIVER_ERROR = 5,
	
		LS_MANUAL_MODE_ERROR = 6,
	
		LS_SORT_LACK = 7,
	
		/// <summary>
		/// Bei einem Einzug von Papier wurde erkannt, daß sich in der Schussel bereits Papier befindet. Daher wurde nicht eingezogen.
		/// </summary>
		LS_PAPER_INPUT_TABLE = 8,
	
		/// <summary>
		/// Blanker Zettel (?)
		/// </summary>
		LS_BLANK_PAPER = 9,
	
		LS_COD_L_SIZE = 10,
	
		/// <summary>
		/// The Pitch Scan does not support this size of document
		/// </summary>
		LS_PITCH_SCAN_SIZE = 11,
	
		LS_LIM_CONTROL_PLUG_ERR = 12,
	
		/// <summary>
		/// Handle ist nicht verbunden.
		/// </summary>
		LS_NOT_CONNECTED = 13,
	
		/// <summary>
		/// Falsche Baudrate
		/// </summary>
		LS_NO_BAUDRATE = 14,
	
		/// <summary>
		/// Paket wurde nicht geroutet, da die Codeline IDs unbekannt sind.
		/// </summary>
		LS_NO_ROUTE_FOR_DOCUMENT = 15,
	
		/// <summary>
		/// Pakte wurde nicht abgeschickt.
		/// </summary>
		LS_NO_SEND_TO_KOMODO = 16,
	
		LS_APP_EXPIRED = 18,
	
		LS_DONGLE_NOT_PRESENT = 19,
	
		LS_LIM_NB_DOC_READ_EXCEED = 20,

        LS_READ_DONGLE_NUMBER_FAILED = 21,

        LS_FILE_NOT_FOUND_ERR = 22,
	
		/// <summary>
		/// Schredder stand
		/// </summary>
		LS_SHREDDER_OFF = 23,
	
		/// <summary>
		/// Langer Pfad
		/// </summary>
		LS_LONG_FILENAME = 24,

        /// <summary>
        /// Die Giromaten ist noch nicht bereit
        /// </summary>
        LS_CONNECTING = 30,

        LS_KEYFIELD_READERROR = 40,
	
		/// <summary>
		/// Ein Peripheriegerät wurde nicht gefunden
		/// </summary>
		LS_PERIPHERAL_NOT_FOUND = 999,
	
		LS_RESERVED2 = 12288
	}

	/// <summary>
	/// Status of the GIROMAT reader
	/// </summary>
	public enum GIROMATState : byte
	{
		/// <summary>
		/// State: Idle
		/// </summary>
		Idle = 0,
		/// <summary>
		/// State: Connecting
		/// </summary>
		Connecting = 10,
		/// <summary>
		/// State: Jam
		/// </summary>
		Jam = 20,
		/// <summary>
		/// State: Start
		/// </summary>
		Start = 40,
		/// <summary>
		/// State: End
		/// </summary>
		End = 50,
		/// <summary>
		/// State: Standard dispose
		/// </summary>
		StandardDispose = 60,
		/// <summary>
		/// State: Swallow
		/// </summary>
		Swallow = 65,
		/// <summary>
		/// State: Blank
		/// </summary>
		Blank = 70,
		/// <summary>
		/// State: CodeLine
		/// </summary>
		CodeLine = 80,
		/// <summary>
		/// State: Sorting
		/// </summary>
		Sorting = 90,
		/// <summary>
		/// State: Ready
		/// </summary>
		Ready = 100
	}

    /// <summary>
    /// The numeric values are passed to the native connect calls as a short, so they must keep
    /// matching the library's peripheral identifiers.
    /// </summary>
    public enum Peripheral : int
	{
        AUTO = 255,
		/// <summary>
		/// Giromat 130, Giromat 130iP
		/// </summary>
		GIROMATIC130 = 3,
		/// <summary>
		/// Giromat 515
		/// </summary>
		GIROMATIC515 = 4,
		/// <summary>
		/// Names GiromatHost connects with: the G130 over USB and network, the G515 (also
		/// CheckCity), and the G150Check and G40, which have identifiers of their own.
		/// </summary>
		LS_100_USB = GIROMATIC130,
		LS_100_ETH_SP = GIROMATIC130,
		LS_515_USB = GIROMATIC515,
		LS_150_USB = 5,
		LS_40_USB = 6
	}

	/// <summary>
	/// Values are cast to short and passed as the scan mode argument; the implicit numbering from
	/// OFF = 0 means inserting a member shifts every later value.
	/// </summary>
	public enum ScanMode : short
	{
		OFF = 0,
		FRONTSIDE,
		BACKSIDE,
		DOUBLESIDE,
		ONLY_CODELINE,
		ONLY_CODELINE_AND_SHOW,
		FRONTSIDE_AUTO_SORT,
		BACKSIDE_AUTO_SORT,
		DOUBLESIDE_AUTO_SORT,
		/// <summary>
		/// Resolution and grey levels (ReaderContext.Resolution); they share 3 and 5 with the side modes.
		/// </summary>
		GR16DPI200 = 3,
		GR256DPI200 = 5
	}

	/// <summary>
	/// Holds one connection handle and at most one front image handle per instance; the image must
	/// be freed before another read or on disconnect to avoid leaking native memory.
	/// </summary>
	internal class LsAPIWarpper
	{
		private const string dllNameLsApi = "LsApi.dll";
		/// <summary>
		/// Prüft, ob die LS LsApi.dll initialisiert ist
		/// </summary>
		private static bool initialized = false;

        #region DLL-Import

        #region connect
        /// <summary>
        /// Every entry point uses the default calling convention and ANSI marshalling for strings,
        /// so the declarations must match the native library exactly or the stack is corrupted.
        /// </summary>
        [DllImport("LsApi.dll")]
        private static extern int LSConnectWithIPAddress(IntPtr hWnd, int hInst, short Peripheral, char[] IpAddress, short NetPort, ref short hConnect);

        [DllImport("LsApi.dll")]
        private static extern int LSConnect(IntPtr hwnd, int Hinst, short Peripheral, ref short hConnect);

        [DllImport("LsApi.dll")]
        private static extern int LSDisconnect(short hConnect, IntPtr hwnd);

        [DllImport("LsApi.dll")]
		private static extern int LSPeripheralStatus(short hConnect, IntPtr hwnd, ref byte SenseKey, ref byte SensorStatus);
		#endregion

		#region Scanning
        [DllImport("LsApi.dll")]
        private static extern int LSDocHandle(short hConnect, IntPtr hwnd, short Stamp, short Validate, short CodeLine, char Side, short ScanMode, short Feeder, short Sorter, short WaitTimeout, short Beep, ref int NrDoc, short Reserved1, int Reserved2);

        [DllImport("LsApi.dll")]
        private static extern int LSDocHandleAndGetData(short hConnect, IntPtr hWnd, short Stamp, short Validate, short CodeLine, short Feeder, short Sorter, short ScanMode, short ClearBlack, char Side, short ReadMode, short SaveImage, string DirectoryFile, string BaseFilename, int pos_x, int pos_y, int sizeW, int sizeH, short OcrImageSide, int Quality, short FileFormat, short WaitTimeout, short Beep, int SaveMode, int PageNumber, short Reserved1, short Reserved2, ref int NrDoc, string FilenameFront, string FilenameBack, string Reserved3, string Reserved4, string FrontImage, string BackImage, IntPtr Reserved5, IntPtr Reserved6, string CodelineSW, string CodelineHW, string BarCode, string CodelinesOptical, string Reserved7, string Reserved8);

        [DllImport("LsApi.dll")]
        private static extern int LSAutoDocHandle(short hConnect, IntPtr hWnd, short Stamp, short Validate, short CodeLine, short ScanMode, short Feeder, short Sorter, short NumDocument, short ClearBlack, char Side, short ReadMode, short SaveImage, string DirectoryFile, string BaseFilename, float pos_x, float pos_y, float sizeW, float sizeH, short OriginMeasureDoc, short OcrImageSide, short FileFormat, int Quality, int SaveMode, int PageNumber, short WaitTimeout, short Beep, ref IntPtr userFunct, short Reserved1, short Reserved2);
		#endregion

		#region Images
        [DllImport("LsApi.dll")]
        private static extern int LSReadImage(short hConnect, IntPtr hWnd, short ClearBlack, char Side, short ReadMode, uint NrDoc, ref IntPtr FrontImage, ref IntPtr BackImage, ref IntPtr Reserved1, ref IntPtr Reserved2);

        [DllImport("LsApi.dll")]
        private static extern int LSSaveDIB(IntPtr hWnd, IntPtr hImage, string filename);

        [DllImport("LsApi.dll")]
        private static extern int LSSaveTIFF(IntPtr hWnd, IntPtr hImage, string filename, int Type, int SaveMode, int PageNumber);

        [DllImport("LsApi.dll")]
        private static extern int LSSaveJPEG(IntPtr hWnd, IntPtr hImage, int quality, string filename);
		#endregion

		#region Codeline
        [DllImport("LsApi.dll")]
        private static extern int LSCodelineReadFromBitmap(IntPtr hWnd, IntPtr hImage, char[] CodelineType, short UnitMeasure, float x, float y, float sizeW, float sizeH, ref ReadOption Option, StringBuilder Codeline, ref int Length);

        [DllImport("LsApi.dll")]
        private static extern int LSReadBarcodeFromBitmap(IntPtr hWnd, IntPtr hImage, char BarcodeType, int x, int y, int sizeW, int sizeH, StringBuilder Codeline, ref int Length);
		#endregion

		#region Free
        [DllImport("LsApi.dll")]
        private static extern int LSFreeImage(IntPtr hWnd, ref IntPtr hImage);
		#endregion

        [DllImport("LsApi.dll")]
        internal static extern int LSIdentifyEx(short hConnect, int hWnd, byte[] pLsCfg, IntPtr VendorModel, IntPtr ProductVersion, IntPtr DecoderExpVersion, IntPtr InkJetVersion, IntPtr SorterVersion, IntPtr MotorVersion, IntPtr Reserved1, IntPtr PeripheralID, IntPtr Reserved2);

        [DllImport("LsApi.dll")]
        private static extern int LSUnitIdentify(short hConnect, IntPtr hWnd, byte[] pLsCfg, StringBuilder LsModel, StringBuilder Fw_Version, StringBuilder Fw_Date, StringBuilder PeripheralID, StringBuilder BoardVersion, StringBuilder DecoderExpVersion, StringBuilder InkJetVersion, StringBuilder FeederVersion, StringBuilder SorterVersion, StringBuilder MotorVersion, StringBuilder Reserved1, StringBuilder Reserved2);
        #endregion

        #region Secured calls for LS API

        public static bool IsInitialized
        {
            get { return LsAPIWarpper.initialized; }
        }

		/// <summary>
		/// The window handle is a fixed non-zero placeholder rather than a real form handle. The
		/// static flag is set here and cleared only by UnInitialize, so it is shared by all
		/// instances.
		/// </summary>
		public LsAPIWarpper()
		{
			this.frontImage = IntPtr.Zero;			
			this.handle = new IntPtr(-1000);
			LsAPIWarpper.initialized=true;
		}

        /// <summary>
        /// A connection handle of 0 is treated as not connected; it stays 0 until a connect call
        /// writes a value.
        /// </summary>
        public bool IsReaderConnected()
        {
            if (this.hConnect == 0)
                return false;
            else
                return true;
        }
		
		/// <summary>
		/// Uses the fixed network port 4000. An empty ip throws instead of returning a reply code;
		/// a null ip throws a NullReferenceException.
		/// </summary>
		public ReplyCode ConnectToReader(Peripheral peripheral, string ip)
		{
            ReplyCode ret = ReplyCode.LS_PERIPHERAL_NOT_FOUND;
            int port = 4000;

            if (ip.Length > 0)
            {
                char[] c = new char[15];
                // ToCharArray replaces the 15-element array; the native side reads a C string,
                // so the address is passed with its terminating zero.
                c = (ip + "\0").ToCharArray();
            
                // The native call writes the connection handle straight into the field through the
                // ref argument.
                ret = (ReplyCode)LSConnectWithIPAddress(this.handle, 0, (short)peripheral, c, (short)port, ref this.hConnect);              
            }
            else
                throw new Exception("no IP set!");

			return ret;
		}

        public ReplyCode ConnectToReader(Peripheral peripheral)
        {
            ReplyCode ret = ReplyCode.LS_PERIPHERAL_NOT_FOUND;

            ret = (ReplyCode)LSConnect(this.handle, 0, (short)peripheral, ref this.hConnect);

            return ret;
        }

        /// <summary>
        /// Frees a held front image after disconnecting so its handle is not leaked.
        /// </summary>
        public ReplyCode DisconnectFromReader()
		{
			ReplyCode ret = (ReplyCode)LSDisconnect(this.hConnect, this.handle);
			this.hConnect = 0;
			if(this.frontImage!=IntPtr.Zero)
				this.FreeImage();	
			return ret;
		}

        public ReplyCode GetPeripheralStatus(ref byte sensorStatus)
		{
			byte senseKey = 0;
			sensorStatus = 0;
			return (ReplyCode)LSPeripheralStatus(this.hConnect, this.handle,ref senseKey, ref sensorStatus);
		}

        /// <summary>
        /// Feeder 0 and a wait timeout of 71 are fixed; only the scan mode and sorter vary. Scans
        /// the front side only ('F').
        /// </summary>
        public ReplyCode DocHandle(ref int numberOfDoc, ScanMode scanMode, short sorter)
		{
			numberOfDoc = 0;
            return (ReplyCode)LSDocHandle(this.hConnect, this.handle, (short)Stamp.NO_STAMP, 0, 0, 'F', (short)scanMode, 0, sorter, (short)WaitTimeout.WAIT_NO, 0, ref numberOfDoc, 0, 0);
		}

        /// <summary>
        /// Identical to DocHandle except that the feeder argument is 1.
        /// </summary>
        public ReplyCode DocHandleSort(ref int numberOfDoc, ScanMode scanMode, short sorter)
		{
			numberOfDoc = 0;
            return (ReplyCode)LSDocHandle(this.hConnect, this.handle, (short)Stamp.NO_STAMP, 0, 0, 'F', (short)scanMode, 1, sorter, (short)WaitTimeout.WAIT_NO, 0, ref numberOfDoc, 0, 0);
		}	

		/// <summary>
		/// Document numbers below 1 are raised to 1 before the read.
		/// </summary>
		public ReplyCode ReadImage(int numberOfDoc)
		{
			IntPtr noImage=new IntPtr();

			if (numberOfDoc < 1) {
				numberOfDoc = 1;
			}
			
			// Only the front image is kept; the back and reserved outputs all write into one
			// throwaway local. The new image handle overwrites frontImage without freeing the
			// previous one.
			return (ReplyCode)LSReadImage(this.hConnect, this.handle, 1,'F', 0,(uint)numberOfDoc, ref this.frontImage, ref noImage, ref noImage, ref noImage);
		}

        /// <summary>
        /// Picks one of three read windows: the fixed cheque window, a city coupon window taken
        /// from ReaderContext, or the fixed default window. The cheque geometry wins when both
        /// flags are set.
        /// </summary>
        public ReplyCode CodelineReadFromBitmap(ref string readCodeLine, bool useCheckGeometry, bool useCityCouponGeometry)
		{       
			char[] codelineType = "B\0".ToCharArray();
			ReadOption option = new ReadOption();
			option.PutBlanks = 0;
			option.TypeRead = (byte)'N'; // only normal codeline
			// The 256-character buffer caps the code line the native call can return.
			StringBuilder codeLine = new StringBuilder(256);
			int length = 0;
			readCodeLine = string.Empty;

            ReplyCode ret;

			if (useCheckGeometry)
			{
				ret = (ReplyCode) LSCodelineReadFromBitmap(this.handle, this.frontImage,codelineType, (short)Unit.UNIT_MM, 8f, 4f, 140f, 10.5f, ref option, codeLine, ref length);
			}
            else if (useCityCouponGeometry)
            {
                ret = (ReplyCode)LSCodelineReadFromBitmap(this.handle, this.frontImage, codelineType, (short)Unit.UNIT_MM, ReaderContext.Instance.Pos_X_CityVereinigung, ReaderContext.Instance.Pos_Y_CityVereinigung, ReaderContext.Instance.Weite_CityVereinigung, 10.5f, ref option, codeLine, ref length);
            }
			else
			{
				ret = (ReplyCode) LSCodelineReadFromBitmap(this.handle, this.frontImage,codelineType, (short)Unit.UNIT_MM, 3f, 14f, 145f, 10.5f, ref option, codeLine, ref length);
			}
			
			// The first character returned is dropped, so a result of length 1 or less leaves
			// readCodeLine empty even when ret is LS_OK.
			if (ret == ReplyCode.LS_OK && codeLine.Length > 1)
			{
				codeLine = codeLine.Remove(0, 1);
				readCodeLine = codeLine.ToString();
			}
			return ret;
		}      
		
		public ReplyCode FreeImage()
		{
			// Passed by ref so the native call can update the stored handle.
			return (ReplyCode)LSFreeImage(this.handle, ref this.frontImage);
		}

		public ReplyCode SaveImageAsJPEG(string imagePath)
		{
			// Always saves the current front image with a JPEG quality value of 127.
			return (ReplyCode)LSSaveJPEG(this.handle, this.frontImage, 127, imagePath);
		}

		public ReplyCode SaveImageAsBMP(string imagePath)
		{
			return (ReplyCode)LSSaveDIB(this.handle, this.frontImage, imagePath);
		}

		public ReplyCode SaveImageAsTIF(string imagePath)
		{
			return (ReplyCode)LSSaveTIFF(this.handle, this.frontImage, imagePath, 3, 0, 1);
		}

        /// <summary>
        /// Only the firmware version is returned; the other identification buffers are filled and
        /// discarded. The StringBuilders use the default capacity, which bounds what the library
        /// can write into them.
        /// </summary>
        public ReplyCode IdentifyReader(ref string firmwareVersion)
		{
			byte[] lsCfg = new byte[5];
			StringBuilder LSModel = new StringBuilder();
			StringBuilder Fw_Version = new StringBuilder();
			StringBuilder Fw_Date = new StringBuilder();
			StringBuilder PeripheralID = new StringBuilder();
			StringBuilder BoardVersion = new StringBuilder();
			StringBuilder DecoderExpVersion = new StringBuilder();
			StringBuilder InkJetVersion = new StringBuilder();
			StringBuilder FeederVersion = new StringBuilder();
			StringBuilder SorterVersion = new StringBuilder();
			StringBuilder MotorVersion = new StringBuilder();
			StringBuilder Reserved1 = new StringBuilder(0);
			StringBuilder Reserved2 = new StringBuilder(0);

            ReplyCode ret = (ReplyCode)LSUnitIdentify(this.hConnect, this.handle, lsCfg, LSModel, Fw_Version, Fw_Date,
											  PeripheralID, BoardVersion, DecoderExpVersion, InkJetVersion,
											  FeederVersion, SorterVersion, MotorVersion, Reserved1, Reserved2);
			firmwareVersion = Fw_Version.ToString();

			return ret;
		}

		/// <summary>
		/// Disconnect frees the image as well, so the check here only matters if frontImage is
		/// non-zero before disconnecting.
		/// </summary>
		public void UnInitialize()
		{
			if(this.frontImage!=IntPtr.Zero)
				this.FreeImage();			
			this.DisconnectFromReader();	    
			LsAPIWarpper.initialized = false;
		}

		#endregion

		#region private properties

        private short hConnect = 0;
        private IntPtr frontImage;
		private IntPtr handle;

		#endregion

		#region some structs

		/// <summary>
		/// Marshalled by ref to the code line read, so the field order and types must match the
		/// native struct layout.
		/// </summary>
		public struct ReadOption
		{
			public int PutBlanks;
			public byte TypeRead;
		}

		#endregion
	}
}
