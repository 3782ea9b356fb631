/*
 * Checks an email against a fixed list case-insensitively by upper-casing both sides before
 * comparing.
 */
using System;

namespace was.paws
{
	public class BlackList
	{
    private static string[] RegistrationList = {"blocked.user@example.com"};

    public static Boolean IsBlackListed(string email)
    {
      foreach (string s in BlackList.RegistrationList)
      {
        if (s.ToUpper().Equals(email.ToUpper()))
        {
          return true;
        }
      }
      return false;
    }

	}
}
