/*
 * Static helpers that turn byte counts, millisecond durations and 0–100 ratings into display
 * strings, replace reserved characters in names, and check free disk space through a Win32 call.
 * The methods share no state and can be called in any order.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace was.utilities
{
public class Utilities
{
/// <summary>
/// Win32 import that fills three byte counts for the volume holding the given directory;
/// checkDiskSpace passes it a drive root.
/// </summary>
[DllImport("kernel32.dll")]
public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out UInt64
lpFreeBytesAvailable, out UInt64 lpTotalNumberOfBytes, out UInt64
lpTotalNumberOfFreeBytes);


	
	//returns file size as "### GB", "### MB", "#### KB" or "### B", empty for zero
	public static string formatFileSize(ulong fileSize)
	{		
		string output;
		
		// Units are decimal (powers of 1000), and integer division truncates, so 1,500,000 gives
		// "1 MB".
		if (fileSize >= 1000000000)
		{
			output = (Convert.ToString(fileSize / 1000000000)) + " GB";			
		}
		else if (fileSize >= 1000000) {
			output = (Convert.ToString(fileSize / 1000000)) + " MB";			
		}
		else if (fileSize >= 1000) {
			output = (Convert.ToString(fileSize / 1000)) + " KB";
		}
		else if (fileSize == 0) {
			output = "";
		}
		else {
			output = (Convert.ToString(fileSize)) + " B";
		}  
	
		return output;
	}
	
	//converts ms to a days/hours/minutes string	
	public static string formatTime(ulong milliseconds)
	{
		string sOut = "";
		
		ulong iTime;

		//Days
		int iDays = 0;
		
		//Hours
		int iHours = 0;

		//Minutes
		double iMins = 0;


		// Works in whole seconds, removing full days and then full hours, and shows the remainder
		// as fractional minutes: 90,061,000 ms gives 90,061 s, then 1 day with 3,661 s left, then
		// 1 hour with 61 s left, so 1.0167 minutes prints as "1".
		iTime = milliseconds / 1000;
		
		if (iTime >= 86400)
		{
			iDays = (int) iTime / 86400;
			iTime -= (ulong) iDays * 86400;
		}		
		
		if (iTime >= 3600)
		{
			iHours = (int) iTime / 3600;
			iTime -= (ulong)iHours* 3600;
		}
		

		iMins = iTime / 60d;

		if (iDays != 0)
		{
			sOut = iDays.ToString() + " days ";
		}

		if (iHours != 0)
		{
			sOut = sOut + iHours.ToString() + " hours ";
		}

		if (iMins != 0)
		{
		 sOut = sOut + string.Format("{0:#.#}", iMins) + " minutes";
		}
		
		return sOut;
	
	}
	
	public static string ConvertToTime(int milliseconds)
    {
        string sOut = "";
        int iTime;

        //Minutes
        int iMins = 0;
       //Seconds
        int iSecs = 0;


        // Zero or negative durations give an empty string.
        if (milliseconds <= 0)
        return "";

        iTime = (int) (float) milliseconds;
        // For 125,000 ms this gives 2 minutes with 5,000 ms left, so 5 seconds, padded by "0#" to
        // "2:05".
        iMins = iTime / 60000;
        iTime -= iMins * 60000;      
        

        if (iMins != 0)
        {
            sOut = iMins.ToString() + ":";
        }
        else
        {
            sOut = "0:";
        }

        iSecs = iTime / 1000;
        sOut += string.Format(@"{0:0#}", iSecs);
                    
    return sOut;
    }

	
	//pass the required space and a known good path
	public static bool checkDiskSpace(ulong spaceRequired, string path)
	{			
		
		// Only the root of the path, such as "C:\", is queried.
		DirectoryInfo diCheck = new DirectoryInfo(path);
		
		string diName = diCheck.Root.Name;		
		ulong FreeBytesAvailable;
		ulong TotalNumberOfBytes;
		ulong TotalNumberOfFreeBytes;
		
		GetDiskFreeSpaceEx(diName, out FreeBytesAvailable, out TotalNumberOfBytes, out TotalNumberOfFreeBytes);
	
		// Uses total free bytes, not the bytes available to the caller, and an exact match counts
		// as too little.
		if (TotalNumberOfFreeBytes <= spaceRequired)
		{
			return(false);//false we have not enough free space
		}

		return (true);
	}		
	
	public static void RemoveIllegalChars(ref string Original)
	{
		// Null is left as is; the "..." and ".." runs are replaced before single dots, so each run
		// becomes one underscore.
		if (Original != null)
		Original = Original.Replace("?", "_").Replace("*", "_").Replace("|", "_").Replace("<", "_").Replace(">", "_").Replace("^", "_").Replace("+", "_").Replace("=", "_").Replace("[", "_").Replace("]", "_").Replace(@"\", "_").Replace(@"/", "_").Replace(":", "_").Replace("'", "_").Replace("\"", "_").Replace("...", "_").Replace("..", "_").Replace(".", "_");
	}
	

	public static string formatRating(uint rating)
	{
		string ratingOut = "";
		
		// Each 20 points adds one dot, capped at five from 100 up; for example, 75 gives three
		// dots and below 20 gives none.
		if (rating >= 100)
		{
			ratingOut = "●●●●●";			
		}
		
		if (rating >= 80 && rating <100)
		{
			ratingOut = "●●●●";
		}
		
		if (rating >= 60 && rating <80)
		{
			ratingOut = "●●●";
		}
		
		if (rating >= 40 && rating <60)
		{
			ratingOut = "●●";
		}

		if (rating >= 20 && rating <40)
		{
			ratingOut = "●";
		}
		
		if (rating <20)
		{
			ratingOut = "";
		}

		
		return ratingOut;
	}
}
}
