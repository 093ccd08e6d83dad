/*
 * Turns a scanned code line into reference number, amount, participant number and check digits,
 * and validates them. LoadESR runs a fixed pipeline. SetCodeLine resets every field and normalizes
 * the text, and FindEsrTyp classifies the line by the positions of '+' and '>' and its length.
 * SplitBetragRefNrTeilnehmerNr and PickupBelegArtenCodeAndPruefZifferGesamt then cut fields at
 * fixed offsets for that type, and the two Convert methods build display forms. IsESR_OK and
 * IsZURICH_Beleg_OK are called afterwards and read only the stored fields, checking them by a
 * mod-10 table walk and a weighted mod-11 sum. Each LoadESR call overwrites every result of the
 * previous one.
 */
using System;

namespace WelleTro.ZaldaNix
{
  class ESR_Beleg
  {
    /// <summary>
    /// After LoadESR this holds the normalized line, with a space inserted after '+' and sometimes
    /// after the first '&gt;'. The public setter stores a line without any parsing, which
    /// IsZURICH_Beleg_OK reads as is.
    /// </summary>
    private string codierZeile = string.Empty;				//REGELWERK: Line der schweizerischen Post
    /// <summary>
    /// Zero means no layout in FindEsrTyp matched; every later step then leaves its fields empty.
    /// </summary>
    private short  esrTyp = 0;               //ESR-Beleg

    private string referenzNr = string.Empty;    
    private string referenzNrFormat = string.Empty;
    private string betrag = string.Empty;    

    private string teilnehmerNr = string.Empty;    
    private string teilnehmerNrFormat = string.Empty;    
    
    private string belegArtenCode = string.Empty; 
    private string pruefZifferGesamt = string.Empty;     
    private string pruefZifferBCundBetrag = string.Empty;
    
    /// <summary>
    /// Set to true only for types 100, 140, 110, 143 and 120, the layouts from which an amount is
    /// cut.
    /// </summary>
    private bool amountExist = false;

    /***************************************************/

    public string CodierZeile      { get{ return codierZeile; } set{codierZeile=value; } }
    public short  EsrTyp           { get{ return esrTyp;         } }   

    public string ReferenzNr       { get{ return referenzNr;      } }
    public string ReferenzNrFormat { get{ return referenzNrFormat;} }

    public string Betrag           { get{ return betrag;          } }

    public string TeilnehmerNr     { get{ return teilnehmerNr;    } }
    public string TeilnehmerNrFormat { get{return teilnehmerNrFormat;}}    

    public string BelegArtenCode     { get{ return belegArtenCode;    } }
    public string PruefZifferGesamt  { get{ return pruefZifferGesamt; } }
    public string PruefZifferBCundBetrag{get{return pruefZifferBCundBetrag;}}
    
    public bool AmountExist {get{ return amountExist; } }

    public ESR_Beleg()
    {

    }

    /// <summary>
    /// The order is required: each step reads fields written by the previous ones, and the type
    /// must be known before any offset is applied.
    /// </summary>
    public void LoadESR(string CodeLine)
    {
      SetCodeLine(CodeLine);
      FindEsrTyp();
      SplitBetragRefNrTeilnehmerNr();
      PickupBelegArtenCodeAndPruefZifferGesamt();
      ConvertToTeilnehmerNrFormat();
      ConvertToReferenzNrFormat();
    }
    

