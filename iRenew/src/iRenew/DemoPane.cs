using System.Windows.Forms;

namespace iRenew
{
    /// <summary>
    /// The pane shown over the wizard in demo mode.
    /// </summary>
    public class DemoPane : UserControl
    {
    }
}
