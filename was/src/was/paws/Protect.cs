using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Collections;
using System.Security.Permissions;

namespace was.paws
{
	public enum ProtectionStatus { TrialPeriodRunning, TrialExpired, Licenced, ErrorFindingKey, ErrorProcessingKey, EMailBlackList }

  public class NotAllParametersSpecifiedException : Exception
  {
    public NotAllParametersSpecifiedException() : base()
    {}
  }

	/// <summary>
	/// Keeps trial and licence state in a DES-encrypted file under LocalApplicationData, plus
	/// values in the registry. The file holds "new key file", a date, or "licence has been
	/// purchased,&lt;userID&gt;".
	/// </summary>
	public class Protect
	{
    public static string A = "KEY_HERE";
    public static string B = "IV__HERE";
    public static string C = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
    private string _key, _IV, _keyName, _keyPath;
    private int _allowance;
    public string KeyName  { set { _keyName  = value; } }
    /// <summary>
    /// Key and IV are converted as ASCII. DES needs exactly 8 bytes for each, or every read and
    /// write of the key file fails without any report.
    /// </summary>
    public string Key      { set { _key      = value; } }
    public string IV       { set { _IV       = value; } }
    /// <summary>
    /// Trial length in days. 0 counts as unset and makes CheckProtection throw. A negative value
    /// means the trial never expires.
    /// </summary>
    public int Allowance   { set { _allowance = value; } }

    private static RegistryPermission _regPermission, _regPermission2;
    private NotAllParametersSpecifiedException _notAllParametersSpecifiedException;

    public Protect()
		{
      _keyPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      _notAllParametersSpecifiedException = new NotAllParametersSpecifiedException();
		}

    /// <summary>
    /// Order matters. The licence check comes before the registry expiry marker, so a purchased
    /// licence wins over an expiry mark.
    /// </summary>
    public ProtectionStatus CheckProtection()
    {
      // ensure the protection parameters have been set
      if (_key == null || _IV == null || _keyName == null || _allowance == 0)
      {
        throw _notAllParametersSpecifiedException;
      }

      // if there is no key file then make a new one and return TP
      if (!File.Exists( _keyPath + "\\" + _keyName))
      {
          // Writes the "new key file" marker first, then replaces it with today's date.
          this.MakeNewKeyFile();
          this.SeedKeyFile();
          return ProtectionStatus.TrialPeriodRunning;
      }

      // read the string from the key file
      string dataFromKeyFile = this.ReadKeyFile();

      // if the contents indicate that it is a new file then initialize it
      if (dataFromKeyFile == "new key file")
      {
        try
        {
          this.SeedKeyFile();
        }
        catch (Exception)
        {
          return ProtectionStatus.ErrorProcessingKey;
        }

        // make sure it initialized correctly
        if (this.ReadKeyFile() == "new key file")
        {
          return ProtectionStatus.ErrorProcessingKey;
        }
        return ProtectionStatus.TrialPeriodRunning;
      }



      if (dataFromKeyFile.StartsWith("licence has been purchased"))
      { // check that the user email address is not in the EMail BlackList
        // Everything after the first comma is the user ID written by WritePerminantSeed.
        int qcommaPos = dataFromKeyFile.IndexOf(",") + 1;
        string addr = dataFromKeyFile.Substring(qcommaPos, dataFromKeyFile.Length - qcommaPos);
        if (BlackList.IsBlackListed(addr))
        {
          return ProtectionStatus.EMailBlackList;
        }
        else
        {
          return ProtectionStatus.Licenced;
        }
      }

      // if it isnt a _new_ key file only then might the windows registry indicate
      // it is an expired protection
      if (RegistryExpiredMarker())
      {
        return ProtectionStatus.TrialExpired;
      }

      // with a positive allowance the date inside the key file is checked
      if (_allowance > 0)
      {
	    if (CheckAllowance(dataFromKeyFile))
	    {
	      return ProtectionStatus.TrialPeriodRunning;
	    }
	    else
	    {
	      this.MarkExpiredInReg();
	      return ProtectionStatus.TrialExpired;
	    }
      }
      else
      { // the trial only verison needs to run indefinitely after install
		return ProtectionStatus.TrialPeriodRunning;
      	}
  
    }

