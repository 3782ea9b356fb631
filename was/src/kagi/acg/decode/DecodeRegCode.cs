/*
 * Decodes a registration code using a configuration string. populateConfigParamTable parses the
 * configuration into a Hashtable, intialize loads lengths, base, digit map, format and operation
 * lists from it, and decode then runs the decoding steps. The code is stripped of its format and
 * check digit, validated by a weighted checksum, read as a base-N number and turned into decimal
 * with BigIntArithmetic, then cut into character codes whose encoding arithmetic is reversed. The
 * characters are finally scattered into seed, constant, sequence and date by the scramble list.
 * Each step reads fields set by the step before, so their order must be kept.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace kagi.acg.decode
{

	/// <summary>
	/// Summary description for DecodeRegCode.
	/// </summary>
	public class DecodeRegCode
	{
		/// <summary>
		/// BASEMAP: the character at index k is the digit for value k in the code's base.
		/// </summary>
		private string baseMap;
		private int _base;
		/// <summary>
		/// baseTable maps a value's decimal string to its digit character, and reverseBaseTable
		/// maps a digit character back to its value string.
		/// </summary>
		private Hashtable baseTable;
		private Hashtable reverseBaseTable;
		/// <summary>
		/// These defaults are overwritten by intialize from SDLGTH, CONSTLGTH and SEQL.
		/// </summary>
		private int seedMax=20;
		private int constMax=3;
		private int seq=3;
		/// <summary>
		/// Number of decimal digits per character code; only 2 and 3 are handled when the number is
		/// split.
		/// </summary>
		private int asciiDigit;
		private string arithmeticOps;
		private string scrambleOrder;
		private string checkDigit;
		private string RegCode;
		private bool debug=false;
		private bool validCode=false;
		private string BaseTenNumb;
		private int[] seedInDecimal;
		private string regFormat;
		private bool mathOpsOK=false;
		
		private int seedSize;
		private string userSeed;
		private string constantValue;
		private string sequenceNumber;
		private string regDate;
		
		public bool isRegCodeValid
		{
			get{return validCode;}
		}

		public string UserSeed
		{
			get{return userSeed;}
		}

		public string Constant
		{
			get{return constantValue;}
		}

		public string SequenceNumber
		{
			get{return sequenceNumber;}
		}

		public string RegDate
		{
			get{return regDate;}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// All the configuration information will be passed through intialize.
        public DecodeRegCode(bool mode)
		{
			debug=mode;
		}
		
		/// <summary>
		/// Must run before decode, since every later step uses the fields and lookup tables built
		/// here.
		/// </summary>
		public void intialize(Hashtable configData)
		{
			if(debug)
				Console.WriteLine(configData);

			// loading configuration parameters
			seedMax=Convert.ToInt32((string)configData["SDLGTH"]);
			seq=Convert.ToInt32((string)configData["SEQL"]);
			constMax=Convert.ToInt32((string)configData["CONSTLGTH"]);
			arithmeticOps=(string)configData["MATH"];
			asciiDigit=Convert.ToInt32((string)configData["ASCDIG"]);
			scrambleOrder=(string)configData["SCRMBL"];
			_base=Convert.ToInt32((string)configData["BASE"]);
			baseMap=(string)configData["BASEMAP"];
			regFormat=(string)configData["REGFRMT"];

			if(debug)
			{
				Console.WriteLine("The seed length is : "+seedMax);
				Console.WriteLine("The sequence length is "+seq);
				Console.WriteLine("The constant length is: "+constMax);
			}
			
						
			// creating lookup table
			baseTable=new Hashtable();
			reverseBaseTable=new Hashtable();
			// BASEMAP needs at least _base characters, and a repeated character makes
			// reverseBaseTable.Add throw.
			for(int index=0;index<_base;index++)
			{
				string key=index.ToString();
				string val=baseMap[index].ToString();
				baseTable.Add(key,val);
				reverseBaseTable.Add(val,key);
			}
			if(debug)
				Console.WriteLine("Base Table: "+baseTable+"\nReverse Table: "+reverseBaseTable);
		}
		
		public void populateConfigParamTable(String configData,Hashtable configParamsTable)
		{
			// The configuration is a '%'-separated list of KEY:VALUE tokens.
			string[] tokens=configData.Split(new char[]{'%'});
			string key=null;
			string val=null;
			if(debug)
				Console.WriteLine(configData);
			foreach(string token in tokens)
			{
				try
				{
					int i=token.IndexOf(':');
					// A token without ':' gives IndexOf -1, so Substring throws; the exception is
					// printed and parsing moves on to the next token.
					key=token.Substring(0,i);
					val=token.Substring(i+1,token.Length-(i+1));
					try
					{
						// An empty value stops the whole parse with break, so any tokens after it
						// are never read.
						if(val.Equals(null) || val.Equals(""))
							break;
					}
					catch(Exception e)
					{
						break;
					}
					
					if(debug)
						Console.WriteLine("The key is "+key+" The value is "+val);
					// A repeated key makes Add throw; the exception is printed and the first value
					// is kept.
					configParamsTable.Add(key,val);
				}
				catch(Exception e)
				{
					Console.WriteLine(e);						
				}
			}
		}
		
		/// <summary>
		/// Walks REGFRMT and the code side by side: '#' keeps the code character, '^' marks the
		/// check digit, '[' passes the rest to getTailEndOfRegCode, and any other format character
		/// is dropped as a separator.
		/// </summary>
		public void unformatRegCode(string regCode)
		{
			if(debug)
				Console.WriteLine("The formatted regcode is:"+regCode);
			bool checkdgitpresent=false;
			StringBuilder str=new StringBuilder();
			int size=regCode.Length;
			for(int index=0;index<size;index++)
			{
				try
				{
					char c=regFormat[index];
					if(c=='#')
						str.Append(regCode[index]);
					else if(c=='^')
					{					
						checkdgitpresent=true;
						checkDigit=""+regCode[index];
					}
					else if(c=='[')
					{
						string regFrmt="";
						string regcde="";
						regFrmt=regFormat.Substring(index,regFormat.Length-(index));
						regcde=regCode.Substring(index,regCode.Length-(index));
						str.Append(getTailEndOfRegCode(regFrmt,regcde));
						break;
					}
				}
				catch(ArgumentOutOfRangeException ae)
				{

					str.Append(regCode.Substring(index,size-index));
					break;
				}
			}
			RegCode=str.ToString();
			if(debug)
				Console.WriteLine("Registraion code is"+RegCode);
			if(!checkdgitpresent)
			{
				// With no '^' in the format, the last character of the code is taken as the check
				// digit.
				checkDigit=""+RegCode[RegCode.Length-1];
				RegCode=RegCode.Substring(0,RegCode.Length);
			}
			if(debug)
				Console.WriteLine("The regcode is : "+RegCode+" and the check digit is "+checkDigit);
		}
		
		public string getTailEndOfRegCode(string tailFormat,string tailCode)
		{
			tailFormat=tailFormat.Replace("\\[","");
			tailFormat=tailFormat.Replace("\\]","");
			
			Console.WriteLine(tailFormat+" "+tailCode);
			StringBuilder sb=new StringBuilder();
			int idx=0;
			// idx counts every format position, so a '#' at format position idx copies the code
			// character at that same index.
			for(;idx<tailFormat.Length;idx++)
			{
				char c=tailFormat[idx];
				if(c=='#')
				{
					try
					{
						sb.Append(Convert.ToString(tailCode[idx]));
					}
					catch(ArgumentOutOfRangeException e)
					{
						break;
					}
				}
			}
			// Code characters beyond the length of the tail format are appended unchanged.
			if(idx<tailCode.Length)
				sb.Append(tailCode.Substring(idx,tailCode.Length-idx));
			Console.WriteLine(sb.ToString());
			return sb.ToString();
		}
		
		/// <summary>
		/// Weights run 2, 1, 2, … from the rightmost digit, and the weighted sum modulo the base is
		/// looked up as the expected check digit. Example with base 10 and a map whose character at
		/// each index is that digit: code "12" gives 2*2 + 1*1 = 5, so the check digit must be "5".
		/// </summary>
		public void verifyCheckDigit(string code,string checkDigit)
		{
			int sum=0;
			
			// counter vector
			int i=2;
			try
			{
				for(int idx=code.Length-1;idx>=0;idx--)
				{
					string digit=Convert.ToString(code[idx]);
					string str= (string)reverseBaseTable[digit];
					if(debug)
						Console.WriteLine("Digit: "+digit+"Value : "+str);
					int val=Convert.ToInt32(str);
					val=i*val;
					sum=sum+val;
					if(i==2)
						i=1;
					else
						i=2;
				}
			}catch(Exception e)
			{
				Console.WriteLine("Invalid reg code for the selected config Data");
			}
			int reminder=sum%_base;
			string groundCheckDgit=(string)baseTable[""+reminder];
			if(debug)
				Console.WriteLine("The calculated check Digit is :"+groundCheckDgit+" and that from regcode is:"+checkDigit);
			
			if(groundCheckDgit.Equals(checkDigit))
			{
				validCode=true;
				if(debug)
					Console.WriteLine("The check digit is verified.");
			}
			else
				validCode=false;
		}
		
		/// <summary>
		/// Positional conversion from the rightmost digit using string arithmetic. Example with
		/// base 3 and map "abc": "ba" gives 0*1 + 1*3 = "3".
		/// </summary>
		public void convertToBaseTen()
		{
			int totalDigits=RegCode.Length;			
			string temp;
			string result;
			string sum="0";
			string bas=System.Convert.ToString(_base);
			int idx=totalDigits-1;
			for(int i=0;i<totalDigits;i++)
			{
				temp=BigIntArithmetic.pow(bas,i);
				string regCodeUnit=(string)reverseBaseTable[Convert.ToString(RegCode[idx])];
				result=BigIntArithmetic.multiply(temp,regCodeUnit);
				sum=BigIntArithmetic.add(sum,result);
				idx--;
			}
			if(debug)
				Console.WriteLine("The number after converting to base ten is"+sum);
			BaseTenNumb=sum;
		}
		
		public void unDoArithmeticOps()
		{
			int[] decimalEquiv=null;
			// The decimal string is padded with one leading zero when its length is not a multiple
			// of the chunk size. Any ASCDIG value other than 2 or 3 leaves decimalEquiv null, so
			// the loop throws and decode returns false.
			if(asciiDigit==2)
			{
				if((BaseTenNumb.Length%2)!=0)
					BaseTenNumb="0"+BaseTenNumb;
				decimalEquiv=new int[BaseTenNumb.Length/2];
			}
			else if(asciiDigit==3)
			{
				if((BaseTenNumb.Length%3)!=0)
					BaseTenNumb="0"+BaseTenNumb;
				decimalEquiv=new int[BaseTenNumb.Length/3];
			}
							
			int startIdx=0;
			int endIdx=asciiDigit;
			seedSize=0;
			for(int i=0;i<decimalEquiv.Length;i++)
			{
				decimalEquiv[i]=System.Convert.ToInt32(BaseTenNumb.Substring(startIdx,endIdx-startIdx));
				seedSize++;
				startIdx=endIdx;
				endIdx=endIdx+asciiDigit;

				// debug
				if(debug)
				{
					if(i==0)
						Console.WriteLine("The decimal number is: ");
					Console.WriteLine(""+decimalEquiv[i]+" ");
				}
			}
			seedInDecimal=decimalEquiv;

			// undo all arithmetic operations
			if(debug)
				Console.WriteLine("The arithmetic ops are."+arithmeticOps);
			
			// MATH is a comma list of tokens, each an operand followed by an operation letter; the
			// last split element is skipped. Token j undoes the operation on character j.
			string temp=arithmeticOps.Replace(",,",",");
			string[] ops=temp.Split(new char[]{','});

			int j=0;int size=0;
			for(;j<ops.Length-1;j++)
			{
				string token=ops[j];
				size++;
				int operand=0;
				char operation=' ';

				try{
					// An operand that fails to parse stays 0; for 'M' this divides by zero, and
					// decode catches the exception.
					operand=Convert.ToInt32(token.Substring(0,token.Length-1));
					}catch(Exception e)
				{}
				operation=token[token.Length-1];
				if(debug)
					Console.WriteLine("The token is :"+token+"operation is"+operation+"operand is"+operand);

				// implement math operations
				switch(operation)
				{
					case 'A':
						// Each case reverses the encoding step: 'A' subtracts, 'S' adds and 'M'
						// divides. For example, "5A" turns 72 into 67.
						seedInDecimal[j]=seedInDecimal[j]-operand;
						break;
					
					case 'S':
						seedInDecimal[j]=seedInDecimal[j]+operand;
						break;
					
					case 'M':
						seedInDecimal[j]=seedInDecimal[j]/operand;
						break;
						
					// Swaps the two digits; in three-digit mode the last digit is dropped first.
					// Example: 123 becomes 12 and then 21.
					case 'R':
						if(asciiDigit==3)
							seedInDecimal[j]=seedInDecimal[j]/10;
						string val=""+(seedInDecimal[j]%10)+(seedInDecimal[j]/10);
						seedInDecimal[j]=Convert.ToInt32(val);
						break;
					
				}
				if(debug)
					Console.WriteLine(""+this.seedInDecimal[j]+" : "+(char)seedInDecimal[j]);
				
			}

			for(int i=0;i<seedInDecimal.Length;i++)
			{
				if(debug)
					Console.WriteLine(""+seedInDecimal[i]+" ");
			}
			// Unscrambling proceeds only when the count of operations equals the count of
			// characters.
			if(seedSize!=size)
			{
				mathOpsOK=false;
				return;
			}
			else
				mathOpsOK=true;
		}
		
		/// <summary>
		/// SCRMBL tokens are a letter U, C, S or D plus a position; character i is written to that
		/// position of the seed, constant, sequence or 4-character date. Slots that are never
		/// written stay '\0'.
		/// </summary>
		public void unScrambleSeed()
		{
			char[] seed=new char[seedMax];
			char[] consts=new char[constMax];
			char[] sequence=new char[seq];
			char[] date=new char[4];

			StringBuilder scrambled=new StringBuilder();
			string temp=scrambleOrder.Replace(",,",",");
			string[] codes=temp.Split(new char[]{','});
			int unScrambledCodes=0;
			int i=0;
			while(i<codes.Length-1)
			{
				try{
					string token=codes[i];
					string val=token.Substring(0,1);
					scrambled.Append(Convert.ToString((char)seedInDecimal[i]));
					string num=token.Substring(1,token.Length-1);
					unScrambledCodes=Convert.ToInt32(num);
					if(val.Equals("U"))
						seed[unScrambledCodes]=(char)seedInDecimal[i];
					else if(val.Equals("C"))
						consts[unScrambledCodes]=(char)seedInDecimal[i];
					else if(val.Equals("S"))
						sequence[unScrambledCodes]=(char)seedInDecimal[i];
					else if(val.Equals("D"))
						date[unScrambledCodes]=(char)seedInDecimal[i];
				}catch(Exception e)
				{
					// A bad token is logged and the loop continues with the next one.
					Console.Out.WriteLine("Exception in unScramble seed. "+e);
				}
				i++; unScrambledCodes++;
			}
			// The results are published only when the token count equals the character count;
			// otherwise the properties keep their earlier values.
			if(i==seedSize)
			{
				userSeed=new string(seed);
				constantValue=new string(consts);
				sequenceNumber=new string(sequence);
				string dateFormatted=getFormattedDate(new string(date));
				regDate=dateFormatted;
				if(debug)
				{
					Console.WriteLine("\nThe scrambled SEED was :"+scrambled.ToString());
					Console.WriteLine("\nUser seed :"+new string(seed));
					Console.WriteLine("Constant: "+new string(consts));
					Console.WriteLine("Sequence :"+new string(sequence));
					Console.WriteLine("Date :"+dateFormatted);
				}
			}
		}
		
		public string getFormattedDate(string date)
		{
			System.Globalization.Calendar calendar=new System.Globalization.GregorianCalendar();
			int year=calendar.GetYear(System.DateTime.Now);

			// The first three characters give the day of the year; the year is "20", the tens
			// digit of the current year's offset from 2000, and the fourth character.
			string day=date.Substring(0,date.Length-1);
			int numberday=Convert.ToInt32(day);
			day="20"+Convert.ToString((year-2000)/10)+Convert.ToString(date[3]);
			year=Convert.ToInt32(day);
			if(debug)
				Console.WriteLine("The year is :"+year+" and day of the year is "+numberday);
			DateTime dt=new DateTime(year,1,1);
			// The day count is added to January 1 of that year.
			dt=dt.AddDays(numberday);
			string date1=dt.ToString("MMMM dd,yyyy",System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if(debug)
				Console.WriteLine("The formatted date is:"+date1);
			return date1;
		}
		
		/// <summary>
		/// Returns false only when an exception escapes a step; a failed check digit still returns
		/// true, so callers must read isRegCodeValid.
		/// </summary>
		public bool decode(string code)
		{
            try
            {
                unformatRegCode(code);
                verifyCheckDigit(RegCode, checkDigit);
                if (isRegCodeValid)
                {
                    convertToBaseTen();
                    unDoArithmeticOps();
                    if (mathOpsOK)
                    {
                        unScrambleSeed();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Decode Exception " + e);
                return false;
            }

            return true;
		}
	}
}
