/*
 * Feeds printed and scanned code lines to the slip, cheque and coupon parsers and checks the type
 * found, the fields split out, the check-digit result and the repair of common reading faults. In
 * the slip theory each listed position is changed by one digit to prove a check digit covers it.
 * The batch tests hand cheques and coupons to one OutputManager and read back the files it writes
 * into the folder InCheckScanFolder provides.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WelleTro.ZaldaNix;
using Xunit;

namespace ZaldaNix.Tests
{
    // The batch tests take the shipped CheckScanOutputPath into ReaderContext, so this class shares the ReaderContext collection.
    [Collection("ReaderContext")]
    public class SlipTests
    {
        // Reference numbers and account with valid modulo-10-recursive check digits (last digit).
        const string R27 = "210000000003139471430009017", R16 = "1234567890123456", R15 = "123456789012345", TN = "010001628";
        /// <summary>
        /// R27 grouped as two digits and then blocks of five, the form ReferenzNrFormat must return
        /// for types that group the reference.
        /// </summary>
        const string RF27 = "21 00000 00003 13947 14300 09017";
        const string Cheque = "<890<1234567895<00000123456794+>"; // blocks 123456789 (mod 11 = 5) and 123456794 (mod 11 = 10, written '+')

        // Code lines as printed. 'reference' is given grouped when the type has a ReferenzNrFormat.
        // 'broken': positions where changing one digit must fail the check.
        [Theory]
        [InlineData(100, "0100000123458>" + R27 + "+ " + TN + ">", RF27, "123.45", TN, "01-162-8", 9, 20, 45)]
        [InlineData(140, "2100000123456>" + R27 + "+ " + TN + ">", R27, "123.45", TN, "01-162-8", 9, 20, 45)]
        [InlineData(101, "042>" + R27 + "+ " + TN + ">", RF27, "", TN, "01-162-8", 10, 36)]
        [InlineData(141, "319>" + R27 + "+ " + TN + ">", R27, "", TN, "01-162-8", 10, 36)]
        [InlineData(142, "335>" + R27 + "+ " + TN + ">", R27, "", TN, "01-162-8", 10, 36)]
        [InlineData(150, "415>" + R27 + "+ " + TN + ">", R27, "", TN, "01-162-8", 10, 36)]
        [InlineData(151, "420>" + R27 + "+ " + TN + ">", R27, "", TN, "01-162-8", 10, 36)]
        [InlineData(152, "431>" + R27 + "+ " + TN + ">", R27, "", TN, "", 10, 36)]
        [InlineData(110, "0100000123458>" + R16 + "+ " + TN + ">", "1 23456 78901 23456", "123.45", TN, "01-162-8", 9, 20, 35)]
        [InlineData(143, "2100000123456>" + R16 + "+ " + TN + ">", R16, "123.45", TN, "01-162-8", 9, 20, 35)]
        [InlineData(111, "042>" + R16 + "+ " + TN + ">", "1 23456 78901 23456", "", TN, "01-162-8", 10, 25)]
        [InlineData(144, "319>" + R16 + "+ " + TN + ">", R16, "", TN, "01-162-8", 10, 25)]
        [InlineData(130, R27 + "+ 010016225>", RF27, "", "010016225", "", 10, 29, 33)]
        [InlineData(131, TN + ">", "", "", TN, "01-162-8", 3)]
        [InlineData(120, "<020001000012300>" + R15 + "+ 12347>", "12345 67890 12345", "123.00", "12347", "12347", 2, 12, 20, 36)]
        [InlineData(121, R15 + "+ 12347>", "12345 67890 12345", "", "12347", "12347", 19)]
        public void EverySlipTypeIsRecognisedSplitAndChecked(int type, string line, string reference, string amount, string account, string accountFormat, params int[] broken)
        {
            // One parser is reused: each LoadESR call replaces what the previous line set,
            // including the check result.
            ESR_Beleg slip = new ESR_Beleg();
            slip.LoadESR(line);

            Assert.Equal(type, slip.EsrTyp);
            Assert.True(slip.IsESR_OK());
            // ReferenzNr is always the ungrouped digits, while ReferenzNrFormat stays empty unless
            // the expected reference was given with spaces.
            Assert.Equal(reference.Replace(" ", ""), slip.ReferenzNr);
            Assert.Equal(reference.Contains(" ") ? reference : "", slip.ReferenzNrFormat);
            Assert.Equal(amount, slip.Betrag);
            // AmountExist is true exactly when an amount was split out, empty text meaning none.
            Assert.Equal(amount != "", slip.AmountExist);
            Assert.Equal(account, slip.TeilnehmerNr);
            Assert.Equal(accountFormat, slip.TeilnehmerNrFormat);
            foreach (int i in broken)
            {
                char[] wrong = line.ToCharArray();
                // Adds one modulo 10, so a digit always changes: for type 100, index 9 holds 3 and
                // becomes 4, and a 9 would become 0.
                wrong[i] = (char)('0' + (wrong[i] - '0' + 1) % 10);
                slip.LoadESR(new string(wrong));
                Assert.False(slip.IsESR_OK(), "digit " + i + " changed: " + new string(wrong));
            }
        }

        [Theory]
        [InlineData("0100000123458>" + R27 + "+" + TN, 100, true)]                  // no space after '+', closing '>' lost
        [InlineData(R15 + "+12347", 121, true)]                                     // closing '>' lost after a 5-digit account
        [InlineData("<02 0001 0000123 00 > " + R15 + " + 12347>", 120, true)]       // spaces anywhere, two blocks around '>'
        [InlineData("0100000\u00a0123458>\0" + R27 + "+ " + TN + ">", 100, true)]   // non-breaking space and NUL dropped
        [InlineData(R27 + "+ 010016230>", 130, false)]                               // red slip: last digit fits, inner digit (index 7) does not
        [InlineData(TN, 0, false)]                                                  // no '+': a lost '>' is not restored
        [InlineData("0100000123458>" + "21000000000313947143000_017" + "+ " + TN + ">", 100, false)] // '_' marks an unread character
        [InlineData("", 0, false)]
        public void CodeLinesAsReadAreRepairedOrRefused(string line, int type, bool ok)
        {
            // A line that cannot be recognised reports type 0, while a recognised line that fails
            // a check digit keeps its type and only IsESR_OK turns false.
            ESR_Beleg slip = new ESR_Beleg();
            slip.LoadESR(line);

            Assert.Equal(type, slip.EsrTyp);
            Assert.Equal(ok, slip.IsESR_OK());
        }

        [Theory]
        [InlineData("012345678901234567890123400", true)]   // digits 1..24 checked against index 25
        [InlineData("012345678901234567890123410", false)]  // wrong check digit
        [InlineData("0123456789012345678901234X0", false)]  // check digit not a digit
        [InlineData("01234567890123456789012340", false)]   // 26 characters
        [InlineData("0123456789012345678901234000", false)] // 28 characters
        [InlineData("_12345678901234567890123400", false)]
        [InlineData("!12345678901234567890123400", false)]
        public void ZurichLineNeeds27CharactersAndItsCheckDigit(string line, bool ok)
        {
            // Lines of this layout are judged only by IsZURICH_Beleg_OK; IsESR_OK stays false for
            // all of them, valid or not.
            ESR_Beleg slip = new ESR_Beleg();
            slip.LoadESR(line);

            Assert.Equal(ok, slip.IsZURICH_Beleg_OK());
            Assert.False(slip.IsESR_OK());
        }

        [Theory]
        [InlineData(Cheque, Cheque, true)]
        [InlineData("<795<1234567896<00000123456794+>", "<795<123456789X<00000123456794+>", false)]    // block 1 wrong
        [InlineData("<000<1234567895<00000123456795+>", "<000<1234567895<00000123456795X>", false)]    // block 2 wrong
        [InlineData("<890<12345!7895<00000123456794+>", "<890<12345_7895<00000123456794+>", false)]    // '!' from the reader becomes '_'
        [InlineData("<970<1111111111<00000000000>", "<970<1111111111<00000000000>", true)]             // bordereau: no checksum
        [InlineData("<890<1234567895<00000123456794+", "<890<1234567895<00000123456794+ -codeline to short", false)] // 28..31: marked, not checked
        [InlineData("<890<1234567895<000001234", "<890<1234567895<000001234 -codeline to short", false)]   // under 28
        [InlineData("<123<1234567895<00000123456794+>", "<123<1234567895<00000123456794+> -unkonwn type", false)]
        [InlineData("<8A0<1234567895<00000123456794+>", "<8A0<1234567895<00000123456794+> -syntax error -unkonwn type", false)]
        [InlineData("", "-no codeline", false)]
        [InlineData(null, "-no codeline", false)]
        public void ChequeLineMarksWhatFailed(string line, string output, bool ok)
        {
            // CodierZeile gives the stored line after checking, with each failing check digit
            // replaced by X and notes appended; null and empty input give the same output.
            Check_Beleg cheque = new Check_Beleg();
            cheque.LoadCheck(line);

            Assert.Equal(output, cheque.CodierZeile);
            Assert.Equal(ok, cheque.IsCodelineOk);
        }

        [Theory]
        [InlineData("105024001234100", true, "050", "24", "001234")] // digits 1..11 (not 0) sum to 21: check digit 1
        [InlineData("105024001234200", false, "", "", "")]
        [InlineData("105024001A34100", false, "", "", "")]
        [InlineData("105024001234", false, "", "", "")]              // no check digit
        [InlineData("", false, "", "", "")]
        public void CityCouponIsFilledOnlyWhenItsCheckDigitMatches(string line, bool ok, string amount, string year, string number)
        {
            // Every failure leaves the fields empty rather than null, and they are filled only
            // when the check digit matches.
            CheckCityCoupon coupon = new CheckCityCoupon();
            coupon.LoadCheck(line);

            Assert.Equal(ok, coupon.IsCodelineOk);
            // For the good line the fields are cut from indexes 1 to 3, 4 to 5 and 6 to 11: 050,
            // 24 and 001234.
            Assert.Equal(amount, coupon.Amount);
            Assert.Equal(year, coupon.Year);
            Assert.Equal(number, coupon.Number);
        }

        [Fact]
        public void ChequeBatchIsAppendedToOneTimestampedFile()
        {
            // The folder handed in is where OutputManager writes, so Single finds the one batch
            // file.
            Giromat.InCheckScanFolder(dir =>
            {
                // One OutputManager serves the whole batch: every WriteToFile appends the current
                // cheque to the same file until CloseFile.
                OutputManager output = new OutputManager();
                foreach (string line in new[] { Cheque, "<890<1234567896<00000123456794+>" })
                {
                    Check_Beleg cheque = new Check_Beleg();
                    cheque.LoadCheck(line);
                    output.CheckBeleg = cheque;
                    output.WriteToFile();
                }
                output.CloseFile();

                string file = Directory.GetFiles(dir).Single();
                // The file name is fourteen digits with no extension.
                Assert.Matches(@"^\d{14}$", Path.GetFileName(file));
                // The second cheque fails block 1 and is still written, with its check digit
                // replaced by X.
                Assert.Equal(new[] { Cheque, "<890<123456789X<00000123456794+>" }, File.ReadAllLines(file));
            });
        }

        [Fact]
        public void CityCouponBatchWritesGoodCouponsAndLogsTheCounts()
        {
            Giromat.InCheckScanFolder(dir =>
            {
                OutputManager output = new OutputManager();
                foreach (string line in new[] { "105024001234100", "105024001234200" })
                {
                    CheckCityCoupon coupon = new CheckCityCoupon();
                    coupon.LoadCheck(line);
                    output.CheckCityBeleg = coupon;
                    // Only coupons whose check digit matches get a line; the second one is read
                    // but not written.
                    output.WriteToCityCouponFile();
                }
                output.CloseCityCouponFile();

                string scn = Directory.GetFiles(dir, "*.scn").Single();
                string name = Path.GetFileName(scn);
                Assert.Matches(@"^\d{14}\.scn$", name);
                // The three coupon fields are joined by semicolons.
                Assert.Equal(new[] { "050;24;001234" }, File.ReadAllLines(scn));
                string[] log = File.ReadAllLines(Path.Combine(dir, "ZaldaNix.log"));
                Assert.Equal(2, log.Length);
                Assert.Equal(name + ";Start", log[0]);
                // The closing log line repeats the file name, then Ende, a fourteen-digit value
                // and the counts 1, 1 and 2 for this batch of one good and one refused coupon.
                Assert.Matches("^" + Regex.Escape(name) + @";Ende;\d{14};1;1;2$", log[1]);
            });
        }
    }
}
