/*
 * Runs a per-creditor script of text commands that types data from a scanned payment slip into
 * whichever window holds the cursor, and writes scanned check and city-coupon code lines to
 * timestamped output files. SendStrToWindow walks the script lines from Kreditor, keeps
 * WENN_/SONST/BEDINGUNG_AUFHEBEN state in two boolean fields, and passes each line it allows to
 * ExecuteCommand. ExecuteCommand maps a command either to fields of ESRBeleg typed through
 * SendTextToCursor or to single keys sent through OutputToCursor. WriteToFile and
 * WriteToCityCouponFile share one current file name and "open" flag, so CloseFile or
 * CloseCityCouponFile must be called to start a new file. The city-coupon path also keeps good,
 * failed and total counters for the log file.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO; 

namespace WelleTro.ZaldaNix
{
	internal class OutputManager
	{
		// the filename for the log file
		private const string LOG_FILE_NAME = "ZaldaNix.log";

		/// <summary>
		/// Supplies the script lines that SendStrToWindow executes in order.
		/// </summary>
		private Kreditor kreditor;

		/// <summary>
		/// Source of every value ExecuteCommand types; while it is null, SendStrToWindow returns at
		/// once.
		/// </summary>
		private ESR_Beleg esrBeleg;
		/// <summary>
		/// Its code line is what WriteToFile appends; while it is null, WriteToFile does nothing.
		/// </summary>
		private Check_Beleg checkBeleg ;
		/// <summary>
		/// Read by WriteToCityCouponFile; while it is null, that method returns without touching
		/// files or counters.
		/// </summary>
		private CheckCityCoupon checkCityCoupon;

		/// <summary>
		/// True once a WENN_ line in the current block has matched, which stops later WENN_ lines
		/// from being tested until SONST or BEDINGUNG_AUFHEBEN clears it. Neither this nor
		/// executeOk is reset when SendStrToWindow starts, so their state carries over from the
		/// previous call.
		/// </summary>
		private bool conditionOk;
		/// <summary>
		/// Per-character pacing for SendTextToCursor; SendStrToWindow resets both to full speed,
		/// and the AUSGABE...ZEICHENPROSEC commands set them.
		/// </summary>
		private bool notMaxSpeed;
		private int mDelayTime;
		/// <summary>
		/// Counts city coupons since the last CloseCityCouponFile; a total of 0 marks the first
		/// coupon, which writes the "Start" log line.
		/// </summary>
		private int mTotalCounter;
		private int mGoodCounter;
		private int mFailedCounter;

		/// <summary>
		/// Shared by both write methods; it only means later writes append to currentFileName,
		/// because each write opens and closes its own StreamWriter.
		/// </summary>
		private bool currentFileIsOpen;
		private string currentFileName;

		/// <summary>
		/// Read once here, so later changes to the configured path do not reach an existing
		/// instance. File names are appended with no separator, so the path must end with one for
		/// files to land inside the directory.
		/// </summary>
		private string pathToOutputFiles;

		private bool executeOk = true ;

		public OutputManager()
		{
			pathToOutputFiles = ReaderContext.Instance.CheckScanOutputPath; 
		}

		/// <summary>
		/// Must be set before SendStrToWindow runs with ESRBeleg set outside test-center mode,
		/// because the script loop reads Lines without a null check.
		/// </summary>
		public Kreditor Kreditor
		{
			set
			{
				kreditor = value;
			}
			get
			{
				return kreditor;
			}
		}

		public ESR_Beleg ESRBeleg
		{
			set
			{
				esrBeleg = value;
			}
			get
			{
				return esrBeleg;
			}
		}

		public Check_Beleg CheckBeleg
		{
			set
			{
				checkBeleg = value;
			}
			get
			{
				return checkBeleg;
			}
		}

		public CheckCityCoupon CheckCityBeleg
		{
			set
			{
				checkCityCoupon = value;
			}
			get
			{
				return checkCityCoupon;
			}
		}

		/// <summary>
		/// Sends the text one character at a time. With pacing on, it sleeps mDelayTime ms after
		/// each character, so 10 characters at 25 ms take at least 250 ms.
		/// </summary>
		private void SendTextToCursor(string textToSend)
		{
			int i;
			for (i = 0; i < textToSend.Length; i++)
			{
				OutputToCursor.SendKey (textToSend[i]);

				if (notMaxSpeed)
				{
					Thread.Sleep(mDelayTime);
				}
			}   
		}

		/// <summary>
		/// Executes the creditor script against the current ESR slip. WENN_ lines open conditional
		/// sections, SONST inverts the current section, and BEDINGUNG_AUFHEBEN makes all following
		/// lines run again. Every line that is allowed to run, including the control lines
		/// themselves, is then passed to ExecuteCommand, which ignores strings it does not
		/// recognise.
		/// </summary>
		public void SendStrToWindow()
		{
			if (esrBeleg == null)
			{
				return;
			}

			// i receives the position of "DELAY:=" and is reused for each script line.
			int i = 0, delayTime = 0;

			// Every run starts at full typing speed until the script selects a pacing command.
			mDelayTime = 0;
			notMaxSpeed = false;

			// In test-center mode the script is skipped; only the full code line and Enter are
			// sent.
			if (!ReaderContext.Instance.TestCenterIsRunning)
			{
				string line, delayStr;
				foreach (string command in kreditor.Lines)
				{
					// Command kann String:=... sein
					if (!command.Contains("String:="))
					{
						// Commands are matched in upper case, so scripts may use any case.
						// String:= lines keep their case so the literal text is typed exactly as
						// written.
						line = command.ToUpper();
					}
					else
					{
						line = command;
					}

					// A line is tested only while no earlier WENN_ in the same block has matched.
					// Example: WENN_A fails, so executeOk becomes false; WENN_B matches, so both
					// flags become true; WENN_C is then skipped, and lines run under WENN_B's
					// result.
					if (line.Contains("WENN_"))
					{
						if (!conditionOk)
						{
							conditionOk = executeOk = CheckConditionESR(line);
						}
					}
					else if (line.Contains("...SONST..."))
					{
						// Inverts whatever the last WENN_ produced and clears conditionOk, so a
						// WENN_ after SONST is evaluated again.
						executeOk = !executeOk;
						conditionOk = false;
					}
					else if (line.Contains("...BEDINGUNG_AUFHEBEN"))
					{
						// Ends conditional mode: following lines always run and the next WENN_ is
						// tested afresh.
						executeOk = true; 
						conditionOk = false;
					}

					if (executeOk)
					{ 
						// The delay is the text after the 7-character marker, for example
						// "DELAY:=500" gives "500" and a 500 ms sleep. Text that does not parse as
						// a number makes Convert.ToInt32 throw, which stops the whole script.
						if ((i = line.IndexOf("DELAY:=")) >= 0)
						{
							delayStr = line.Substring(i + 7, line.Length - i - 7);
							delayTime = Convert.ToInt32(delayStr);

							// Sleep at given time
							Thread.Sleep(delayTime);
						}
						// Also receives the WENN_, SONST and DELAY lines; they match no branch in
						// ExecuteCommand, so they produce no output.
						ExecuteCommand(line);
					}
				}
			}
			else
			{
				// Types the code line and then presses Enter.
				ExecuteCommand("KOMPLETTEKODIERZEILE");
				ExecuteCommand("ENTER");
			}
           
		}

		/// <summary>
		/// Compares the whole upper-cased line, including its trailing "...", with each known
		/// condition. A match returns whether the slip's EsrTyp equals the listed number; an
		/// unknown condition or any other type returns false.
		/// </summary>
		private bool CheckConditionESR(string command)
		{
			bool retVal = false;

			if (command == "WENN_ESR_16_9...")
			{
				if (esrBeleg.EsrTyp == 110)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ESR_27_9...")
			{
				if (esrBeleg.EsrTyp == 100)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ESR_16_9_PLUS...")
			{
				if (esrBeleg.EsrTyp == 111)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ESR_27_9_PLUS...")
			{
				if (esrBeleg.EsrTyp == 101)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ESR_15_5...")
			{
				if (esrBeleg.EsrTyp == 120)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ESR_15_5_PLUS...")
			{
				if (esrBeleg.EsrTyp == 121)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ROTER_27_9...")
			{
				if (esrBeleg.EsrTyp == 130)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_ROTER_0_9...")
			{
				if (esrBeleg.EsrTyp == 131)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_EURO_27_9...")
			{
				if (esrBeleg.EsrTyp == 140)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_EURO_27_9_PLUS...")
			{
				if (esrBeleg.EsrTyp == 141)
				{
					retVal = true;
				}
			}
			else if (command == "WENN_EURO_POST...")
			{
				if (esrBeleg.EsrTyp == 150)
				{
					retVal = true;
				}
			}
            else if (command == "WENN_EURO_BANK...")
            {
                 if (esrBeleg.EsrTyp == 152)
                {
                    retVal = true;
                }
            }
            else if (command == "WENN_ESR_PRUEFUNG_OK...")
            {
                // Unlike the other conditions, this one checks the slip's own validation result
                // rather than its type.
                retVal = esrBeleg.IsESR_OK();
            } 
			return retVal;
		}

		/// <summary>
		/// Maps one script command to output. Slip-field commands type values from esrBeleg, often
		/// only for certain EsrTyp values; key commands send one key; pacing commands only change
		/// fields. Unknown commands do nothing, and the method returns true on every path.
		/// </summary>
		private bool ExecuteCommand(string command)
		{
			// This test stands outside the else-if chain below, but the same string matches no
			// later branch, so only the code line is typed.
			if (command == "KOMPLETTEKODIERZEILE")
			{
				SendTextToCursor(esrBeleg.CodierZeile); 
			}

			if(command == "ZURICH_BELEG")
			{
				int length = esrBeleg.CodierZeile.Length; 
				// Types the code line without its first and last character, for example "ABCDE"
				// becomes "BCD". A code line shorter than 2 characters makes Substring throw.
				SendTextToCursor(esrBeleg.CodierZeile.Substring(1, length - 2)); 
			}
            else if (command == "KOMPLETTEKODIERZEILEOHNELEERZEICHEN")
            {
                // Removes one space after each "+" and ">", so "12+ 34> 5" becomes "12+34>5".
                string str = esrBeleg.CodierZeile.Replace("+ ", "+");
                str = str.Replace("> ", ">");
                SendTextToCursor(str);
            } 
			else if (command == "KOMPLETTEKODIERZEILENURZIFFERN")
			{
				// Keeps only the characters 0 to 9 of the code line, in order, for example
				// "01>123+ 4" becomes "011234".
				string strToSend = string.Empty;
				char charact;

				// Baue String zusammen 
				foreach (char currentChar in esrBeleg.CodierZeile)
				{
					charact = currentChar;
					if( charact == '0' || charact == '1' || charact == '2' || charact == '3' || charact == '4' ||
						charact == '5' || charact == '6' || charact == '7' || charact == '8' || charact == '9'
					  )
					{
						strToSend = strToSend + charact;
					}
				}
				SendTextToCursor(strToSend);
			}
			else if (command == "PUNKTBETRAG")
			{ 
				// Sends the amount exactly as stored, with a point as decimal separator.
				SendTextToCursor(esrBeleg.Betrag); 
            }
            else if(command == "KOMMABETRAG")
            {
                // Same amount with every point replaced by a comma, for example "123.45" becomes
                // "123,45".
                SendTextToCursor(esrBeleg.Betrag.Replace('.', ','));  
            }
			else if (command == "PUNKTBETRAGMITVORNULLEN")
			{
				int amountLength = 0;
				int i;
				string leadingZeroes = string.Empty;

				// Left-pads the amount with zeros to 11 characters, or 10 for EsrTyp 120 because
				// the length is counted one higher. For example, "123.45" (length 6) gets 5 zeros,
				// giving "00000123.45", or 4 zeros for type 120, giving "0000123.45".
				amountLength = esrBeleg.Betrag.Length;
				if( esrBeleg.EsrTyp == 120)
				{
					amountLength++;
				}
                // An empty amount gets no zeros, so nothing is typed; an amount already 11
                // characters long or more is sent unpadded.
                for (i = 0; i < 11 - amountLength && amountLength > 0; i++)
				{
					leadingZeroes = leadingZeroes + '0';
				}
				leadingZeroes = leadingZeroes + esrBeleg.Betrag;
				SendTextToCursor(leadingZeroes);
			}
			else if (command == "BETRAGMITVORNULLEN")
			{
				int amountLength = 0;
				int i;
				string leadingZeroes = string.Empty;
				string tempStr = string.Empty; 

				// Pads to 11 characters as above, then drops the character at index 8, which is
				// the point when the amount has two decimals.
				amountLength = esrBeleg.Betrag.Length;
				for (i = 0; i < 11 - amountLength && amountLength > 0; i++)
				{
					leadingZeroes = leadingZeroes + '0';
				}
				leadingZeroes = leadingZeroes + esrBeleg.Betrag;

				if (esrBeleg.EsrTyp == 120)
				{
					// For type 120 the first zero is dropped as well: "00000123.45" becomes
					// "0000123" plus "45", giving 9 digits. Any other type gives "00000123" plus
					// "45", 10 digits. Padded text shorter than 11 characters, such as an empty
					// amount, makes Substring throw.
					tempStr = leadingZeroes.Substring(1, 7) + leadingZeroes.Substring(9, 2);
				}
				else
				{
					tempStr = leadingZeroes.Substring(0, 8) + leadingZeroes.Substring(9, 2);
				}
				SendTextToCursor(tempStr);
			}
			else if (command == "FRANKENBETRAG")
			{
				// Types the part before the point, for example "123.45" gives "123"; without a
				// point nothing is typed.
				int pos = esrBeleg.Betrag.IndexOf('.');
				if( pos != -1 )
				{
					SendTextToCursor(esrBeleg.Betrag.Substring(0, pos));
				}
			}
			else if (command == "RAPPENBETRAG")
			{
				int pos = esrBeleg.Betrag.IndexOf('.');
				if( pos != -1 )
				{
					// Types exactly two characters after the point, for example "123.45" gives
					// "45"; fewer than two characters after the point makes Substring throw.
					SendTextToCursor(esrBeleg.Betrag.Substring (pos + 1, 2));
				}
			}
			else if (command == "REFERENZNR")
			{
				SendTextToCursor(esrBeleg.ReferenzNr);
			}
			else if (command == "TEILNEHMERNR")
			{
				SendTextToCursor(esrBeleg.TeilnehmerNr);
			}
			else if (command == "TEILNEHMERNRFORMAT")
			{
				string teilnehmerNrFormat = string.Empty;

				// Types the 9-character participant number grouped 2-6-1 with dashes, for example
				// "010012345" becomes "01-001234-5". For types 120 and 121 the number goes
				// unformatted, and types 130 and 152 type nothing.
				if (esrBeleg.EsrTyp != 130 && esrBeleg.EsrTyp != 120 && esrBeleg.EsrTyp != 121 && esrBeleg.EsrTyp != 152)
				{
					teilnehmerNrFormat = esrBeleg.TeilnehmerNr.Substring(0, 2) + '-' + esrBeleg.TeilnehmerNr.Substring(2, 6) + '-' + esrBeleg.TeilnehmerNr.Substring(8, 1);
					SendTextToCursor(teilnehmerNrFormat);
				}
				else if (esrBeleg.EsrTyp == 120 || esrBeleg.EsrTyp == 121)
				{
					SendTextToCursor(esrBeleg.TeilnehmerNr);
				}
			}
			else if (command == "TEILNEHMERNRFORMATMITTABULATOR")
			{
				// Same 2-6-1 split as TEILNEHMERNRFORMAT, but a Tab key goes between the groups
				// instead of each dash.
				if (esrBeleg.EsrTyp != 130 && esrBeleg.EsrTyp != 120 && esrBeleg.EsrTyp != 121 && esrBeleg.EsrTyp != 152)
				{
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(0, 2));
					OutputToCursor.SendKey(OutputToCursor.VK.TAB);
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(2, 6));
					OutputToCursor.SendKey(OutputToCursor.VK.TAB);
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(8, 1));
				}
				else if (esrBeleg.EsrTyp == 120 || esrBeleg.EsrTyp == 121)
				{
					SendTextToCursor(esrBeleg.TeilnehmerNr);
				}
			}
			else if (command == "TEILNEHMERNRFORMATOHNEVORNULLEN")
			{
				// Like TEILNEHMERNRFORMAT, but leading zeros of the 6-digit middle group are
				// dropped, so "010012345" becomes "01-1234-5" and a middle of "000000" leaves
				// "01--5".
				bool onlyZeroesAtLeft = true;
				string teilnehmerNrFormat = string.Empty;

				if (esrBeleg.EsrTyp != 130 && esrBeleg.EsrTyp != 120 && esrBeleg.EsrTyp != 121 && esrBeleg.EsrTyp != 152)
				{
					onlyZeroesAtLeft = true;
					teilnehmerNrFormat = esrBeleg.TeilnehmerNr.Substring(0, 2) + '-';
					foreach (char digit in esrBeleg.TeilnehmerNr.Substring(2, 6))
					{
						// Once a non-zero digit is found the flag turns false, so zeros later in
						// the group are kept, for example "001020" gives "1020".
						if (digit != '0' || !onlyZeroesAtLeft)
						{
							teilnehmerNrFormat = teilnehmerNrFormat + digit;
							onlyZeroesAtLeft = false;
						}
					}
					teilnehmerNrFormat = teilnehmerNrFormat + '-' + esrBeleg.TeilnehmerNr.Substring(8, 1);
					SendTextToCursor(teilnehmerNrFormat);
				}
				else if (esrBeleg.EsrTyp == 120 || esrBeleg.EsrTyp == 121)
				{
					SendTextToCursor(esrBeleg.TeilnehmerNr);
				}
			}
			else if (command == "TEILNEHMERNRFORMATOHNEVORNULLENMITTABULATOR")
			{
				bool onlyZeroesAtLeft = true;
				string teilnehmerNrFormat = string.Empty;
				// Set when at least one leading zero was dropped; a single Tab is then sent after
				// the whole text.
				bool jumpToNextField = false;

				if (esrBeleg.EsrTyp != 130 && esrBeleg.EsrTyp != 120 && esrBeleg.EsrTyp != 121 && esrBeleg.EsrTyp != 152)
				{
					onlyZeroesAtLeft = true;
					teilnehmerNrFormat = esrBeleg.TeilnehmerNr.Substring(0, 2) + '-';
					foreach (char digit in esrBeleg.TeilnehmerNr.Substring(2, 6))
					{
						if (digit != '0' || !onlyZeroesAtLeft)
						{
							teilnehmerNrFormat = teilnehmerNrFormat + digit;
							onlyZeroesAtLeft = false;
						}
						else
						{
							jumpToNextField = true;
						}
					}
					teilnehmerNrFormat = teilnehmerNrFormat + '-' + esrBeleg.TeilnehmerNr.Substring(8, 1);
					SendTextToCursor(teilnehmerNrFormat);

					if (jumpToNextField)
					{
						OutputToCursor.SendKey(OutputToCursor.VK.TAB);
					}
				}
				else if (esrBeleg.EsrTyp == 120 || esrBeleg.EsrTyp == 121)
				{
					// For types 120 and 121 a Tab always follows the unformatted number.
					SendTextToCursor(esrBeleg.TeilnehmerNr);
					OutputToCursor.SendKey(OutputToCursor.VK.TAB);
				}
			}
			else if (command == "CLEARINGNR")
			{
				// Only for types 130 and 152: types the 5 characters at positions 2 to 6 of the
				// participant number.
				if (esrBeleg.EsrTyp == 130 || esrBeleg.EsrTyp == 152)
				{
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(2, 5));
				}
			}
			else if (command == "CLEARINGNRFORMATMITTABULATOR")
			{
				if (esrBeleg.EsrTyp == 130 || esrBeleg.EsrTyp == 152)
				{
					// Splits the participant number 2-5-2 with a Tab between groups, for example
					// "123456789" gives "12", Tab, "34567", Tab, "89".
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(0, 2));
					OutputToCursor.SendKey(OutputToCursor.VK.TAB);
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(2, 5));
					OutputToCursor.SendKey(OutputToCursor.VK.TAB);
					SendTextToCursor(esrBeleg.TeilnehmerNr.Substring(7, 2));
				}
			}
			else if (command == "SPEZIAL_FUNKTION_VRSG_MINUS")
			{
				if (esrBeleg.EsrTyp == 130)
				{
					// Dash-grouped 2-6-1 output like TEILNEHMERNRFORMAT, but only for type 130,
					// which that command skips.
					string strPostscheckNr = esrBeleg.TeilnehmerNr.Substring(0, 2) + '-' + esrBeleg.TeilnehmerNr.Substring(2, 6) + '-' + esrBeleg.TeilnehmerNr.Substring(8, 1);
					SendTextToCursor(strPostscheckNr);
				}
			}
			else if (command == "BELEGARTENCODE")
			{
				SendTextToCursor(esrBeleg.BelegArtenCode);
			}
			else if (command == "PRUEFZIFFERBETRAG_BELEGARTENCODE")
			{
				SendTextToCursor(esrBeleg.PruefZifferBCundBetrag);
			}
			else if (command == "PRUEFZIFFERBETRAG_SAP")
			{
				// Types the same value as PRUEFZIFFERBETRAG_BELEGARTENCODE, but only for types 100
				// and 110.
				if (esrBeleg.EsrTyp == 100 || esrBeleg.EsrTyp == 110)
				{
					SendTextToCursor(esrBeleg.PruefZifferBCundBetrag);
				}
			}
			else if (command == "PRUEFZIFFERGESAMT(NUR15_5)")
			{
				SendTextToCursor(esrBeleg.PruefZifferGesamt);
			}
			else if (command == "ESR_TYP_NORMAL")
			{
				// Maps each listed type to a fixed digit; any type not listed types nothing. The
				// two UMSETZUNG commands below follow the same pattern with their own tables.
				if (esrBeleg.EsrTyp == 110)
				{
					SendTextToCursor("1");
				}
				else if (esrBeleg.EsrTyp == 100)
				{
					SendTextToCursor("2");
				}
				else if (esrBeleg.EsrTyp == 111)
				{
					SendTextToCursor("3");
				}
				else if (esrBeleg.EsrTyp == 101)
				{
					SendTextToCursor("4");
				}
				else if (esrBeleg.EsrTyp == 120)
				{
					SendTextToCursor("5");
				}
				else if (esrBeleg.EsrTyp == 121)
				{
					SendTextToCursor("6");
				}
				else if (esrBeleg.EsrTyp == 130)
				{
					SendTextToCursor("7");
				}
				else if (esrBeleg.EsrTyp == 131)
				{
					SendTextToCursor("8");
				}
			}
			else if (command == "ESR_TYP_UMSETZUNG1")
			{
				if (esrBeleg.EsrTyp == 110)
				{
					SendTextToCursor("2");
				}
				else if (esrBeleg.EsrTyp == 100)
				{
					SendTextToCursor("3");
				}
				else if (esrBeleg.EsrTyp == 111)
				{
					SendTextToCursor("2");
				}
				else if (esrBeleg.EsrTyp == 101)
				{
					SendTextToCursor("3");
				}
				else if (esrBeleg.EsrTyp == 120)
				{
					SendTextToCursor("1");
				}
				else if (esrBeleg.EsrTyp == 121)
				{
					SendTextToCursor("1");
				}
				else if (esrBeleg.EsrTyp == 130)
				{
					SendTextToCursor("4");
				}
				else if (esrBeleg.EsrTyp == 131)
				{
					SendTextToCursor("4");
				}
			}
			else if (command == "ESR_TYP_UMSETZUNG2")
			{
				if (esrBeleg.EsrTyp == 110)
				{
					SendTextToCursor("A");
				}
				else if (esrBeleg.EsrTyp == 100)
				{
					SendTextToCursor("B");
				}
				else if (esrBeleg.EsrTyp == 111)
				{
					SendTextToCursor("C");
				}
				else if (esrBeleg.EsrTyp == 101)
				{
					SendTextToCursor("D");
				}
				else if (esrBeleg.EsrTyp == 120)
				{
					SendTextToCursor("E");
				}
				else if (esrBeleg.EsrTyp == 121)
				{
					SendTextToCursor("F");
				}
				else if (esrBeleg.EsrTyp == 130)
				{
					SendTextToCursor("G");
				}
				else if (esrBeleg.EsrTyp == 131)
				{
					SendTextToCursor("H");
				}
			}
			else if (command == "SPEZIAL_FUNKTION_5")
			{
				string stx = string.Empty;

				// Splits the reference number into groups joined by '\n'. Types 100, 101 and 130
				// need at least 27 characters, split 2+5+5+5+5+5. Types 110 and 111 need 16, split
				// 1+5+5+5. Types 120 and 121 need 15, split 5+5+5. A shorter reference makes
				// Substring throw, and other types type nothing.
				if (esrBeleg.EsrTyp == 100 || esrBeleg.EsrTyp == 101 || esrBeleg.EsrTyp == 130)
				{
					stx = esrBeleg.ReferenzNr.Substring(0, 2) + '\n' + esrBeleg.ReferenzNr.Substring(2, 5) + '\n' + esrBeleg.ReferenzNr.Substring(7, 5) + '\n' + esrBeleg.ReferenzNr.Substring(12, 5) + '\n' + esrBeleg.ReferenzNr.Substring(17, 5) + '\n' + esrBeleg.ReferenzNr.Substring(22, 5);
					SendTextToCursor(stx);
				}
				else if (esrBeleg.EsrTyp == 110 || esrBeleg.EsrTyp == 111)
				{
					stx = esrBeleg.ReferenzNr.Substring(0, 1) + '\n' + esrBeleg.ReferenzNr.Substring(1, 5) + '\n' + esrBeleg.ReferenzNr.Substring(6, 5) + '\n' + esrBeleg.ReferenzNr.Substring(11, 5);
					SendTextToCursor(stx);
				}
				else if (esrBeleg.EsrTyp == 120 || esrBeleg.EsrTyp == 121)
				{
					stx = esrBeleg.ReferenzNr.Substring(0, 5) + '\n' + esrBeleg.ReferenzNr.Substring(5, 5) + '\n' + esrBeleg.ReferenzNr.Substring(10, 5);
					SendTextToCursor(stx);
				}
			}
			else if (command == "BC_BETRAG_BEI_16_9")
			{
				if (esrBeleg.EsrTyp == 110)
				{
					// Only for type 110: the first 12 characters of the code line.
					SendTextToCursor(esrBeleg.CodierZeile.Substring(0, 12));
				}
			}
			else if (command == "P4_K_BC_BETRAG_BEI_15_5")
			{
				if (esrBeleg.EsrTyp == 120)
				{
					// Only for type 120: 15 characters of the code line starting at its second
					// character.
					SendTextToCursor(esrBeleg.CodierZeile.Substring(1, 15));
				}
			}
			else if (command == "WINCOR_DEBI")
			{
				if (esrBeleg.EsrTyp == 100)
				{
					// Only for type 100: the 7 reference characters at indexes 19 to 25; the next
					// command takes the 9 at indexes 10 to 18.
					SendTextToCursor(esrBeleg.ReferenzNr.Substring(19, 7));
				}
			}
			else if (command == "WINCOR_RECHNR")
			{
				if (esrBeleg.EsrTyp == 100)
				{
					SendTextToCursor(esrBeleg.ReferenzNr.Substring(10, 9));
				}
			}
			else if (command.IndexOf("String:=") == 0)
			{
				// Only matches when "String:=" starts the line. Everything after the 8-character
				// prefix is typed with all double quotes removed, so String:="Abc 1" types Abc 1
				// in its original case.
				int length = command.Length;
				string stx = command.Substring(8, length - 8); 
                char charact;
				string strresult = string.Empty;

				foreach (char currentChar in stx)
				{
					charact = currentChar;
					if (charact != '\"')
					{
						strresult = strresult + charact;
					}
				}
				SendTextToCursor(strresult);
			}
			else if (command == "ENTER")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.RETURN);
			}
			else if (command == "TAB")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.TAB);
			}
			else if (command == "5*TAB")
			{
				int i;
				// Five Tab keys with a 20 ms pause after each, independent of the per-character
				// pacing.
				for (i = 0; i < 5; i++)
				{
					OutputToCursor.SendKey(OutputToCursor.VK.TAB);
					Thread.Sleep(20);
				}
			}
			else if (command == "HOME")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.HOME);
			}
			else if (command == "END")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.END);
			}
			else if (command == "INSERT")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.INSERT);
			}
			else if (command == "DELETE")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.DELETE);
			}
			else if (command == "BACKSPACE")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.BACK);
			}
			else if (command == "PAGEUP")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.PAGEUP);
			}
			else if (command == "PAGEDOWN")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.PAGEDOWN);
			}
			else if (command == "LEFT_CONTROL" || command == "LEFTCONTROL")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.LCONTROL);
			}
			else if (command == "RIGHT_CONTROL" || command == "RIGHTCONTROL")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.RCONTROL);
			}
			else if (command == "CURSORNACHUNTEN")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.DOWN);
			}
			else if (command == "CURSORNACHOBEN")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.UP);
			}
			else if (command == "CURSORNACHLINKS")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.LEFT);
			}
			else if (command == "CURSORNACHRECHTS")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.RIGHT);
			}
			else if (command == "F1")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F1);
			}
			else if (command == "F2")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F2);
			}
			else if (command == "F3")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F3);
			}
			else if (command == "F4")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F4);
			}
			else if (command == "F5")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F5);
			}
			else if (command == "F6")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F6);
			}
			else if (command == "F7")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F7);
			}
			else if (command == "F8")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F8);
			}
			else if (command == "F9")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F9);
			}
			else if (command == "F10")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F10);
			}
			else if (command == "F11")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F11);
			}
			else if (command == "F12")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.F12);
			}
			else if (command == "AUSGABE100ZEICHENPROSEC")
			{
				// Each pacing command sets a per-character delay of 1000 ms divided by the named
				// rate, for example 100 per second gives 10 ms and 30 per second gives 33 ms. The
				// delay then applies to every later SendTextToCursor call in this run.
				mDelayTime = 10;
				notMaxSpeed = true;
			}
			else if (command == "AUSGABE50ZEICHENPROSEC")
			{
				mDelayTime = 20;
				notMaxSpeed = true;
			}
			else if (command == "AUSGABE40ZEICHENPROSEC")
			{
				mDelayTime = 25;
				notMaxSpeed = true;
			}
			else if (command == "AUSGABE30ZEICHENPROSEC")
			{
				mDelayTime = 33;
				notMaxSpeed = true;
			}
			else if (command == "AUSGABE20ZEICHENPROSEC")
			{
				mDelayTime = 50;
				notMaxSpeed = true;
			}
			else if (command == "AUSGABE10ZEICHENPROSEC")
			{
				mDelayTime = 100;
				notMaxSpeed = true;
			}
			else if (command == "CONTROL_DOWN")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.LCTRL);
			}
			else if (command == "CONTROL_UP")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.CONTROL);
			}
			else if (command == "SHIFT_DOWN")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.LSHIFT);
			}
			else if (command == "SHIFT_UP")
			{
                OutputToCursor.SendKey(OutputToCursor.VK.LSHIFTDOWN);
			}
			else if (command == "SHIFT_TAB")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.LSHIFT);
				OutputToCursor.SendKey(OutputToCursor.VK.SHIFT);
				OutputToCursor.SendKey(OutputToCursor.VK.SHIFTTAB);
				OutputToCursor.SendKey(OutputToCursor.VK.LSHIFTDOWN);
			}
			else if (command == "5*SHIFT_TAB")
			{
				// Repeats the four-key SHIFT_TAB sequence five times with 20 ms between
				// repetitions.
				for (int i = 0; i < 5; i++)
				{
					OutputToCursor.SendKey(OutputToCursor.VK.LSHIFT);
					OutputToCursor.SendKey(OutputToCursor.VK.SHIFT);
					OutputToCursor.SendKey(OutputToCursor.VK.SHIFTTAB);
					OutputToCursor.SendKey(OutputToCursor.VK.LSHIFTDOWN);
					Thread.Sleep(20);
				}
			}
			else if (command == "ALT_DOWN")
			{
                OutputToCursor.SendKey(OutputToCursor.VK.LALT);
			}
			else if (command == "ALT_UP")
			{
                OutputToCursor.SendKey(OutputToCursor.VK.ALT);
			}
			else if (command == "ALTGR_DOWN")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.LALT);
				OutputToCursor.SendKey(OutputToCursor.VK.LCTRL);
			}
			else if (command == "ALTGR_UP")
			{
				OutputToCursor.SendKey(OutputToCursor.VK.ALT);
				OutputToCursor.SendKey(OutputToCursor.VK.CONTROL);
			}
			// No path returns false, and SendStrToWindow ignores the value.
			return true;
		}

		/// <summary>
		/// Appends the current check's code line to the current output file, creating a new
		/// timestamp-named file first when none is open. The flag stays set until CloseFile, so a
		/// batch of checks goes to one file.
		/// </summary>
		public void WriteToFile()
		{
			DirectoryInfo di;
			StreamWriter sw;
			DateTime now;
			string year;
			string month;
			string day;
			string hour;
			string minute;
			string second;

			// Nothing is written, and no file is started, when no check is set.
			if (checkBeleg == null)
			{
				return;
			}

			// Create output-path if nessesairy
			if (!Directory.Exists(pathToOutputFiles))
			{
				di = Directory.CreateDirectory(pathToOutputFiles);

				// The error box is only shown; the method goes on and the file call below then
				// fails if the directory is still missing.
				if (!di.Exists)
				{
					MessageBox.Show(WelleTro.ZaldaNix.Properties.Resources.ProcessCheckScanInfoDlgTitle, WelleTro.ZaldaNix.Properties.Resources.CantCreateDirErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// The name is the local time as year plus two-digit month, day, hour, minute and
			// second, for example month 3 becomes "03", giving 14 characters with no extension.
			// Two files started within the same second get the same name, and File.CreateText
			// overwrites the earlier one.
			if (currentFileIsOpen == false)
			{
				now = DateTime.Now;

				year = now.Year.ToString();
				if (now.Month <= 9)
				{
					month = "0" + now.Month.ToString();
				}
				else
				{
					month = now.Month.ToString();
				}
				if (now.Day <= 9)
				{
					day = "0" + now.Day.ToString();
				}
				else
				{
					day = now.Day.ToString();
				}
				if (now.Hour <= 9)
				{
					hour = "0" + now.Hour.ToString();
				}
				else
				{
					hour = now.Hour.ToString();
				}
				if (now.Minute <= 9)
				{
					minute = "0" + now.Minute.ToString();
				}
				else
				{
					minute = now.Minute.ToString();
				}
				if (now.Second <= 9)
				{
					second = "0" + now.Second.ToString();
				}
				else
				{
					second = now.Second.ToString();
				}

				currentFileName = year + month + day + hour + minute + second;

				sw = File.CreateText(pathToOutputFiles + currentFileName);
			}
			else
			{
				// Reopens the same file for each later line; nothing stays open between calls.
				sw = File.AppendText(pathToOutputFiles + currentFileName);
			}

			sw.WriteLine(checkBeleg.CodierZeile);
			// Set only after a successful write, so a throw above leaves the next call creating a
			// file again.
			currentFileIsOpen = true;
			sw.Close();
		}

		/// <summary>
		/// Only clears the flag so the next write starts a new file; unlike CloseCityCouponFile it
		/// writes no log line and keeps the counters.
		/// </summary>
		public void CloseFile()
		{
			currentFileIsOpen = false;
		}

		public void WriteToCityCouponFile()
		{
			DirectoryInfo di;
			StreamWriter sw;
			DateTime now;
			string year;
			string month;
			string day;
			string hour;
			string minute;
			string second;
			string zeile;
			
			if (checkCityCoupon == null)
			{
				return;
			}

			// Create output-path if nessesairy
			if (!Directory.Exists(pathToOutputFiles))
			{
				di = Directory.CreateDirectory(pathToOutputFiles);

				if (!di.Exists)
				{
                    MessageBox.Show(WelleTro.ZaldaNix.Properties.Resources.ProcessCheckScanInfoDlgTitle, WelleTro.ZaldaNix.Properties.Resources.CantCreateDirErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// Same timestamp naming as WriteToFile, plus a ".scn" extension. The file is created
			// even when the first coupon fails, so it can stay empty.
			if (currentFileIsOpen == false)
			{
				now = DateTime.Now;

				year = now.Year.ToString();
				if (now.Month <= 9)
				{
					month = "0" + now.Month.ToString();
				}
				else
				{
					month = now.Month.ToString();
				}
				if (now.Day <= 9)
				{
					day = "0" + now.Day.ToString();
				}
				else
				{
					day = now.Day.ToString();
				}
				if (now.Hour <= 9)
				{
					hour = "0" + now.Hour.ToString();
				}
				else
				{
					hour = now.Hour.ToString();
				}
				if (now.Minute <= 9)
				{
					minute = "0" + now.Minute.ToString();
				}
				else
				{
					minute = now.Minute.ToString();
				}
				if (now.Second <= 9)
				{
					second = "0" + now.Second.ToString();
				}
				else
				{
					second = now.Second.ToString();
				}

				currentFileName = year + month + day + hour + minute + second + ".scn";

				sw = File.CreateText(pathToOutputFiles + currentFileName);
			}
			else
			{
				sw = File.AppendText(pathToOutputFiles + currentFileName);
			}

			// Failed coupons leave no line in the output file; only the counter records them.
			if (checkCityCoupon.IsCodelineOk)
			{
				zeile = checkCityCoupon.Amount + ";" + checkCityCoupon.Year + ";" + checkCityCoupon.Number; 
				sw.WriteLine(zeile);

				mGoodCounter++;
			}
			else
			{
				mFailedCounter++;
			}

			// The output file is closed before the log is touched, so both are never open at once.
			currentFileIsOpen = true;
			sw.Close();


			// Create new Log-File or create output file
			if (mTotalCounter == 0)
			{
				// mTotalCounter is still 0 only on the first coupon since the last
				// CloseCityCouponFile, so each output file gets one Start line.
				if (File.Exists(pathToOutputFiles + LOG_FILE_NAME))
				{
					sw = File.AppendText(pathToOutputFiles + LOG_FILE_NAME);
				}
				else
				{
					sw = File.CreateText(pathToOutputFiles + LOG_FILE_NAME);
				}

				zeile = currentFileName + ";" + "Start";
				sw.WriteLine(zeile);
				sw.Close();
			}

			// Counts good and failed coupons alike, so total equals good plus failed.
			mTotalCounter++;
		}

		public void CloseCityCouponFile()
		{
			StreamWriter sw;

			// Add a summarized line to the log file
			if (currentFileIsOpen)
			{
				// Same 14-character zero-padded format as the file names, taken at the moment the
				// batch ends.
				DateTime now = DateTime.Now;

				string year;
				string month;
				string day;
				string hour;
				string minute;
				string second;

				string timestamp;
				string zeile;

				year = now.Year.ToString();
				if (now.Month <= 9)
				{
					month = "0" + now.Month.ToString();
				}
				else
				{
					month = now.Month.ToString();
				}
				if (now.Day <= 9)
				{
					day = "0" + now.Day.ToString();
				}
				else
				{
					day = now.Day.ToString();
				}
				if (now.Hour <= 9)
				{
					hour = "0" + now.Hour.ToString();
				}
				else
				{
					hour = now.Hour.ToString();
				}
				if (now.Minute <= 9)
				{
					minute = "0" + now.Minute.ToString();
				}
				else
				{
					minute = now.Minute.ToString();
				}
				if (now.Second <= 9)
				{
					second = "0" + now.Second.ToString();
				}
				else
				{
					second = now.Second.ToString();
				}

				timestamp = year + month + day + hour + minute + second;

				if (File.Exists(pathToOutputFiles + LOG_FILE_NAME))
				{
					sw = File.AppendText(pathToOutputFiles + LOG_FILE_NAME);
				}
				else
				{
					sw = File.CreateText(pathToOutputFiles + LOG_FILE_NAME);
				}

				zeile = currentFileName + ";" + "Ende;" + timestamp + ";" + mGoodCounter.ToString() + ";" + mFailedCounter.ToString() + ";" + mTotalCounter.ToString();
				sw.WriteLine(zeile);
				sw.Close();

				// init
				mTotalCounter = 0;
				// Resetting the total to 0 is what lets the next WriteToCityCouponFile write a new
				// Start line.
				mGoodCounter = 0;
				mFailedCounter = 0;
			}

			// Cleared even when nothing was open, so the next write starts a new file in any case.
			currentFileIsOpen = false;
		}
	}
}
