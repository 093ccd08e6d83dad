using System;

namespace WelleTro.ZaldaNix
{
  /// <summary>
  /// Reads a coupon code line in which index 12 holds a check digit over indexes 1 to 11. Amount,
  /// year and number are filled only when the check digit matches.
  /// </summary>
  internal class CheckCityCoupon
  {
    #region private constants

    // constant for length of one code
    private const int LENGTH_OF_CHECK = 15;

    // constant for lengt of one code without check digits
    private const int LENGTH_OF_CODE = 12;

    // constants for string indexes
    private const int CHECK_DIGIT_INDEX = 12;

    #endregion

    #region private variables

    // code-line from scanned document
    private string outputLine = string.Empty;

    // code-line is validated by MOD-10 checksum
    private bool isCodelineOk;

    private string amount = string.Empty;
    private string year = string.Empty;
    private string number = string.Empty;

    #endregion

    #region public properties

    public string CodierZeile
    {
      set { outputLine = value; }
      get { return outputLine; }
    }

    public string Amount
    {
      get { return amount; }
      set { amount = value; }
    }

    public string Year
    {
      get { return year; }
      set { year = value; }
    }

    public string Number
    {
      get { return number; }
      set { number = value; }
    }

    public bool IsCodelineOk
    {
      get { return isCodelineOk; }
      set { isCodelineOk = value; }
    }

    #endregion

    #region public methods

    public void LoadCheck(string CodeLine)
    {
      outputLine = CodeLine;
      // A null or empty line is stored as given and leaves IsCodelineOk and the parsed fields
      // untouched.
      if (CodeLine == null || CodeLine.Length == 0)
      {
        return;
      }
      ValidateCHECKCodeLine();
    }

    #endregion

    #region private methods

    private void ValidateCHECKCodeLine()
    {

      if (outputLine == null)
        return;

      int checkdigit = -1;
      bool valid = true;
      string checkString = String.Empty;

      // get check digit
      if (outputLine.Length > CHECK_DIGIT_INDEX)
      {
        // A line of 12 characters or fewer leaves checkString empty. Convert.ToInt16 throws
        // FormatException on it, and the line is already marked invalid.
        checkString = outputLine.Substring(CHECK_DIGIT_INDEX, 1);
      }
      else
      {
        valid = false;
      }

      try
      {
        checkdigit = Convert.ToInt16(checkString);
      }
      catch (FormatException)
      {
        valid = false;
      }
      if (valid && ValidateCheckNumber(checkdigit))
      {
        // This is the only place that sets the flag. Nothing resets it between loads.
        isCodelineOk = true;

        // valid Amount
        // 1-3
        amount = outputLine.Substring(1, 3);

        // valid Year
        // 4-5
        year = outputLine.Substring(4, 2);

        // valid CheckNumber
        // 6-11
        number = outputLine.Substring(6, 6);
      }
    }

    private bool ValidateCheckNumber(int checkDigit)
    {
      int nQuersumme = 0;
      int nMod = 10;
      bool nCheckOK;

      // Produce cross-sum of number-space (left to right)
      try
      {
        // Index 0 is skipped and the sum is taken mod 10. For example, digits "12345678901" sum to
        // 46, which gives check digit 6. A non-digit throws FormatException and fails the check.
        for (int i = 1; i < LENGTH_OF_CODE; i++)
        {
          nQuersumme += Convert.ToInt16(outputLine[i].ToString());
        }
        int newCheckDigit = nQuersumme % nMod;
        nCheckOK = (checkDigit == newCheckDigit);
      }
      catch (FormatException)
      {
        nCheckOK = false;
      }
      return nCheckOK;
    }

    #endregion
  }
}
