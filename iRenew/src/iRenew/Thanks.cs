/*
 * Titles itself with the product title resource and passes itself and a thank-you message to
 * About._layOut.
 */
using System.Windows.Forms;

namespace iRenew
{
    /// <summary>
    /// Thanks the user for registering.
    /// </summary>
    public class Thanks : Form
    {
        public Thanks()
        {
            // Trim strips spaces and hyphens from both ends of the resource title.
            Text = Properties.Resources.PRODUCT_TITLE.Trim(' ', '-');
            About._layOut(this, "Thank you for registering.\r\n\r\nEvery feature is now available to you.");
        }
    }
}
