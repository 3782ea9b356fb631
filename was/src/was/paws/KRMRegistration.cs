/*
 * Provides an in-house registration entry point that returns false whatever the upversion argument
 * is.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Permissions;


using kagi.acg.decode;

namespace was.paws
{
	public class KRMRegistration
	{
    public static bool RegisterInHouse(bool upversion)
    {
        return false;
    }


	}
}