	// this routine will return a string with the contents of the key file - if the
	// contents of the key file is 'new key file' then we are working with a fresh
	// manufactured key file and we just want the time to input some dates into the
	// file
    private string ReadKeyFile() 
    {
      FileStream fs = null;
      StreamReader sr = null;
      string retString = "";
      try
      {
        fs = new FileStream(_keyPath + "\\" + _keyName, FileMode.Open, FileAccess.Read);
        DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
        desCrypto.Key = Encoding.ASCII.GetBytes(_key);
        desCrypto.IV = Encoding.ASCII.GetBytes(_IV);
        CryptoStream cryptoStream = new CryptoStream(fs, 
                 desCrypto.CreateDecryptor(), CryptoStreamMode.Read);
        sr = new StreamReader(cryptoStream);
        retString = sr.ReadToEnd();

      }
      catch(Exception) // we dont worry about this eventuality
      {
        // do nothing as the operation will be performed as in the end method
      }
      finally
      {
        try
        {
          if (sr != null)
            sr.Close();
          if (fs != null) 
            fs.Close();
        }
        catch (Exception) 
        {
          // errors while closing the streams are ignored
        }
      }
      return retString;
    } 

    /// <summary>
    /// Only rewrites an existing file. The date is written with the current culture and parsed back
    /// by Convert.ToDateTime, so both must use the same culture.
    /// </summary>
    private void SeedKeyFile() 
    {
      if (!File.Exists(_keyPath + "\\" + _keyName))
      { // we don't want to presume that - do we -
        return;
      }
      File.Delete(_keyPath + "\\" + _keyName);
      this.WriteToSeed(DateTime.Today.ToString());
    } 

	public void MakeNewKeyFile()
	{
      // if there is a file named _keyName then we will delete it!
      if (File.Exists(_keyPath + "\\" + _keyName))
      { 
        File.Delete(_keyPath + "\\" + _keyName);
      } 
      this.WriteToSeed("new key file");
	}

    /// <summary>
    /// True while today is strictly before the stored date plus _allowance. Example: with an
    /// allowance of 30, the trial runs through day 29 after the stored date and expires on day 30.
    /// </summary>
    private bool CheckAllowance(string dateString)
    {
      try 
      {
		// create new date type object from contents
		DateTime KeyFileDate = Convert.ToDateTime(dateString);

		// get todays date from sys
		DateTime todaysDate = DateTime.Today;

		// add nos. of allowance days to date string
		DateTime expireTrial = KeyFileDate.AddDays(_allowance);

		// if today is less than expire day
		if (todaysDate.CompareTo(expireTrial) < 0) {
 		   return true; // yea were cool 
		}

		// else too old
		return false;

      }
      catch (Exception)
      {
        // this will only be reached if the date is corrupt and this can only happen because the key file has been erased, which implies a new key file
        this.MakeNewKeyFile();
        this.SeedKeyFile();
        return true;
      }
    }

    /// <summary>
    /// Records the licence in both the key file and the registry value UserId.
    /// </summary>
    public void WritePerminantSeed(string userID)
    {
      if (File.Exists(_keyPath + "\\" + _keyName))
      { // will delete the file because we want to finalize it
        File.Delete(_keyPath + "\\" + _keyName); 
      }
      this.WriteToSeed("licence has been purchased," + userID);
      putUserIDInRegistry(userID);
    }

    /// <summary>
    /// FileMode.Create truncates any old file. Closing the CryptoStream writes the final padded DES
    /// block, so it must close before the FileStream. Failures are swallowed.
    /// </summary>
    private void WriteToSeed(string text)
    {
      CryptoStream cryptoStream = null;
      FileStream fs = null;
      try
      {
        fs = new FileStream(_keyPath + "\\" + _keyName, FileMode.Create, FileAccess.Write);
        DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
        desCrypto.Key = Encoding.ASCII.GetBytes(_key);
        desCrypto.IV = Encoding.ASCII.GetBytes(_IV);
        cryptoStream = new CryptoStream(
	                            fs, 
	                            desCrypto.CreateEncryptor(), 
	                            CryptoStreamMode.Write
	                            );

        byte[] seedBytes = Encoding.ASCII.GetBytes(text);
        cryptoStream.Write(seedBytes, 0, seedBytes.Length);
      }
      catch(Exception)
      {
        // do nothing 
      }
      finally
      {
        try
        {
          if (cryptoStream != null)
          {
	          cryptoStream.Flush();
	          cryptoStream.Close();
          }
          if (fs != null)
            fs.Close();
        }
        catch (Exception)
        {
          // errors while closing the streams are ignored
        }
      }
    }

