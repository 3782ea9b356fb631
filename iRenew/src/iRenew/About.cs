/*
 * Shows the program's name and version in a small fixed dialog. The constructor reads the
 * executing assembly's name and version, takes its title from the resources, and hands the text to
 * _layOut, which sizes the form and adds one label and an OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace iRenew
{
    /// <summary>
    /// Names the program and its version.
    /// </summary>
    public class About : Form
    {
        public About()
        {
            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            Text = Properties.Resources.ABOUT_iRenew;
            _layOut(this, assembly.Name + Properties.Resources.PRODUCT_TITLE + "\r\n\r\nVersion " + assembly.Version);
        }

        /// <summary>
        /// A fixed dialog holding one text above an OK button.
        /// </summary>
        internal static void _layOut(Form dialog, string text)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(12, 12);
            label.Size = new Size(296, 70);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(233, 90);

            dialog.ClientSize = new Size(320, 125);
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.MaximizeBox = false;
            dialog.MinimizeBox = false;
            dialog.ShowInTaskbar = false;
            // With AcceptButton set and DialogResult.OK on the button, Enter or a click ends a
            // modal ShowDialog with OK.
            dialog.AcceptButton = ok;
            dialog.Controls.Add(label);
            dialog.Controls.Add(ok);
        }
    }
}
