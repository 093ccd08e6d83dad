/*
 * Drives a document reader through LsAPIWarpper: the constructor connects with up to three
 * attempts, then a BackgroundWorker polls the peripheral status every 200 ms for the life of the
 * object. When the operating mode and the shared KeyWasPressed flag allow a batch and bit 0 of the
 * sensor status shows a document, ReadFromTray feeds it and ProcessCodeline reads its image and
 * codeline. ProcessCodeline parses the codeline into an ESR_Beleg, Check_Beleg or CheckCityCoupon
 * and hands it to OutputManager, offering a correction dialog when an ESR codeline fails. Changes
 * in connection state reach the UI thread through ReportProgress, and SetReaderUILanguage or
 * Unload cancel the worker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using WelleTro.ZaldaNix.CPenSDK;
using WelleTro.ZaldaNix.Icons;
using WelleTro.ZaldaNix.Properties;
using System.ComponentModel;
using System.Threading;

namespace WelleTro.ZaldaNix.FENDATOR
{
    public class GiromatHost : ICCReader
    {
        /// <summary>
        /// Serves only as the lock object for KeyWasPressed.
        /// </summary>
        public const string KEYPRESSED = "DELE";

        private LsAPIWarpper lsAPIWrapper;
        private OutputManager outputManager;

        /// <summary>
        /// Public fields, also assignable through the write-only properties further down.
        /// showMessageBoxDelegate is called with no null check from the worker and its error paths,
        /// so it must be assigned before polling hits an error.
        /// </summary>
        public PenConnectDelegate penConnectDelegate;
        public ShowMessageBoxDelegate showMessageBoxDelegate;
        public ShowImageDelegate showImageDelegate;
        public ScanStartDelegate scanStartDelegate;
        public ScanStopDelegate scanStopDelegate;
        public ScanFailedDelegate scanFailedDelegate;
        public TextScannedDelegate textScannedDelegate;
        public TextMobileScannedDelegate textMobileScannedDelegate;
        public PenButtonClickedDelegate penButtonClickedDelegate;
        public OcrBTextScannedDelegate ocrBTextScannedDelegate;
        public PenBatteryStatusDelegate penBatteryStatusDelegate;
        public FirstConnectDelegate firstConnectDelegate;
        public CodelineReadInTextModeDelegate codelineReadInTextModeDelegate;

        bool _keyPress;
        /// <summary>
        /// Marks a running batch: DoWork only feeds documents in AUTO mode, or in AUTO_KEY and
        /// SINGLE_KEY while this is true. The worker thread and the public setter both write it, so
        /// every access goes through the lock.
        /// </summary>
        public bool KeyWasPressed
        {
            get
            {
                lock (KEYPRESSED)
                {
                    return _keyPress;
                }
            }
            set
            {
                lock (KEYPRESSED)
                {
                    _keyPress = value;
                }
            }
        }

        /// <summary>
        /// Written by Reconnect, the constructor and Unload. DoWork compares it before and after a
        /// reconnect to report only changes.
        /// </summary>
        bool connected;
        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }
        /// <summary>
        /// Kept between documents and replaced only when it is null or
        /// ReaderContext.DisplayImageActivated is false. OnProgressChanged shows this field, not
        /// the object passed in the progress report.
        /// </summary>
        private DisplayImage displayImage;
        /// <summary>
        /// Set through the Kreditor property. ProcessCodeline reads its Name without a null check,
        /// so it must be assigned before the first document is read.
        /// </summary>
        private Kreditor kreditor;

        /// <summary>
        /// Runs OnDoWork. Both CancelAsync callers rely on its cancellation support, and the
        /// connection handler relies on its progress reports.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();

        public GiromatHost()
        {
            lsAPIWrapper = new LsAPIWarpper();

            ReplyCode replyCode = ReplyCode.LS_PERIPHERAL_NOT_FOUND;
            // The splash is only shown outside the first-start state, but SetStatus and CloseForm
            // below are called either way.
            if (ReaderContext.Instance.FirstStart != FirstStartState.Active)
            {
                SplashScreen.ShowSplashScreen();
            }
            Thread.Sleep(1500);
            string status = String.Empty;

            // The body runs before each Reconnect call, so the status shows the attempt number
            // first. Trace on failure: i=0 shows attempt 1, then Reconnect. i=1 shows attempt 2,
            // disconnects, then Reconnect. i=2 does the same for attempt 3, and i=3 ends the loop.
            // That makes at most three connects, and the loop stops at the first LS_ARICH.
            for (int i = 0; ((i < 3) && (replyCode != ReplyCode.LS_ARICH)); replyCode = Reconnect(), i++)
            {
                status = String.Format(Resources.G130IPInitialisation, (i + 1).ToString());
                SplashScreen.SetStatus(status);
                if (i >= 1)
                {
                    lsAPIWrapper.DisconnectFromReader();
                }
             }

            if (replyCode == ReplyCode.LS_ARICH)
            {
                String firmwareVersion = String.Empty;
                // Only a connected reader is asked for its firmware. Otherwise ReaderContext keeps
                // its previous FirmwareVersion.
                lsAPIWrapper.IdentifyReader(ref firmwareVersion);
                ReaderContext.Instance.FirmwareVersion = firmwareVersion;
                this.Connected = true;
            }

            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            bw.DoWork += new DoWorkEventHandler(OnDoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnRunWorkCompleted);
            // Polling starts even if every attempt failed; DoWork's reconnect branch then keeps
            // retrying. The caller's UI culture is passed so DoWork can apply it to the worker
            // thread for resource strings.
            bw.RunWorkerAsync(Thread.CurrentThread.CurrentUICulture);  //thread that call bw method

            SplashScreen.CloseForm();
        }

        private void OnRunWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            // An error in the polling loop is shown, and polling goes on until cancelled or the
            // program ends.
            while (!bw.CancellationPending)
            {
                try
                {
                    // DoWork loops until cancellation itself, so this outer loop only re-enters it
                    // after an exception has been shown.
                    DoWork(bw, e);
                }
                catch (Exception ex) when (!(ex is ThreadAbortException))
                {
                    showMessageBoxDelegate(ex.ToString(), MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Raised through the context captured by RunWorkerAsync. A DisplayImage state makes the
        /// stored dialog visible, and a bool state reports the new connection state. Any exception,
        /// including a null penConnectDelegate, is swallowed.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
				if (e.UserState is DisplayImage)
				{
					displayImage.Visible = true;
				}
				else if (e.UserState is bool)
				{
					penConnectDelegate((bool)e.UserState);
				}
			}
			catch
			{
			}
        }

        /// <summary>
        /// Maps the configured reader type to an LS peripheral. G130IP connects over Ethernet to
        /// the configured IP. G515 and G515CheckCity share LS_515_USB, and unlisted types fall back
        /// to LS_100_USB like G130. Connected is set to match the result.
        /// </summary>
        private ReplyCode Reconnect()
        {
            ReplyCode replyCode;

            switch (ReaderContext.Instance.ReaderType)
            {
                case ReaderType.G130IP:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_100_ETH_SP, ReaderContext.Instance.GiromatIP);
                    break;
                case ReaderType.G130:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_100_USB);
                    break;
                case ReaderType.G515:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_515_USB);
                    break;
                case ReaderType.G150Check:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_150_USB);
                    break;
                case ReaderType.G515CheckCity:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_515_USB);
                    break;
                case ReaderType.G40:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_40_USB);
                    break;
                default:
                    replyCode = lsAPIWrapper.ConnectToReader(Peripheral.LS_100_USB);
                    break;
            }

            if (replyCode == ReplyCode.LS_ARICH)
            {
                this.Connected = true;
            }
            else
            {
                this.Connected = false;
            }

            return replyCode;
        }

        public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // The argument is the CultureInfo passed to RunWorkerAsync.
            Thread.CurrentThread.CurrentUICulture = e.Argument as CultureInfo;
            

            while (!worker.CancellationPending)
            {
                Thread.Sleep(200);

                byte sensorStatus = 0;
                // Bit 0 of sensorStatus (value 1) is read throughout as "a document is in the
                // tray".
                ReplyCode replyCode = lsAPIWrapper.GetPeripheralStatus(ref sensorStatus);
                if (replyCode == ReplyCode.LS_ARICH)
                {
                    // Trace of the condition: AUTO never takes this idle branch. AUTO_KEY and
                    // SINGLE_KEY take it only while KeyWasPressed is false. Any other mode always
                    // takes it. The idle branch clears the flag and closes both export files on
                    // every 200 ms poll.
                    if ((ReaderContext.Instance.OperatingMode != OperatingMode.AUTO_KEY || !KeyWasPressed) &&
                        (ReaderContext.Instance.OperatingMode != OperatingMode.SINGLE_KEY || !KeyWasPressed) &&
                        (ReaderContext.Instance.OperatingMode != OperatingMode.AUTO))
                    {
                        KeyWasPressed = false;

                        if (outputManager != null)
                        {
                            outputManager.CloseFile();
                            outputManager.CloseCityCouponFile();
                        }
                    }
                    else
                    {
						// In AUTO mode a document in the tray starts a batch, as the key does in
						// the key modes.
						if (ReaderContext.Instance.OperatingMode == OperatingMode.AUTO && (sensorStatus & 1) == 1)
						{
							KeyWasPressed = true;
						}
						// The flag is remembered before the pass, so the code can tell that this
						// pass ended the batch. ReadFromTray clears the flag when the tray is
						// empty.
						bool batchRunning = KeyWasPressed;
						replyCode = ReadFromTray(worker, sensorStatus, replyCode);

						// After a tray pass that cleared the key flag of a running batch, cheque
						// and city-coupon readers ask whether to continue the batch. Yes keeps the
						// flag set for the next pass; No closes the matching export file.
						if (batchRunning && !KeyWasPressed && ReaderContext.Instance.ReaderType == ReaderType.G150Check)
						{
							DialogResult dr = MessageBox.Show(Resources.ProcessCheckScanInfoDlgText,
																Resources.ProcessCheckScanInfoDlgTitle,
																MessageBoxButtons.YesNo,
																MessageBoxIcon.Question);
							if (dr == DialogResult.Yes)
							{
								KeyWasPressed = true;
							}
							else
							{
								if (outputManager != null)
								{
									outputManager.CloseFile();
								}
								KeyWasPressed = false;
							}
						}
						else if (batchRunning && !KeyWasPressed && ReaderContext.Instance.ReaderType == ReaderType.G515CheckCity)
						{
							// Same continue question as above for the G515CheckCity reader, but No
							// closes the city-coupon file instead.
							DialogResult dr = MessageBox.Show(Resources.ProcessCheckCityScanInfoDlgText,
																Resources.ProcessCheckCityScanInfoDlgTitle,
																MessageBoxButtons.YesNo,
																MessageBoxIcon.Question);
							if (dr == DialogResult.Yes)
							{
								KeyWasPressed = true;
							}
							else
							{
								if (outputManager != null)
								{
									outputManager.CloseCityCouponFile();
								}
								KeyWasPressed = false;
							}
						}

					}
                }
                else
                {
                    // Giromat disconnect (USB cable was disconnected)
                    lsAPIWrapper.DisconnectFromReader();
                    // A failed status call is handled as a lost reader: disconnect, then try once
                    // per poll to reconnect. For example, a pulled cable moves Connected from true
                    // to false and reports false once. Later failed polls go from false to false
                    // and report nothing until a reconnect succeeds.
                    bool currentConnected = Connected;
                    replyCode = Reconnect();

                    // Giromat connect (either on initial plug or new connect)
                    if (Connected != currentConnected)
                    {
                        if (replyCode == ReplyCode.LS_ARICH)
                        {
                            // OnProgressChanged passes this bool to penConnectDelegate on the UI
                            // thread.
                            worker.ReportProgress(0, true);
                        }
                        else
                        {
                            worker.ReportProgress(0, false);
                        }
                    }
                }

                if (worker.CancellationPending)
                {
                    // Marks the worker result as cancelled when the loop ends because of
                    // CancelAsync.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Feeds one document only when the status call succeeded and bit 0 shows a document. In
        /// both other cases it clears KeyWasPressed, so an empty tray ends the batch, and DoWork
        /// then asks whether to continue.
        /// </summary>
        private ReplyCode ReadFromTray(BackgroundWorker worker, byte sensorStatus, ReplyCode replyCode)
        {
            if ((sensorStatus & 1) == 1 && replyCode == ReplyCode.LS_ARICH)
            {
                int documentNr = 0;
                string codeLine = String.Empty;

                // By default the document goes straight to bay 1.
                short DocHandleMode = (short)Sorter.SORTER_BAY1;

                if (ReaderContext.Instance.ReaderType == ReaderType.G515CheckCity ||
                    (ReaderContext.Instance.ReaderType == ReaderType.G515 &&
                    ReaderContext.Instance.SortDocument == true))
                {
                    // Holding the document lets ProcessCodeline choose bay 1 or 2 with
                    // DocHandleSort once it knows whether the codeline is valid.
                    DocHandleMode = (short)Sorter.HOLD_DOCUMENT;
                }

                // On success documentNr identifies the fed document for the image and codeline
                // calls in ProcessCodeline.
                replyCode = lsAPIWrapper.DocHandle(ref documentNr, ReaderContext.Instance.Resolution, DocHandleMode);
                if (replyCode == ReplyCode.LS_ARICH)
                {
                    ProcessCodeline(worker, ref replyCode, documentNr, ref codeLine);
                }
                else
                {
                    showMessageBoxDelegate("Error Document Handle: " + replyCode.ToString(), MessageBoxIcon.Error);
                }

                // On the LS_BOURRAGE reply the connection is dropped and re-opened. The returned
                // code then reflects the reconnect.
                if (replyCode == ReplyCode.LS_BOURRAGE)
                {
                    lsAPIWrapper.DisconnectFromReader();
                    replyCode = Reconnect();
                }

                // SINGLE_KEY handles one document per key press.
                if (ReaderContext.Instance.OperatingMode == OperatingMode.SINGLE_KEY && KeyWasPressed)
                {
                    KeyWasPressed = false;
                }
            }
            else if (replyCode != ReplyCode.LS_ARICH)
            {
                KeyWasPressed = false;
            }
            else if ((sensorStatus & 1) != 1)
            {
                KeyWasPressed = false;
            }

            return replyCode;
        }

        /// <summary>
        /// Creates the OutputManager on first use. DoWork null-checks it because no export file
        /// exists before the first document. The image buffer is freed at the end whatever
        /// happened.
        /// </summary>
        private void ProcessCodeline(BackgroundWorker worker, ref ReplyCode replyCode, int documentNr, ref string codeLine)
        {
            if (outputManager == null)
            {
                outputManager = new OutputManager();
            }

            replyCode = lsAPIWrapper.ReadImage(documentNr);
            if (replyCode == ReplyCode.LS_ARICH)
            {
				bool accepted = false;

				bool processCheck = ReaderContext.Instance.ReaderType == ReaderType.G150Check;
				bool processCityCoupons = ReaderContext.Instance.ReaderType == ReaderType.G515CheckCity;

				ESR_Beleg esrBeleg = null;
                Check_Beleg checkBeleg = null;
                CheckCityCoupon cityCoupon = null;

				if (processCheck)
				{
					checkBeleg = new Check_Beleg();
				}
				else if (processCityCoupons)
				{
					cityCoupon = new CheckCityCoupon();
				}
				else
				{
					esrBeleg = new ESR_Beleg();
				}

				// Both flags select the codeline format the API reads for cheques or city coupons.
				// ESR slips use neither.
				replyCode = lsAPIWrapper.CodelineReadFromBitmap(ref codeLine, processCheck, processCityCoupons);

				// For this creditor every '!' becomes '_', e.g. "12!34" is parsed as "12_34".
				if (kreditor.Name == "ZURICH Versicherungs-Belege")
				{
					codeLine = codeLine.Replace('!', '_');
				}

                // Up to four passes (count 0 to 3). Each pass after the first reparses the
                // codeline as edited in the correction dialog.
                for (int count = 0; count <= 3 && !accepted; ++count)
                {
					if (processCheck)
					{
						checkBeleg.LoadCheck(codeLine);
					}
					else if (processCityCoupons)
					{
						cityCoupon.LoadCheck(codeLine);
						
						if (ReaderContext.Instance.SortDocument && cityCoupon.IsCodelineOk == false)
						{
							replyCode = lsAPIWrapper.DocHandleSort(ref documentNr, ReaderContext.Instance.Resolution, (short)Sorter.SORTER_BAY2);
						}
						else
						{
							replyCode = lsAPIWrapper.DocHandleSort(ref documentNr, ReaderContext.Instance.Resolution, (short)Sorter.SORTER_BAY1);
						}
					}
					else
					{
						esrBeleg.LoadESR(codeLine);
						if (ReaderContext.Instance.ReaderType == ReaderType.G515 && ReaderContext.Instance.SortDocument == true)
						{
							if (!esrBeleg.IsESR_OK())
							{
								replyCode = lsAPIWrapper.DocHandleSort(ref documentNr, ReaderContext.Instance.Resolution, (short)Sorter.SORTER_BAY2);
							}
							else
							{
								replyCode = lsAPIWrapper.DocHandleSort(ref documentNr, ReaderContext.Instance.Resolution, (short)Sorter.SORTER_BAY1);
							}
						}
					}

					// Cheques and city coupons are accepted on the first pass whatever their
					// content, because their objects are always non-null. ESR slips need IsESR_OK
					// or IsZURICH_Beleg_OK.
					if (checkBeleg != null || cityCoupon != null || (esrBeleg != null && esrBeleg.IsESR_OK()) || (esrBeleg != null && esrBeleg.IsZURICH_Beleg_OK()))
					{
						// All three are assigned, two of them null, so the OutputManager only sees
						// the current document kind.
						outputManager.ESRBeleg = esrBeleg;
						outputManager.CheckBeleg = checkBeleg;
						outputManager.CheckCityBeleg = cityCoupon;
						if (processCheck)
						{
							outputManager.WriteToFile();
						}
						else if (processCityCoupons)
						{
							outputManager.WriteToCityCouponFile();
						}
						else
						{
							outputManager.Kreditor = kreditor;
							outputManager.SendStrToWindow();
						}
						accepted = true;
						if (ReaderContext.Instance.CodelineBeepOnOK)
						{
							new System.Media.SoundPlayer(ResourceImageAudio.ocr_read).Play();
						}
						// On success the image is only shown for a codeline read right away (count
						// 0), not for one accepted after editing.
						if (ReaderContext.Instance.CodelineShowOnOK && count < 1)
						{
							lsAPIWrapper.SaveImageAsJPEG(ReaderSettings.GetSettingsPath("SELLAZACodelineError.jpg"));

							if (displayImage == null)
							{
                                displayImage = new DisplayImage();
							}
							else if (!ReaderContext.Instance.DisplayImageActivated)
							{
                                displayImage = new DisplayImage();
							}

							if (displayImage.DisplayImageDialog(ReaderSettings.GetSettingsPath("SELLAZACodelineError.jpg")))
							{
								worker.ReportProgress(0, displayImage);
							}
							else
							{
								showMessageBoxDelegate("Failed to initialize the DisplayImageDialog! " + displayImage.Name, MessageBoxIcon.Error);
							}
						}
					}
					else if (count < 3)
					{
						lsAPIWrapper.SaveImageAsJPEG(ReaderSettings.GetSettingsPath("SELLAZACodelineError.jpg"));
						if (ReaderContext.Instance.CodelineBeepOnError)
						{
							new System.Media.SoundPlayer(ResourceImageAudio.ocr_error).Play();
						}
						//Zeigt das Bild auf den ersten Versuch an
						if (ReaderContext.Instance.CodelineShowOnOK && count < 1)
						{
							if (displayImage == null)
							{
                                displayImage = new DisplayImage();
							}
							else if (!ReaderContext.Instance.DisplayImageActivated)
							{
                                displayImage = new DisplayImage();
							}

							if (displayImage.DisplayImageDialog(ReaderSettings.GetSettingsPath("SELLAZACodelineError.jpg")))
							{
								worker.ReportProgress(0, displayImage);
							}
							else
							{
								showMessageBoxDelegate("Failed to initialize the DisplayImageDialog!", MessageBoxIcon.Error);
							}
						}
						// For some creditor names a function key is sent to the focused window
						// before TextOnError is typed at the cursor.
						if (ReaderContext.Instance.CodelineTextOnError)
						{
							if (kreditor.Name == "SELLAZA.PayMaker" || kreditor.Name == "PayMaker")
							{
								OutputToCursor.SendKey(OutputToCursor.VK.VK_F8);
							}
							if (kreditor.Name == "ABACUS")
							{
								OutputToCursor.SendKey(OutputToCursor.VK.VK_F6);
							}
                            CDirectWrapper.SendTextToCursor(ReaderContext.Instance.TextOnError);
						}
						// The edited codeline feeds the next pass. Cancel in the before-typing
						// dialog ends the loop with nothing sent. Without this dialog there is no
						// retry, so the document is dropped after one failure.
						if (ReaderContext.Instance.CodelineShowOnError)
						{
							ShowCodline showCodline = new ShowCodline();
							showCodline.CodelineToEdit = codeLine;
							showCodline.ImageDir = ReaderSettings.GetSettingsPath("SELLAZACodelineError.jpg");

							if (showCodline.ShowCodlineDialog(count + 1))
							{
								if (showCodline.ShowDialogBeforeTyping() == DialogResult.Cancel)
								{
									accepted = true;
								}
								codeLine = showCodline.CodelineToEdit;
							}
							else
							{
								showMessageBoxDelegate("Failed to initialize the ShowCodelineDialog!", MessageBoxIcon.Error);
							}
						}
						else
						{
							accepted = true;
						}
					}
					else
					{
						accepted = true;
					}
				}

				// An optional archive copy is written for every image read, accepted or not. Its
				// result becomes the reply code.
				if (ReaderContext.Instance.ImageSave && !ReaderContext.Instance.ImageDir.Equals(String.Empty))
				{
					replyCode = SafeImageToFolder(replyCode);
				}
			}
            else
            {
                showMessageBoxDelegate("Error Read Image: " + replyCode.ToString(), MessageBoxIcon.Error);
            }

            // Runs after both success and a failed ReadImage.
            lsAPIWrapper.FreeImage();
        }

        /// <summary>
        /// ImageDir holds a full file path. If it exists, a counter goes before the extension: with
        /// scan.jpg taken it tries scan1.jpg, then scan2.jpg, and so on. The extension comes from
        /// that path, not from ImageType. An ImageType outside the switch writes nothing and
        /// returns the code passed in.
        /// </summary>
        private ReplyCode SafeImageToFolder(ReplyCode replyCode)
        {
            String imageName = ReaderContext.Instance.ImageDir;

            int count = 1;
            while (File.Exists(imageName))
            {
                String ImagePath = Path.GetDirectoryName(ReaderContext.Instance.ImageDir);
                String fileName = Path.GetFileNameWithoutExtension(ReaderContext.Instance.ImageDir);
                String extension = Path.GetExtension(ReaderContext.Instance.ImageDir);

                imageName = Path.Combine(ImagePath, fileName + count.ToString() + extension);
                count++;
            }

            switch (ReaderContext.Instance.ImageType)
            {
                case ImageType.JPG:
                    replyCode = lsAPIWrapper.SaveImageAsJPEG(imageName);
                    break;
                case ImageType.BMP:
                    replyCode = lsAPIWrapper.SaveImageAsBMP(imageName);
                    break;
                case ImageType.TIF:
                    replyCode = lsAPIWrapper.SaveImageAsTIF(imageName);
                    break;
                default:
                    break;
            }
            if (replyCode != ReplyCode.LS_ARICH)
            {
                showMessageBoxDelegate("Error Save Image: " + replyCode.ToString(), MessageBoxIcon.Error);
            }
            return replyCode;
        }
        /// <summary>
        /// Write-only setters for the public delegate fields above.
        /// </summary>
        public PenConnectDelegate PenConnectDelegate
        {
            set { penConnectDelegate = value; }
        }
        public ShowMessageBoxDelegate ShowMessageBoxDelegate
        {
            set { showMessageBoxDelegate = value; }
        }
        public ShowImageDelegate ShowImageDelegate
        {
            set { showImageDelegate = value; }
        }
        public ScanStartDelegate ScanStartDelegate
        {
            set { scanStartDelegate = value; }
        }

        public ScanStopDelegate ScanStopDelegate
        {
            set { scanStopDelegate = value; }
        }
        public ScanFailedDelegate ScanFailedDelegate
        {
            set { scanFailedDelegate = value; }
        }
        public TextScannedDelegate TextScannedDelegate
        {
            set { textScannedDelegate = value; }
        }
        public TextMobileScannedDelegate TextMobileScannedDelegate
        {
            set { textMobileScannedDelegate = value; }
        }
        public PenButtonClickedDelegate PenButtonClickedDelegate
        {
            set { penButtonClickedDelegate = value; }
        }
        public OcrBTextScannedDelegate OcrBTextScannedDelegate
        {
            set { ocrBTextScannedDelegate = value; }
        }
        public PenBatteryStatusDelegate PenBatteryStatusDelegate
        {
            set { penBatteryStatusDelegate = value; }
        }
        public FirstConnectDelegate FirstConnectDelegate
        {
            set { firstConnectDelegate = value; }
        }
        public CodelineReadInTextModeDelegate CodelineReadInTextModeDelegate
        {
            set { codelineReadInTextModeDelegate = value; }
        }

        /// <summary>
        /// Reads the static state of LsAPIWarpper, not of this instance.
        /// </summary>
        public bool Initialized
        {
            get { return LsAPIWarpper.IsInitialized; }
        }
        /// <summary>
        /// This reader never reads text.
        /// </summary>
        public bool CanReadText
        {
            get { return false; }
        }
        public Kreditor Kreditor
        {
            set { this.kreditor = value; }
        }
        /// <summary>
        /// Returns the field last written by Reconnect, the constructor or Unload.
        /// </summary>
        public bool IsReaderConnected()
        {
            return this.connected;
        }

        /// <summary>
        /// Returns a single "Banking" entry whose icons and not-connected message depend on the
        /// reader type. Unlisted types get the G130 set.
        /// </summary>
        public DisplayItem[] GetReaderTechLanguages()
        {
            List<DisplayItem> techLanguages = new List<DisplayItem>();

            switch (ReaderContext.Instance.ReaderType)
            {
                case ReaderType.G130:
                case ReaderType.G150Check:
                    techLanguages.Add(new DisplayItem("Banking", Resources.DisplayReadingModeBanking, Icons.Icons.GIROMAT130, Icons.Icons.GIROMAT130Disconnected, Resources.GiromatNotConnected));
                    break;
                case ReaderType.G130IP:
                    techLanguages.Add(new DisplayItem("Banking", Resources.DisplayReadingModeBanking, Icons.Icons.GIROMAT130IP, Icons.Icons.GIROMAT130Disconnected, Resources.GiromatIPNotConnected));
                    break;
                case ReaderType.G515:
                case ReaderType.G515CheckCity:
                    techLanguages.Add(new DisplayItem("Banking", Resources.DisplayReadingModeBanking, Icons.Icons.GIROMAT515, Icons.Icons.GIROMAT515Disconnected, Resources.GiromatNotConnected));
                    break;
                default:
                    techLanguages.Add(new DisplayItem("Banking", Resources.DisplayReadingModeBanking, Icons.Icons.GIROMAT130, Icons.Icons.GIROMAT130Disconnected, Resources.GiromatNotConnected));
                    break;
            }
            return techLanguages.ToArray();
        }

        public void SetReaderLanguage(Boolean barcode, String language)
        {
        }

        /// <summary>
        /// Restarts polling under the caller's current UI culture. DoEvents keeps the UI thread
        /// pumping while it waits: the worker's completion is posted back to that thread, and
        /// IsBusy stays true until it runs. The worker only notices cancellation between polls or
        /// after a dialog it is showing.
        /// </summary>
        public void SetReaderUILanguage()
        {
            bw.CancelAsync();
            try
            {
                while (bw.IsBusy)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
            catch
            {
            }

            bw.RunWorkerAsync(Thread.CurrentThread.CurrentUICulture);  //thread that call bw method
        }

        /// <summary>
        /// CancelAsync does not wait here, so the worker may run one more poll after the API is
        /// uninitialized.
        /// </summary>
        public void Unload()
        {
            bw.CancelAsync();

            ReaderContext.Instance.FirmwareVersion = String.Empty;
            lsAPIWrapper.UnInitialize();
            Connected = false;
        }
    }
}
