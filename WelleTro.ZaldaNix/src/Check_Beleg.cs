using System;

namespace WelleTro.ZaldaNix
{
  /// <summary>
  /// Check_Beleg contains valid the codeline for checks. The codeline has a length of 32 or 28 and be numeric.
  /// </summary>
  internal class Check_Beleg
  {
    #region private constants

    // error signs
    private const string ERROR_NO_TYPE = " -unkonwn type";       // error for wrong ESR number
    private const string ERROR_SYNTAX_WRONG = " -syntax error";  // error for syntax
    private const string ERROR_CODELINE_TO_SHORT = " -codeline to short";// error for wrong length
    private const string ERROR_NO_CODELINE = "-no codeline";
    private const char ERROR_SIGN_READ_ERROR_FROM_DEVICE = '!'; // ! is error sign from reader when readed down
    private const char ERROR_SIGN_READ_ERROR_SELLAZA_STYLE = '_';// _ is error sign in SELLAZA to write bottom !
    private const string ERROR_SIGN_VALIDATION_FAILURE = "X"; // error sign for wrong check digit usage

    // constant for length of codeline for the furthers checks Bordereau-codeline
    private const int LENGTH_OF_BORDEREAU = 28;
    // constant for length of one code without associated check digit
    private const int LENGTH_OF_CHECK = 32;
    
    // constant to fix the typecode length
    private const int TYPE_CODE_LENGTH = 3;

    // constants for string indexes
    private const int TYPE_CODE_1_INDEX = 0;
    private const int TYPE_CODE_2_INDEX = 16;
    private const int CODE_1_INDEX = 5;
    private const int CODE_2_INDEX = 21;
    private const int CHECK_CODE_LENGTH = 9;
    private const int CHECK_DIGIT_1_INDEX = 14;
    private const int CHECK_DIGIT_2_INDEX = 30;
    
    // constants for the typenumbers of the Credit-/Bordereaucheques
    private const int TYPE_NR_BORDEREAU = 970;
    private const int TYPE_NR_CHECK_OLD = 890;
    private const int TYPE_NR_CHECK_NEW = 795;

    #endregion

    #region private variables

    // code-line from scanned document
    private string outputLine = String.Empty;

    // code-line is validated by MOD-10 checksum
    private bool isCodelineOk;
    #endregion

    #region public properties

    public string CodierZeile
    {
      set { outputLine = value; }
      get { return outputLine; }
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

      if (CodeLine == null || CodeLine.Length == 0)
      {
        outputLine = ERROR_NO_CODELINE;
        return;
      }

      // The device marks unread characters with '!'. They become '_' before any check, so those
      // positions later fail numeric parsing.
      outputLine = outputLine.Replace(ERROR_SIGN_READ_ERROR_FROM_DEVICE, ERROR_SIGN_READ_ERROR_SELLAZA_STYLE);

      // Lines under 28 characters get the suffix and stop here, leaving IsCodelineOk unchanged.
      if (outputLine.Length < LENGTH_OF_BORDEREAU)
      {
        outputLine += ERROR_CODELINE_TO_SHORT;
        return;
      }

      string typeString;
      int typeNumber;

      // get the first part of the codeline, for validation type
      typeString = outputLine.Substring(1, TYPE_CODE_LENGTH);

      // If the type at indexes 1 to 3 is not numeric, -1 remains and reaches the default case, so
      // both the syntax and the type suffix are appended.
      typeNumber = -1;
      try
      {
        typeNumber = Convert.ToInt16(typeString);
      }
      catch (FormatException)
      {
        outputLine += ERROR_SYNTAX_WRONG;
      }
      // Type 0 and the two check types continue to checksum validation. Type 970 is accepted
      // without a checksum.
      switch (typeNumber)
      {
        // valid typenumber for Bordereau
        case 0:
        case TYPE_NR_BORDEREAU:
          break;
          // valid typenumber for check
        case TYPE_NR_CHECK_OLD:
        case TYPE_NR_CHECK_NEW:
          break;
        default:
          outputLine += ERROR_NO_TYPE;
          return;
      }

      if (typeNumber == TYPE_NR_BORDEREAU)
      {
        isCodelineOk = true;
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

      if (outputLine.Length < LENGTH_OF_CHECK)
      {
        outputLine += ERROR_CODELINE_TO_SHORT;
        return;
      }

      // check the two codelines in a check beleg

      string sCode_1 = outputLine.Substring(CODE_1_INDEX, CHECK_CODE_LENGTH);
      // There are two blocks. Digits 5 to 13 have their check character at 14, and digits 21 to 29
      // have theirs at 30.
      string sDigit_1 = outputLine.Substring(CHECK_DIGIT_1_INDEX, 1);
      string sCode_2 = outputLine.Substring(CODE_2_INDEX, CHECK_CODE_LENGTH);
      string sDigit_2 = outputLine.Substring(CHECK_DIGIT_2_INDEX, 1);

      int nCodeNumber_1 = -1;
      int nCheckDigit_1 = -1;
      int nCodeNumber_2 = -1;
      int nCheckDigit_2 = -1;
      bool bValid_1 = true;
      bool bValid_2 = true;

      try
      {
        nCodeNumber_1 = Convert.ToInt32(sCode_1);
        // "+" stands for check value 10, since a mod-11 remainder of 10 does not fit one digit.
        if (sDigit_1.Equals("+"))
        {
          nCheckDigit_1 = 10;
        }
        else
        {
          nCheckDigit_1 = Convert.ToInt16(sDigit_1);
        }
      }
      catch (FormatException)
      {
        bValid_1 = false;
      }

      try
      {
        nCodeNumber_2 = Convert.ToInt32(sCode_2);
        if (sDigit_2.Equals("+"))
        {
          nCheckDigit_2 = 10;
        }
        else
        {
          nCheckDigit_2 = Convert.ToInt16(sDigit_2);
        }
      }
      catch (FormatException)
      {
        bValid_2 = false;
      }

      // A failing block keeps the line length: its check character is replaced in place by "X".
      // The line is OK only when both blocks are numeric and match their check digits.
      if (bValid_1 && !ValidateCodeNumber(nCodeNumber_1, nCheckDigit_1))
      {
        outputLine = outputLine.Remove(CHECK_DIGIT_1_INDEX, 1);
        outputLine = outputLine.Insert(CHECK_DIGIT_1_INDEX, "X");
      }
      else
      {
        isCodelineOk = bValid_1 && bValid_2;
      }
      if (bValid_2 && !ValidateCodeNumber(nCodeNumber_2, nCheckDigit_2))
      {
        outputLine = outputLine.Remove(CHECK_DIGIT_2_INDEX, 1);
        outputLine = outputLine.Insert(CHECK_DIGIT_2_INDEX, "X");
        isCodelineOk = false;
      }
    }

    private bool ValidateCodeNumber(int codeNumber, int checkDigit)
    {
      int mod = 11;
      // codeNumber / mod is integer division, so Floor changes nothing and the result is
      // codeNumber mod 11. For example, 123456789 gives 5, and the range is 0 to 10.
      int newCheckDigit = codeNumber - (int)Math.Floor(Convert.ToDecimal(codeNumber / mod)) * mod;
      // if modulo == 0 then Pruefziffer unchanged
      return (checkDigit == newCheckDigit);
    }

    #endregion

  }
}