    /// <summary>
    /// Whole days left, negative after expiry. Returns 10 when the file content is not a date,
    /// including the new-file and licence texts.
    /// </summary>
    public int GetDaysRemaining()
    {
        String s = this.ReadKeyFile();

        DateTime keyFileDate;
        try
        {
            keyFileDate = Convert.ToDateTime(s);
        }
        catch (Exception e)
        {
            return 10;
        }

		// create new date type object from contents
		DateTime KeyFileDate = Convert.ToDateTime(s);

		// add nos. of allowance days to date string
		DateTime expireTrial = KeyFileDate.AddDays(_allowance);

		// get todays date from sys
		DateTime todaysDate = DateTime.Today;

        TimeSpan ts = TimeSpan.FromTicks(expireTrial.Ticks - todaysDate.Ticks);
        Console.WriteLine("Installed Date:" + KeyFileDate.ToShortDateString() + " Allowance:" + _allowance.ToString());
        Console.WriteLine("Expire Date:" + expireTrial.ToShortDateString());
        Console.WriteLine("Current Date:" + todaysDate.ToShortDateString() + " Remaining Allowance:" + ts.Days);
        return ts.Days;
    }


    // just loads the preyample for the registry methods
    private static RegistryKey RegistryPreAmble()
    {
      // Opens or creates a two-level subkey under HKCU\Software with write access. If creating
      // either level fails, HKCU\Software itself is returned and values land there.
      _regPermission = new RegistryPermission(
                                              RegistryPermissionAccess.AllAccess,
                                              @"HKEY_CURRENT_USER\Software"
                                             );
      RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
      ArrayList list = new ArrayList(regKey.GetSubKeyNames());
      try
      {
        if (!list.Contains("BraroMex")) //create it
        {
          regKey = regKey.CreateSubKey("BraroMex");
        }
        else // open it
        {
          regKey = regKey.OpenSubKey("BraroMex", true);
        }
      }
      catch (Exception) // probably a non admin so we cant alter the registry
      {
        regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
        return regKey;
      }

      _regPermission2 = new RegistryPermission(
                                              RegistryPermissionAccess.AllAccess,
                                              @"HKEY_CURRENT_USER\Software\BraroMex"
                                             );
      try
      {
        list.Clear();
        list.AddRange(regKey.GetSubKeyNames());
        if (!list.Contains("ipodcopy")) //create it
        {
          regKey = regKey.CreateSubKey("ipodcopy");
        }
        else // open it
        {
          regKey = regKey.OpenSubKey("ipodcopy", true);
        }
      }
      catch (Exception) // probably a non admin so we cant alter the registry
      {
        regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
        return regKey;
      }
      return regKey;

    }

    private void MarkExpiredInReg()
    {
      RegistryKey regKey = RegistryPreAmble();
      // Only the presence of "calibration" marks expiry; its data is never read.
      regKey.SetValue("calibration", "100");
      regKey.Close();
    }

    private bool RegistryExpiredMarker()
    {
      RegistryKey regKey = RegistryPreAmble();
      string[] list = regKey.GetValueNames();
      foreach (string s in list)
      {
        if (s == "calibration")
        {
          return true;
        }
      }
      return false;
    }


    public static void SetCountValue(long count)
    {
      RegistryKey regKey = RegistryPreAmble();
      regKey.SetValue("c_calibration", count);
      regKey.Close();
    }

    /// <summary>
    /// Returns 0 when the value is absent or any step throws.
    /// </summary>
    public static long GetCountValue()
    {
        try
        {
            RegistryKey regKey = RegistryPreAmble();
            string[] list = regKey.GetValueNames();
            foreach (string s in list)
            {
                if (s == "c_calibration")
                {
                    return Convert.ToInt64(regKey.GetValue("c_calibration"));
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception in GetCountValue() - will return 0 \r\n " + e.ToString());
        }

        return 0;
    }



    private void putUserIDInRegistry(string userID)
    {
      RegistryKey regKey = RegistryPreAmble();
      regKey.SetValue("UserId", userID);
      regKey.Close();
    }

  }
}