    private void SetCodeLine(string CodeL)
    {
      // Resetting first means empty or unrecognized input leaves every field empty and esrTyp at
      // 0, not values from an earlier line.
      codierZeile         = string.Empty;
      esrTyp              = 0;
      referenzNr          = string.Empty;
      referenzNrFormat    = string.Empty;
      betrag              = string.Empty;  
      teilnehmerNr        = string.Empty;
      teilnehmerNrFormat  = string.Empty;
      belegArtenCode      = string.Empty;
      pruefZifferGesamt   = string.Empty;
      pruefZifferBCundBetrag= string.Empty;
      amountExist         = false;
      int o;
      int i;
      int j;
      int x;
      char cChar;

      string sCopy = "";
      string sCopy2 = "";
      string sCopy3 = "";

      // A null CodeL throws NullReferenceException here.
      char[] sLine = CodeL.ToCharArray();
 
      //Entferne alle Spaces aus der Codierzeile

      o = 0;
      sCopy = "";
      for(;o < CodeL.Length;o++)
      {
        cChar = sLine[o];
        switch(cChar)
        {
          // The continue applies to the enclosing for loop, so ordinary and non-breaking spaces
          // are dropped; nul characters are dropped just below.
          case ' ':
          case '\xa0':
            continue;
        }
        if(cChar != '\0')
          sCopy = sCopy + cChar;
      }

      // Leading and trailing white space such as a carriage return, line feed or tab is removed.
      sCopy = sCopy.TrimStart(null);
      sCopy = sCopy.TrimEnd(null);
      
      char[] sLine2 = sCopy.ToCharArray();
      // With nothing left, codierZeile stays empty, FindEsrTyp matches no layout and all outputs
      // stay empty.
      if(sCopy.Length == 0)
        return;

      
      o = 0;
      j = sCopy.Length;

	    //Test ob letzer Wert == <.
	    //Irgendwann wird der Stern am Ende falsch erkannt (7>).
	    //In einem solchen Faell muss der Stern hinzugefuegt werden.

      i = sCopy.IndexOf('+');
      // A missing final '>' is appended when exactly 9 or 5 characters follow '+'. For example,
      // '+' at index 30 of a 40-character line gives 40-30 = 10, so '>' is added. Those are the
      // two tails FindEsrTyp accepts (i-o of 11 or 7, counting the inserted space).
      if(sLine2[j-1] != '>' && i != -1)
      {
        if(j-i == 10 || j-i==6)
        {
          sCopy = sCopy + "" + '>';
          j = sCopy.Length;
        }
      }

      // i is the position just after '+', so it is 0 when the line has no '+'.
      i = sCopy.IndexOf('+')+1;
      j =sCopy.Length;    

      if(i > 0)	//Die Codierzeile hat ein +
      {
        sCopy2 = sCopy.Substring(i, j -i);

        // For example, "0100000125075>123+ 010012345>" after removing spaces becomes "...123+" + "
        // " + "010012345>", so the rest always starts one index later.
        codierZeile = sCopy.Substring(0,i);   //Erste Zeile gefunden
        codierZeile = codierZeile + " " + sCopy2;    //Erste Zeile gefunden

        if(sCopy.IndexOf('<') != -1)  //Es hat noch eine zwite CodierZeile - manchmal teilen sich diese die beiden Zeilen.
        {          
          // x is taken from the unspaced sCopy; when it is 17, a space is inserted after the first
          // '>' of codierZeile, giving the layout type 120 expects (first '>' at 16, space at 17).
          x = sCopy.IndexOf('>')+1;                              
          if(x == 17)
          {
            sCopy3 = codierZeile;
            codierZeile = "";

            j = sCopy3.Length;       

            sCopy2 = sCopy3.Substring(x, j - x);            
            codierZeile = sCopy3.Substring(0,x);
            codierZeile = codierZeile  + " "  + sCopy2;      
          }
        }
      }
      else      
      {
        // Without '+' the line is kept whole; type 131 is recognized only in this form, with
        // exactly 10 characters.
        codierZeile = sCopy;    			//Hat kein + Zeichen.
      }
	  
    }  
    ///<summary>
    /// Bestimmt den ESR-Typ !!!!! Ist richtig!!!!!! Einzahlungsschein mit_EinAusZahlungsSchein
    ///</summary>
    private void FindEsrTyp()
    {
      int  o=0;
      int  j=0;
      int  i=0;
      int  x=0;

      // o is the first '+', i the last '>', j the first '>', x the length; each is -1 when absent.
      // The first family requires i-o == 11, meaning '+', a space, nine characters and '>'.
      x=codierZeile.Length;

      o = codierZeile.IndexOf('+');
      i = codierZeile.LastIndexOf('>');
      j = codierZeile.IndexOf('>');

      //100 - 121 - 130---------------------------------------------------------
	    if(i -o == 11)
      {
		//Gleiches Format fuer Typ:100,101,140,141,142,150,151,152    
		    if(o - j == 28)
        {			
			    // With '>' at 13 and '+' 28 places later at 41, a 53-character line splits into 13
			    // leading characters, a 27-character block, and "+ " plus nine characters and '>'.
			    if(j == 13)	//32 Stellen fuer Betrag
          {
				    if(x == 53)
            {
					    // Within the same layout, the first two characters decide between 140 and
					    // 100.
					    if(codierZeile.Substring(0,2)  == "21")	//4210
              {	
						    esrTyp   = 140;
						    return;	//Mit EinAusZahlScheinen
              }
					    else
						  {
						    esrTyp   = 100;
						    return;
            }
				    }
					}
			    else if(j == 3)	//42 Stellen fuer Betrag
          {
				    // Here the line starts with three characters before '>'. Its three-character
				    // prefix selects one of six types, each needing a total length of 43.
				    if(codierZeile.Substring(0,3) == "042")
            {
					    if(x == 43)
              {
                esrTyp    = 101;
					      return;
              }
			      }
				    else if(codierZeile.Substring(0,3) == "319")
            {
					    if(x == 43)
              {
				           esrTyp   = 141;
					         return;
              }          
			      }        
				    else if(codierZeile.Substring(0,3) == "335")
            {
					    if(x == 43)
              {
				           esrTyp   = 142;
					         return;
              }          
			      }        
				    else if(codierZeile.Substring(0,3) == "415")
            {
					    if(x == 43)
              {
				           esrTyp   = 150;
					         return;
              }          
			      }        
				    else if(codierZeile.Substring(0,3) == "420")	//420
            {
					    if(x == 43)
              {
                esrTyp   = 151;
					      return;
              }          
			      }        
				    else if(codierZeile.Substring(0,3) == "431")	//431
            {
					    if(x == 43)
              {
				           esrTyp   = 152;
					         return;
              }          
			      }        
			    }
			}
		//Gleiches Format fuer Typ:110,111
		else if(o - j == 17)
    {
			if(j == 13)
      {
				if(x == 42)
        {
					// Same prefix test as above, for the shorter 16-character block between '>'
					// and '+'.
					if(codierZeile.Substring(0,2) == "21")
          {
						esrTyp=143;
						return;	//--Mit
          }
					else
          {
						esrTyp=110; //---Ohne
						return;
          }
				}
			}
			else if(j == 3)
      {
				// For the three-character start, only the prefixes shown lead to a type; any other
				// prefix leaves esrTyp at 0.
				if(codierZeile.Substring(0,3) == "042")
        {
					if(x == 32)
          {
						esrTyp=111;
						return;		//---Ohne
          }
				} 
				else if(codierZeile.Substring(0,3) == "319")
        {
					if(x == 32)
          {
						esrTyp=144;
						return;		  //---Mit
          }
        }
			}
		} 
    else if(j == i && o == 27 && x== 39)
    {
			// Type 130 has a single '>' (first equals last), '+' at 27 and length 39.
			esrTyp=130;
			return;
		}
	}
   //-------------------120,121
	 if(i - o == 7)
   {
		//Gleiches Format fuer Typ:120
		if(o - j == 17 && j == 16)
    {
			// Second family, i-o == 7: '+', a space, five characters and '>'. Type 120 must also
			// start with '<', have its first '>' at 16 and be 41 long.
			if(codierZeile.Substring(0,1) == "<")
      {
				if(x == 41)
        {
					esrTyp=120;
					return;
				}
			}
		}
		else if((o == 15) && (x == 23))
    {
			// Type 121 needs '+' at 15 and a length of 23; the first '>' is not checked.
			esrTyp=121;
			return;
		}
	}
	else if((o == -1) && (x == 10))
  {
		// Reached only when no '+' exists. Any line matching none of the conditions keeps esrTyp
		// 0.
		esrTyp=131;
		return;
	}

}
    
///<summary>
/// Teile die Referenznummer, den Betrag sowie die Teilnehmernummer aus der Codierzeile
///</summary>
  private void SplitBetragRefNrTeilnehmerNr()
  {

    // Every offset below assumes the exact layout FindEsrTyp verified for the type.
    referenzNr           = string.Empty;
    betrag               = string.Empty;
    teilnehmerNr         = string.Empty;
      
	  bool  x;
	  string  sBetrag;
	  char   cChar;
	  string  sBetrag2;
	  char   Char;
	  char cChar2;

    //-------Typ 100 + 110 für die Referenznummer

	  if(esrTyp == 100 || esrTyp == 140)
    {			
		  // Type 100 trace on a 53-character line: digits 0-1, amount 2-9, cents 10-11, check
		  // digit 12, '>' 13. Then the reference at 14-40, '+' 41, space 42, and participant
		  // number 43-51.
		  referenzNr   = codierZeile.Substring(14,27);	  

		  amountExist  = true;

		  sBetrag   = codierZeile.Substring(2,8);  

      // x stays true until the first non-zero digit, so leading zeros are dropped. "00001250" with
      // cents "75" becomes "1250.75"; eight zeros with cents "50" becomes ".50".
      x = true;
      foreach(char cTmp in sBetrag)
      {
        cChar = cTmp;
        if( cChar  != '0' || !x)
        {
          betrag = betrag + cChar;
          x = false;
       }
     }

	    betrag = betrag + '.'+codierZeile.Substring(10,2);	  
      
		  teilnehmerNr = codierZeile.Substring(43,9);	      
      teilnehmerNr = teilnehmerNr.Trim();
    }

	  else if(esrTyp == 101    || esrTyp == 150   ||
            esrTyp == 151    || esrTyp == 152   ||
            esrTyp == 141    || esrTyp == 142 )		//Referenznummer fuer Typ 101
    {
      // These types have no amount: the check digit sits at 2, '>' at 3, the reference at 4-30 and
      // the participant number at 33-41.
      referenzNr = codierZeile.Substring(4,27);
		  teilnehmerNr = codierZeile.Substring(33,9);	      
      teilnehmerNr = teilnehmerNr.Trim();
    }

    if(esrTyp == 110 || esrTyp == 143)
    {
      // A 16-digit reference at 14-29, then "+ " and the participant number at 32-40.
      referenzNr  = codierZeile.Substring(14,16);		  
      amountExist = true;
      sBetrag     = codierZeile.Substring(2,8);

      x = true;
      foreach(char cTmp in sBetrag)
      {
        Char = cTmp;
        if( Char  != '0' || !x)
        {
          betrag = betrag + Char;
          x = false;
        }
      } 
      betrag = betrag + '.'+ codierZeile.Substring(10,2);	  

      teilnehmerNr = codierZeile.Substring(32,9);	  
      teilnehmerNr = teilnehmerNr.Trim();
    }
    else if(esrTyp == 111 || esrTyp == 144)			//Referenznummer fuer Typ 111
	  {
		  referenzNr = codierZeile.Substring(4,16);
		  teilnehmerNr = codierZeile.Substring(22,9);      
      teilnehmerNr = teilnehmerNr.Trim();
	  }
	

    if(esrTyp == 120 ) 
	  {      
		  // Type 120 on 41 characters: '<' at 0, amount 7-13 and cents 14-15, '>' 16 and space 17.
		  // Then the reference at 18-32, "+ " and a five-character participant number at 35-39.
		  referenzNr  = codierZeile.Substring(18,15);
		  amountExist =  true;

		  sBetrag2 = codierZeile.Substring(7,7);

      x = true;
      foreach(char cTmp in sBetrag2)
      {
        cChar2 = cTmp;
        if( cChar2  != '0' || !x)
        {
          betrag = betrag + cChar2;
          x = false;
        }
      }      
		  betrag = betrag + '.'+codierZeile.Substring(14,2);	  

		  teilnehmerNr = codierZeile.Substring(35,5);	  
      teilnehmerNr = teilnehmerNr.Trim();
	  }
    else if(esrTyp == 121)
	  {
		  // Type 121 has no leading section: the reference at 0-14, then "+ " and the participant
		  // number at 17-21.
		  referenzNr = codierZeile.Substring(0,15);
		  teilnehmerNr = codierZeile.Substring(17,5);	  
      teilnehmerNr = teilnehmerNr.Trim();
	  }

    //-------------------------------130

    if(esrTyp == 130)
    {	  
		  referenzNr   = codierZeile.Substring(0,27);
		  teilnehmerNr = codierZeile.Substring(29,9);      
      teilnehmerNr = teilnehmerNr.Trim();
	  }

    if(esrTyp == 131)		
	  {
		  // The whole 10-character line without its final character is taken as participant
		  // number.
		  teilnehmerNr = codierZeile.Substring(0,9);	  
      teilnehmerNr = teilnehmerNr.Trim();
	  }
  }

///<summary>
/// Teile den BelegarteCode und die Pruefziffer aus der Codierzeile
///</summary>
  private void PickupBelegArtenCodeAndPruefZifferGesamt()
  {
	  belegArtenCode      = string.Empty;
	  pruefZifferGesamt   = string.Empty;
	  pruefZifferBCundBetrag=string.Empty;

	  if(esrTyp == 100 || esrTyp == 101 ||
       esrTyp == 110 || esrTyp == 111 ||
       esrTyp == 150 || esrTyp == 151 ||
       esrTyp == 152 || esrTyp == 141 ||
       esrTyp == 140 || esrTyp == 143 ||
       esrTyp == 144 || esrTyp == 142)
	  {
		  // All twelve listed types take their first two characters as this code.
		  belegArtenCode    =codierZeile.Substring(0,2);

      if(esrTyp == 100 || esrTyp == 110 ||
         esrTyp == 140 || esrTyp == 143)
      {
        // Types with an amount carry the check digit after amount and cents at 12; the others
        // carry it at 2, right before '>'.
        pruefZifferBCundBetrag = codierZeile.Substring(12,1);
      }
      else
      {
        pruefZifferBCundBetrag = codierZeile.Substring(2,1);
      }      
	  }
	  else if(esrTyp == 120) 
	  { 
		  // For type 120, characters 1-2 are the two-digit value that CheckModulo11_Ok compares
		  // its result against.
		  belegArtenCode    = codierZeile.Substring(5,2);
		  pruefZifferGesamt = codierZeile.Substring(1,2);
	  }

  }
///<summary>
//Validiert ueber die Funktion CheckModulo10_Ok und CheckModulo_11_Ok
//Prueft um welchen Typ es sich handelt und ruft dementsprechend die
//richtige Funktion auf.
///</summary>
  public bool IsESR_OK()
  {
    // Every early exit returns this false value; it becomes true only when every check in the
    // chain for the type passes. Type 0 always returns false.
    bool x = false;	  
	  short i;
	  string s = string.Empty;

	  // Any '_' in the line makes the whole line fail before any type check.
	  if(codierZeile.IndexOf('_') >= 0)	//Lesefehler.
		  return x;
	    //------------------ESR-TYP 120	  
	    if(esrTyp == 120)
	    {
		    // Each check digit is taken as one character and tested with IsNotNumber first, so
		    // Convert.ToInt16 never sees a non-digit.
		    s = teilnehmerNr.Substring(4,1);
        if(IsNotNumber(s))
        {    
          return x;
        }
        i = System.Convert.ToInt16(s);
		    // Type 120 passes only if the participant number's first four digits match digit 4 and
		    // the mod-11 sum over the full line also matches.
		    if(CheckModulo10_Ok(teilnehmerNr,0,4,i))	//Skriptzeile 1   
        {
          x = CheckModulo11_Ok();             //Skriptzeile 2       
        }
	    }
	    //--------------------ESR-Typ 100 oder ESR-Typ 140
	    else if(esrTyp == 100 || esrTyp == 140)
	    {
		    s = codierZeile.Substring(12,1);
        if(IsNotNumber(s))
        {
          return x;
        }

        i = System.Convert.ToInt16(s);
        // The first check covers digits 0-11 (prefix, amount and cents) against the digit at 12.
        // It is followed by reference digits 0-25 against digit 26, and participant digits 0-7
        // against digit 8.
        if(CheckModulo10_Ok(codierZeile,0,12,i))	//Betrag+Ref-Nr.
		    {
          s = referenzNr.Substring(26,1);

          if(IsNotNumber(s))
          {            
            return x;
          }

          i = System.Convert.ToInt16(s);
		      if(CheckModulo10_Ok(referenzNr,0,26,i))	//Ref-Nr.
         {  
			     s = teilnehmerNr.Substring(8,1);

           if(IsNotNumber(s))
			     {			   
              return x;
           }

           i = System.Convert.ToInt16(s);
           if(CheckModulo10_Ok(teilnehmerNr,0,8,i))   //Teilnehmer-Nr.
           {              
			       x=true;
           }	  
			    }
		    }
      }
	  //---------------ESR-TYP 101 oder ESR-Typ 150 , 152, 151, 141, 142
	  else if(esrTyp == 101   || esrTyp == 150 ||
            esrTyp == 152   || esrTyp == 151 ||
            esrTyp == 141   || esrTyp == 142 )
	  {
		  s= codierZeile.Substring(2,1);

      if(IsNotNumber(s))
      {    
        return x;
      }

      i = System.Convert.ToInt16(s);
		    // For these types only digits 0-1 precede the check digit at 2.
		    if(CheckModulo10_Ok(codierZeile,0,2,i))	//Betrag+Ref-Nr.
		    {
          s = referenzNr.Substring(26,1);

          if(IsNotNumber(s))
          {            
            return x;
          }

          i = System.Convert.ToInt16(s);
          if(CheckModulo10_Ok(referenzNr,0,26,i))	//Ref-Nr.
          {
		        s=teilnehmerNr.Substring(8,1);
            
            if(IsNotNumber(s))
            {
              return x;
            }

            i = System.Convert.ToInt16(s);
            if(CheckModulo10_Ok(teilnehmerNr,0,8,i))   //Teilnehmer-Nr.
            {             
			        x=true;
            }	  
          }          
		    }
	  }
	  //--------------------ESR-Typ 110 oder ESR-Typ 143 
	  else if(esrTyp == 110 || esrTyp == 143 )
	  {
    s = codierZeile.Substring(12,1);
    
    if(IsNotNumber(s))
    {
      return x;
    }

    i = System.Convert.ToInt16(s);

		  if(CheckModulo10_Ok(codierZeile,0,12,i))	//Betrag+Ref-Nr.
		  {
        // The 16-digit reference uses its first 15 digits against the last one.
        s = referenzNr.Substring(15,1);

        if(IsNotNumber(s))
        {
          return x;
        }

        i = System.Convert.ToInt16(s);
        if(CheckModulo10_Ok(referenzNr,0,15,i))	//Ref-Nr.
        {
			    s = teilnehmerNr.Substring(8,1);
          if(IsNotNumber(s))
          {
            return x;
          }

			    i = System.Convert.ToInt16(s);
			    if(CheckModulo10_Ok(teilnehmerNr,0,8,i))
          {
				    x=true;
          }
			}
		}
	}
	//------------------ESR-Typ 111 oder ESR-Typ 144
	else if(esrTyp == 111 || esrTyp == 144 )
	{
		s= codierZeile.Substring(2,1);

    if(IsNotNumber(s))
    {
      return x;
    }

    i = System.Convert.ToInt16(s);
		if(CheckModulo10_Ok(codierZeile,0,2,i))	//Betrag+Ref-Nr.
		{
		
      s = referenzNr.Substring(15,1);

      if(IsNotNumber(s))
      {
        return x;
      }
      i = System.Convert.ToInt16(s);
      if(CheckModulo10_Ok(referenzNr,0,15,i))	//Ref-Nr.
      {
			
        s=teilnehmerNr.Substring(8,1);
        if(IsNotNumber(s))
        {
          return x;
        }

        i = System.Convert.ToInt16(s);
        if(CheckModulo10_Ok(teilnehmerNr,0,8,i))
        {
				  x=true;
        }
			}
		}

	}//-------------------ESR-Count Participant
    else if(esrTyp == 121)
	{
	
    // Type 121 only checks its five-character participant number, four digits against the fifth.
    s = teilnehmerNr.Substring(4,1);
    if(IsNotNumber(s))
    {
      return x;
    }

    i = System.Convert.ToInt16(s);
	  x = CheckModulo10_Ok(teilnehmerNr,0,4,i);
	} 
	//-------------------ESR-Typ 130
	else if(esrTyp == 130)
	{
		s = referenzNr.Substring(26,1);

    if(IsNotNumber(s))
    {
      return x;
    }

    i = System.Convert.ToInt16(s);
    if(CheckModulo10_Ok(referenzNr,0,26,i))
    {
      s = teilnehmerNr.Substring(7,1);

      if(IsNotNumber(s))
      {
        return x;
      }

      i = System.Convert.ToInt16(s);
      // Type 130 checks its participant number twice: digits 2-6 against digit 7, then digits 0-7
      // against digit 8.
      if(CheckModulo10_Ok(teilnehmerNr,2,7,i))
      {
        s = teilnehmerNr.Substring(8,1);

        if(IsNotNumber(s))
        {
          return x;
        }

        i = System.Convert.ToInt16(s);
        if(CheckModulo10_Ok(teilnehmerNr,0,8,i))
        {
			    x=true;
        }		
      }
    }

	}//--------------ESR-Typ 131 
	else if(esrTyp == 131)
	{
	
    // Type 131 checks only its nine-character participant number.
    s = teilnehmerNr.Substring(8,1);
    if(IsNotNumber(s))
    {
      return x;
    }

    i = System.Convert.ToInt16(s);
    if(CheckModulo10_Ok(teilnehmerNr,0,8,i))
    {
		  x=true;
    }
	}

      return x;

  }
///<summary>
///Prueft ob es sich um einen ExtRefNr Beleg handelt. 
///</summary>
  public bool IsZURICH_Beleg_OK()
  {
	  short i;
    string s;

	  if(codierZeile.IndexOf('_') >= 0)	//Lesefehler.
      return false;

	  if(codierZeile.IndexOf('!') >= 0)		//vor GetLane und dann nur ein Char
      return false;

	  // Works on codierZeile as stored, so a line set through the property is checked without
	  // LoadESR. It must be exactly 27 characters, and digits 1-24 must match the digit at 25.
	  if(codierZeile.Length != 27)	//OK
      return false;

	  s = codierZeile.Substring(25,1);
    if(IsNotNumber(s))
    {
      return false;
    }

    i = System.Convert.ToInt16(s);
	  if(CheckModulo10_Ok(codierZeile,1,25,i))	//OK
	  {
		return true;
	  }

    return false;
  }

