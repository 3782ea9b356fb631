using System;
using System.Text;
namespace kagi.acg.decode
{
	/// <summary>
	/// This api can be used for Arithmatic operation on the big sized numbers(upto 10^30 or so).
	/// It will convert the given number into the integer array.Each array element represent a single 
	/// digit from the number.
	///
	/// The format of the array is as follows.
	/// For example:
	///   number is 251 then array will contain 2,5,1.
	/// If 0001 then array will contain 0,0,0,1.
	/// </summary>

	public class BigIntArithmetic
	{
		/// <summary>
		/// Set to true to print every operand and result to the console.
		/// </summary>
		public static bool debug=false;
		
		/// <summary>
		/// Repeated multiplication. It does index multiplications, so pow(b,0) returns "1". _base
		/// is passed as the second argument of multiply, so it must fit in an Int32. Example:
		/// pow("16",2) gives multiply("1","16") = "16", then multiply("16","16") = "256".
		/// </summary>
		public static string pow(string _base,int index)
		{
			string result="1";
			if(debug)
				System.Console.WriteLine("The operands of pow are "+_base+"  "+index);
			for(int i=0;i<index;i++)
				result=BigIntArithmetic.multiply(result,_base);
			return result;
		}

		/// <summary>
		/// Multiplies by repeated addition. baseNumb is parsed with Convert.ToInt32, so it must be
		/// a small non-negative integer. "0" gives "0", and the run time grows with its value.
		/// Example: multiply("25","3") adds 25 three times and gives "75".
		/// </summary>
		public static string multiply(string multiplicand,string baseNumb)
		{
			if(debug)
				System.Console.WriteLine("The operands for multiply are"+multiplicand+"  "+baseNumb);
			int iter=System.Convert.ToInt32(baseNumb);
			int[] arg1=toArray(multiplicand);
			int[] sum=toArray("0");
			for(int x=0;x<iter;x++)
			{
				sum=BigIntArithmetic.add(sum,arg1);
				// add writes the result digits back into its longer argument, so arg1 is rebuilt
				// from the string before the next pass.
				arg1=toArray(multiplicand);
			}
			if(debug)
				System.Console.WriteLine("The result of multiplying "+multiplicand +" * "+baseNumb+" is "+sum);
			return tostring(sum);
		}
		
		/// <summary>
		/// Every character must be a decimal digit, or Convert.ToInt32 throws FormatException. An
		/// empty string gives an empty array.
		/// </summary>
		public static int[] toArray(string number)
		{
			// digit by digit conversion of the string to integer
			int[] array=new int[number.Length];
			for(int i=0;i<number.Length;i++)
			{
				string temp=System.Convert.ToString(number[i]);
				array[i]=System.Convert.ToInt32(temp);
			}
			return array;
		}

		/// <summary>
		/// Right-aligned digit addition. The result overwrites the longer operand (operand1 on a
		/// tie) and is returned as that same array. A new array one digit longer is made only when
		/// a final carry remains. Example: {9,9}+{1} gives {1,0,0}.
		/// </summary>
		public static int[] add(int[] operand1,int[] operand2)
		{
			//variable declaration
			int[] addend;
			int[] addee;
			int size1;
			int size2;
			if(operand1.Length>=operand2.Length)
			{
				size1=operand1.Length-1;
				size2=operand2.Length-1;
				addend=operand1;
				addee=operand2;			
			}
			else
			{
				size1=operand2.Length-1;
				size2=operand1.Length-1;
				addend=operand2;
				addee=operand1;
			}
			int carry=0;
			int sum=0;
			for(int i=size1;i>=0;i--)
			{
				if(size2>=0)
					sum=addend[i]+addee[size2]+carry;
				else if(carry>0)
					sum=addend[i]+carry;
				else 
					sum=addend[i];
				carry=0;
				string s2=System.Convert.ToString(sum);
				// A two-character sum means 10..19, so the carry is always 0 or 1 for single-digit
				// inputs.
				if(s2.Length>1)
				{
					addend[i]=(sum%10);
					carry=(sum/10);
				}
				else
				{
					addend[i]=sum;
				}
				size2--;                  
			}

			//create a bigger array if addition results in carry
			int[] sum1;
			if(carry!=0)
			{
				sum1=new int[addend.Length+1];
				sum1[0]=carry;
				for(int i=1;i<sum1.Length;i++)
				{
					sum1[i]=addend[i-1];
				}
			}
			else
			{
				sum1=addend;
			}
			return sum1;
		}
		
		public static string tostring(int[] number)
		{
			StringBuilder sb=new StringBuilder();
			for(int i=0;i<number.Length;i++)
				sb.Append(number[i]);
			return sb.ToString();
		}

		public static string add(string operand1,string operand2)
		{
			// convert operands to arrays
			int[] addend=toArray(operand1);
			int[] addee=toArray(operand2);
			int[] sum=add(addend,addee);
			return BigIntArithmetic.tostring(sum);
		}
	}
}
