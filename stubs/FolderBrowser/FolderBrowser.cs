// Stand-in for a third-party folder picker (PardesiServices.WinControls.FolderBrowser), with the
// members the program calls; it hands on to Windows Forms' FolderBrowserDialog.
using System.Windows.Forms;

namespace PardesiServices.WinControls
{
    public class FolderBrowser
    {
        public string Title { get; set; }
        public string DirectoryPath { get; private set; }

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Title;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                    DirectoryPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