  private bool CheckModulo10_Ok(string csNumber,int iStart,int iEnd,int iPruefZiffer)
  {
	  bool ReturnWert = false;
	  // FilTab is used as a state table: the running state k starts at 0 and each digit moves it
	  // to FilTab[k][digit].
	  short[][] FilTab = new short[10][];

    for (var row = 0; row < 10; row++)
    {
      FilTab[row] = new short[10];
    }


    FilTab[0][0]=0;	FilTab[0][1]=9;	FilTab[0][2]=4;	FilTab[0][3]=6;	FilTab[0][4]=8;	FilTab[0][5]=2;	FilTab[0][6]=7;	FilTab[0][7]=1;	FilTab[0][8]=3;	FilTab[0][9]=5;
	  FilTab[1][0]=9;	FilTab[1][1]=4;	FilTab[1][2]=6;	FilTab[1][3]=8;	FilTab[1][4]=2;	FilTab[1][5]=7;	FilTab[1][6]=1;	FilTab[1][7]=3;	FilTab[1][8]=5;	FilTab[1][9]=0;
	  FilTab[2][0]=4;	FilTab[2][1]=6;	FilTab[2][2]=8;	FilTab[2][3]=2;	FilTab[2][4]=7;	FilTab[2][5]=1;	FilTab[2][6]=3;	FilTab[2][7]=5;	FilTab[2][8]=0;	FilTab[2][9]=9;
	  FilTab[3][0]=6;	FilTab[3][1]=8;	FilTab[3][2]=2;	FilTab[3][3]=7;	FilTab[3][4]=1;	FilTab[3][5]=3;	FilTab[3][6]=5;	FilTab[3][7]=0;	FilTab[3][8]=9;	FilTab[3][9]=4;
	  FilTab[4][0]=8;	FilTab[4][1]=2;	FilTab[4][2]=7;	FilTab[4][3]=1;	FilTab[4][4]=3;	FilTab[4][5]=5;	FilTab[4][6]=0;	FilTab[4][7]=9;	FilTab[4][8]=4;	FilTab[4][9]=6;
	  FilTab[5][0]=2;	FilTab[5][1]=7;	FilTab[5][2]=1;	FilTab[5][3]=3;	FilTab[5][4]=5;	FilTab[5][5]=0;	FilTab[5][6]=9;	FilTab[5][7]=4;	FilTab[5][8]=6;	FilTab[5][9]=8;
	  FilTab[6][0]=7;	FilTab[6][1]=1;	FilTab[6][2]=3;	FilTab[6][3]=5;	FilTab[6][4]=0;	FilTab[6][5]=9;	FilTab[6][6]=4;	FilTab[6][7]=6;	FilTab[6][8]=8;	FilTab[6][9]=2;
	  FilTab[7][0]=1;	FilTab[7][1]=3;	FilTab[7][2]=5;	FilTab[7][3]=0;	FilTab[7][4]=9;	FilTab[7][5]=4;	FilTab[7][6]=6;	FilTab[7][7]=8;	FilTab[7][8]=2;	FilTab[7][9]=7;
	  FilTab[8][0]=3;	FilTab[8][1]=5;	FilTab[8][2]=0;	FilTab[8][3]=9;	FilTab[8][4]=4;	FilTab[8][5]=6;	FilTab[8][6]=8;	FilTab[8][7]=2;	FilTab[8][8]=7;	FilTab[8][9]=1;
	  FilTab[9][0]=5;	FilTab[9][1]=0;	FilTab[9][2]=9;	FilTab[9][3]=4;	FilTab[9][4]=6;	FilTab[9][5]=8;	FilTab[9][6]=2;	FilTab[9][7]=7;	FilTab[9][8]=1;	FilTab[9][9]=3;

	  short[] PruefZifferTab = {0,9,8,7,6,5,4,3,2,1};

    int i,j,k,l;	
	  char cChar;	

    char[] csNumberAsCharArray = csNumber.ToCharArray();

	  // An empty string or any '_' fails at once.
	  if((csNumber.IndexOf('_') != -1) || (csNumber == ""))
		  return ReturnWert;

	  k=0;
	  // The range is [iStart, iEnd), clipped to the string length, and any non-digit inside it
	  // returns false. An empty range leaves k at 0, so the result then depends only on
	  // PruefZifferTab[0].
	  for(i=iStart;i<iEnd && i<csNumber.Length;i++)
	  {
		 cChar = csNumberAsCharArray[i];

		 if((cChar >= '0') && (cChar <= '9'))
		 {		
			j=cChar - '0';
			k=FilTab[k][j];
		 }
		 else
		 {
        return ReturnWert;
		 }
	  }

	  // The final state is mapped through PruefZifferTab and must equal the supplied check digit.
	  l=PruefZifferTab[k];

	  if(l==iPruefZiffer)
	  {   
	    ReturnWert =true;
	  }

    return ReturnWert;
  }  

