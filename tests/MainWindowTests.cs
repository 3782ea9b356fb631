/*
 * Opens the real main window and checks its stage switching and its system-menu About command.
 * Tests run one at a time because they share process-wide state such as the IPOD_IMAGE setting.
 */
using System;
using System.Windows.Forms;
using iRenew;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class MainWindowTests
    {
        internal static bool IsFront(MainGUI gui, string panel)
        {
            Panel container = Gui.Get<Panel>(gui, "panelMainContainer");
            // Child index 0 is the front of the container's z-order, so the stage panel at index 0
            // is the one showing.
            return container.Controls.GetChildIndex(Gui.Get<Panel>(gui, panel)) == 0;
        }

        [Fact]
        public void MainWindow_OpensOnWelcome_AndNextBackSwitchStages()
        {
            // Clearing IPOD_IMAGE leaves no player connected, whatever an earlier test set.
            Environment.SetEnvironmentVariable("IPOD_IMAGE", null);
            using (MainGUI gui = new MainGUI())
            {
                gui.Show();
                Application.DoEvents();
                Button next = Gui.Get<Button>(gui, "buttonNext");
                Button back = Gui.Get<Button>(gui, "buttonBack");

                Assert.StartsWith("My iPod is damaged", Gui.Get<Label>(gui, "labelStage").Text);
                Assert.NotEqual("", Gui.Get<Label>(gui, "labelWelcome1").Text);
                Assert.True(IsFront(gui, "panelWelcome"));
                Assert.True(next.Enabled);
                Assert.False(back.Enabled);

                next.PerformClick();
                Assert.True(IsFront(gui, "panelIPodSearch"));
                Assert.True(Gui.Get<Panel>(gui, "panelIPODSearchSearching").Visible);
                Assert.False(next.Enabled);
                Assert.True(back.Enabled);

                back.PerformClick();
                Assert.True(IsFront(gui, "panelWelcome"));
                Assert.False(back.Enabled);
                gui.Close();
            }
        }

        [Fact]
        public void SystemCommandAbout_OpensTheAboutDialog()
        {
            using (MainGUI gui = new MainGUI())
            {
                gui.Show();
                // 0x112 is WM_SYSCOMMAND, whose WParam carries the id of the chosen menu item, the
                // way SystemMenu items send it.
                Message about = Message.Create(gui.Handle, 0x112, new IntPtr(0x100), IntPtr.Zero);

                // WndProc is protected, so it is called by reflection. CloseDialog closes the
                // dialog and returns its texts, including the label's Version line.
                string texts = Gui.CloseDialog("About...", () => Gui.Call(gui, "WndProc", about));

                Assert.Contains("Version", texts);
                gui.Close();
            }
        }
    }
}