  private bool CheckModulo11_Ok()
  {
    short[] ChkTable = {  4,3,2,7,6,5,4,3,2,7,6,5,4,3,2,7,6,5,4,3,2,7,6,5,4,3,2,7,6,5,4,3,2};

    bool OK_Flag=false;

    int i,j,k,Check;    
    char cChar;
    char[] sPruefChars = new char[2];
    char[] WithoutMask = new char[64];
    
    // Reads the whole stored line, so for type 120 the digits include the amount, reference and
    // participant sections.
    char[] csNumberAsCharArray = codierZeile.ToCharArray();

    k=0;

    // Only digits are collected, so '<', '>', '+' and spaces are skipped.
    for(i=0;i < codierZeile.Length ;i++)
    {
      cChar = csNumberAsCharArray[i];

	    if(cChar>='0' && cChar <='9')
	    {
		    WithoutMask[k]=cChar;
		    k++;
	    }
    }

    // Exactly 35 digits are required: two compared digits plus 33 weighted ones, one per ChkTable
    // entry.
    if(k != 35)
      return OK_Flag;

    Check=0;

    // Digits 2-34 are multiplied by the weights in order and summed.
    for(i = 0;i<33;i++)
    {
      sPruefChars[0]=WithoutMask[i+2]; 
      j = sPruefChars[0] - '0'; 
	    Check=Check+(j*ChkTable[i]);
    }

    Check=Check%11;

    // A remainder of 0 stays 0, otherwise 11 minus it is used: remainder 3 gives 8, so the first
    // two digits must read "08"; remainder 1 gives 10, requiring "10".
    if(Check != 0)
      Check=11 - Check;

    sPruefChars[0]=WithoutMask[0]; 
    int iCLastPos1 = sPruefChars[0] - '0';
    sPruefChars[1]=WithoutMask[1]; 
    int iCLastPos2 = sPruefChars[1] - '0';
    j = 10 * iCLastPos1 + iCLastPos2;

    if(j == Check)
	  {
      OK_Flag=true;
	  }

    return OK_Flag;

  }
					
///<summary>
/// Prueft, ob eine Zahl vorliegt
///</summary>
private bool IsNotNumber(string csPruefChar)
{	             
	// Returns true if any character is outside '0'-'9'; an empty string returns false.
	bool returnValue=false;							
	char cChar;
	foreach(char cTmp in csPruefChar)
	{
		cChar = cTmp;		
		if(cChar < '0' || cChar > '9')
			returnValue = true;
	}

  return returnValue;
}

  private void ConvertToTeilnehmerNrFormat()
  {
	  
	  teilnehmerNrFormat = string.Empty;
	  
	  // Types 130, 120, 121, 152 and 0 are excluded; all others need a nine-character participant
	  // number.
	  if(esrTyp != 130 && esrTyp != 120 && esrTyp != 121    && 
       esrTyp != 152 && esrTyp != 00)
	  {	bool x = true; 
		  char cChar;	

		  // Example: "010012345" gives "01", then "001234" without leading zeros "1234", then "5",
		  // so "01-1234-5".
		  teilnehmerNrFormat = teilnehmerNr.Substring(0,2)+'-';

		  string sTlnr = teilnehmerNr.Substring(2,6);
      foreach(char cTmp in sTlnr)
      {
        cChar = cTmp;        
        if( cChar  != '0' || !x)
			  {
				  teilnehmerNrFormat = teilnehmerNrFormat + cChar;
          x = false;
			  }
      }

	    teilnehmerNrFormat=teilnehmerNrFormat+'-'+teilnehmerNr.Substring(8,1);

		  return;
	  }

	  // Types 120 and 121 keep the raw value; 130 and 152 end with an empty format.
	  if (esrTyp == 120 || esrTyp == 121)
		  teilnehmerNrFormat=teilnehmerNr;

	

  }
  ///<summary>
  /// Formatiert die referenznummer in Abschnitten
  ///</summary>
  private void ConvertToReferenzNrFormat()
  {	     
	  referenzNrFormat = string.Empty;

	  // 27-character references are grouped as 2 then five groups of 5 characters. Types 140-152
	  // are not listed and stay empty.
	  if(esrTyp == 100 || esrTyp == 101 || esrTyp == 130 )
	  { 
		  referenzNrFormat = referenzNr.Substring(0,2)+' '+
		   referenzNr.Substring(2,5)+' '+
		   referenzNr.Substring(7,5)+' '+
		   referenzNr.Substring(12,5)+' '+
		   referenzNr.Substring(17,5)+' '+
		   referenzNr.Substring(22,5);
	  }
    else if(esrTyp == 110 || esrTyp == 111)
	  {
		  // 16-character references are grouped as 1 then three groups of 5; types 143 and 144
		  // stay empty.
		  referenzNrFormat = referenzNr.Substring(0,1)+' '+
			  referenzNr.Substring(1,5)+' '+
			  referenzNr.Substring(6,5)+' '+
			  referenzNr.Substring(11,5);
	  }
    else if(esrTyp == 120 || esrTyp == 121)
	  {
		  // The 15-character reference of types 120 and 121 is split into three groups of 5.
		  referenzNrFormat = referenzNr.Substring(0,5)+' '+
			 referenzNr.Substring(5,5)+' '+
			 referenzNr.Substring(10,5);
	  }

  }
}
}
