/*
 * Walks MainGUI, the recovery wizard, through its panels against the player image that
 * DeviceImage.Connect sets up as drive E:. The stages are search for the player, scan it for
 * deleted tracks, list and preview them, choose a destination, and recover. Each test gets a newly
 * shown form, reaches its controls and private fields by name through Get, and waits with Gui.Pump
 * for background work to reach a state. The _toFound, _toSearched and _toList helpers click Next
 * in sequence, each building on the one before, so a test starts at the stage it needs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IpodServiceLib;
using iRenew;
using was.iRenew.countdown;
using was.qtwrapper;
using Xunit;

namespace Tests
{
    /// <summary>The wizard's stages, run through MainGUI on the player image.</summary>
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// A new form is built for each test, since xUnit creates a new class instance per test.
        /// </summary>
        private readonly MainGUI _gui;
        /// <summary>
        /// Unique per test; some tests never create it, so Dispose checks that it exists before
        /// deleting it.
        /// </summary>
        private readonly string _destination = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));

        public WizardTests()
        {
            // The device is connected first, so a search started from the welcome panel finds the
            // player unless a test disconnects it.
            DeviceImage.Connect();
            _gui = new MainGUI();
            _gui.Show();
            // Processes the messages queued by Show before the first click.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The closing test has already closed the form itself, so Close is skipped once the
            // form is disposed.
            if (!_gui.IsDisposed)
                _gui.Close();
            if (Directory.Exists(_destination))
                Directory.Delete(_destination, true);
        }

        /// <summary>
        /// Looks up a member of the form by its name, such as a control or the private _drive
        /// field, typed as T.
        /// </summary>
        private T Get<T>(string name)
        {
            return Gui.Get<T>(_gui, name);
        }

        private Button Next
        {
            get { return Get<Button>("buttonNext"); }
        }

        private ListView List
        {
            get { return Get<ListView>("listViewDeletedFiles"); }
        }

        /// <summary>
        /// From the welcome panel, Next starts the player search; the wait ends once the found
        /// panel shows and Next is enabled again.
        /// </summary>
        private void _toFound()
        {
            Next.PerformClick();
            Gui.Pump(() => Get<Panel>("panelIPODSearchFoundAlignment").Visible && Next.Enabled);
        }

        /// <summary>
        /// The second Next starts the deleted-track scan, and the wait lasts until the completed
        /// panel shows.
        /// </summary>
        private void _toSearched()
        {
            _toFound();
            Next.PerformClick();
            Gui.Pump(() => Get<Panel>("panelFindDeletedCompleted").Visible);
        }

        /// <summary>
        /// The third Next moves to the list of found tracks; no wait follows, because the tests
        /// read the list as soon as the click returns.
        /// </summary>
        private void _toList()
        {
            _toSearched();
            Next.PerformClick();
        }

        private string[] _column(int column)
        {
            // Reads one column's text from every row in the current display order, so a change in
            // sorting shows up in the returned array.
            return List.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void FindPlayer_ShowsFoundOnItsDrive()
        {
            Next.PerformClick();
            // Right after the click, the searching panel shows; the found panel appears only after
            // pumping.
            Assert.True(Get<Panel>("panelIPODSearchSearching").Visible);

            Gui.Pump(() => Get<Panel>("panelIPODSearchFoundAlignment").Visible);

            Assert.False(Get<Panel>("panelIPODSearchSearching").Visible);
            Assert.True(Next.Enabled);
            // The private _drive field holds the found player's root, which is E:\ on the device
            // image.
            Assert.Equal("E:\\", Get<string>("_drive"));
        }

        [Fact]
        public void FindPlayer_WithoutAPlayer_KeepsSearching()
        {
            // With no player, the search keeps going: after 4 s it still shows searching, and Next
            // stays disabled.
            DeviceImage.Disconnect();
            Next.PerformClick();

            Gui.Wait(4000);

            Assert.True(Get<Panel>("panelIPODSearchSearching").Visible);
            Assert.False(Get<Panel>("panelIPODSearchFoundAlignment").Visible);
            Assert.False(Next.Enabled);
            // After _drive is set to empty, the search thread must finish within 5 s, so it does
            // not outlive the test.
            Gui.Set(_gui, "_drive", "");
            Assert.True(Get<System.Threading.Thread>("_deviceSearchThread").Join(5000));
        }

        [Fact]
        public void FindDeletedTracks_CountsRecoverableAndAll()
        {
            _toSearched();

            // Of the 4 deleted tracks the scan finds, the count label shows 3; the label for that
            // case shows and the none-found label stays hidden.
            Assert.Equal("3", Get<Label>("labelFindDeletedCount").Text);
            Assert.Equal("4", Get<Label>("labelFilesDeletedTotalFound").Text);
            Assert.True(Get<Label>("labelFoundDeleted3").Visible);
            Assert.False(Get<Label>("labelFoundDeletedNoneFound").Visible);
            Assert.True(Next.Enabled);
        }

        [Fact]
        public void FindDeletedTracks_PausesWhileTheLockFileExists_AndCancelRestarts()
        {
            _toSearched();
            // A second player folder under the destination holds an empty lock file at the path
            // the lock timer looks for.
            string player = Path.Combine(_destination, "player") + "/";
            Directory.CreateDirectory(player + "iPod_Control/iTunes");
            File.WriteAllText(player + "iPod_Control/iTunes/iTunesLock", "");
            Gui.Set(_gui, "_drive", player);

            // The timer handler is called directly rather than waiting for the timer; with the
            // lock file present, it shows the lock label and leaves the count empty.
            Gui.Call(_gui, "timerITunesLockCheck_Tick", null, EventArgs.Empty);
            Assert.True(Get<Label>("labelFindDeletedITunesLock").Visible);
            Assert.Equal("", Get<Label>("labelFindDeletedCount").Text);

            // Pointing _drive back at E:\, which has no lock file, hides the label and lets the
            // scan run again to its total of 4.
            Gui.Set(_gui, "_drive", "E:\\");
            Gui.Call(_gui, "timerITunesLockCheck_Tick", null, EventArgs.Empty);
            Assert.False(Get<Label>("labelFindDeletedITunesLock").Visible);
            Gui.Pump(() => Get<Label>("labelFilesDeletedTotalFound").Text == "4");

            Button cancel = Get<Button>("buttonFindDeletedFilesCancel");
            FRWrapper.CFRWrapper search = Get<FRWrapper.CFRWrapper>("_fr");
            // The scan is restarted and Cancel is clicked at once: the button turns to Restart and
            // the total is cleared. Once the search has stopped, Restart runs it again to the same
            // total and the button reads Cancel again.
            Gui.Call(_gui, "_findDeletedFiles");
            cancel.PerformClick();
            Assert.Equal("Restart", cancel.Text);
            Assert.Equal("", Get<Label>("labelFilesDeletedTotalFound").Text);
            Gui.Pump(() => !search.IsSearching);
            cancel.PerformClick();
            Assert.Equal("Cancel", cancel.Text);
            Gui.Pump(() => Get<Label>("labelFilesDeletedTotalFound").Text == "4");
        }

        [Fact]
        public void ChooseTracks_ListsTagsSorted_AndNeedsOneChecked()
        {
            _toList();

            // Rows are first ordered by name in column 0, with artist and album following each
            // row; every row starts checked, and the count label begins with 3.
            Assert.Equal(new[] { "Blue Morning", "Cold River", "Long Road" }, _column(0));
            Assert.Equal(new[] { "Beta Singers", "Gamma Trio", "Alpha Band" }, _column(1));
            Assert.Equal(new[] { "Second Wind", "Third Stone", "First Light" }, _column(2));
            Assert.All(List.Items.Cast<ListViewItem>(), item => Assert.True(item.Checked));
            Assert.StartsWith("3 ", Get<Label>("labelViewDeletedCount").Text);

            // Clicking the header of column 1 sorts the rows by artist instead.
            Gui.Call(_gui, "listViewDeletedFiles_ColumnClick", List, new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "Alpha Band", "Beta Singers", "Gamma Trio" }, _column(1));

            Gui.Call(_gui, "linkLabelSelectedFileUncheckAll_Click", null, EventArgs.Empty);
            Assert.Empty(List.CheckedItems);
            // With nothing checked, Next brings up a No Selection dialog, and after it closes the
            // wizard stays on the file selection panel.
            Assert.NotNull(Gui.CloseDialog("No Selection", () => Next.PerformClick()));
            Assert.True(MainWindowTests.IsFront(_gui, "panelSelectFiles"));

            Gui.Call(_gui, "linkLabelSelectedFileCheckAll_Click", null, EventArgs.Empty);
            Assert.Equal(3, List.CheckedItems.Count);
        }

        [Fact]
        public void Preview_PlaysTheRecoveredTrack_UntilItsEndOrStop()
        {
            _toList();
            Button preview = Get<Button>("buttonPreviewDeletedTrack");
            CountdownControl countdown = Get<CountdownControl>("countdownControl1");
            // _qtwrapper is the form's own player, so its IsPlaying reflects the preview.
            CQTWrapper player = Get<CQTWrapper>("_qtwrapper");
            // The preview copies its track into this temp folder, which is removed again when the
            // preview ends.
            string temp = Get<string>("_tempPath");

            List.Items[0].Selected = true;
            preview.PerformClick();
            // Row 0, sorted by name, is Blue Morning, copied for preview as _RAK0002.MP3; its
            // bytes must match the image's TRAK0002.MP3.
            Assert.Equal(DeviceImage.Track("TRAK0002.MP3"), File.ReadAllBytes(temp + "/_RAK0002.MP3"));
            Assert.True(player.IsPlaying);
            // While playing, the row shows image 0, the countdown is visible and the button reads
            // Stop; when the track ends, the image goes to -1, the countdown hides and the temp
            // folder is deleted.
            Assert.Equal(0, List.Items[0].ImageIndex);
            Assert.True(countdown.Visible);
            Assert.Equal("Stop", preview.Text);

            Gui.Pump(() => List.Items[0].ImageIndex == -1);
            Assert.False(player.IsPlaying);
            Assert.False(countdown.Visible);
            Assert.Equal("Preview", preview.Text);
            Assert.False(Directory.Exists(temp));

            List.Items[0].Selected = false;
            // Row 2 is Long Road; 1.5 s into it the countdown shows 14 s left, and clicking the
            // button again stops playback and clears the row's image.
            List.Items[2].Selected = true;
            preview.PerformClick();
            Gui.Wait(1500);
            Assert.True(player.IsPlaying);
            Assert.Equal("14 s", countdown.Controls[0].Text);
            preview.PerformClick();
            Assert.False(player.IsPlaying);
            Assert.Equal(-1, List.Items[2].ImageIndex);

            // The track's end tidies up once more after the stop.
            Gui.Call(_gui, "timerPreviewComplete_Tick", null, EventArgs.Empty);
            Assert.Equal("Preview", preview.Text);
        }

        [Fact]
        public void ChooseDestination_RefusesAFolderOnThePlayer()
        {
            _toList();
            Next.PerformClick();
            TextBox destination = Get<TextBox>("textBoxSelectedDestination");
            Label onPlayer = Get<Label>("labelSelectedIPODLocation");

            // The default destination is a fixed folder under the user's documents.
            // _checkIllegalLocation is called by name after each edit, and a path on E: shows the
            // on-player warning and disables Next.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\iRenew", destination.Text);
            destination.Text = "E:\\Music";
            Gui.Call(_gui, "_checkIllegalLocation");
            Assert.True(onPlayer.Visible);
            Assert.False(Next.Enabled);

            // The Browse button opens a folder dialog with this prompt; once the dialog is closed,
            // the E: path and its warning remain.
            string browser = Gui.CloseDialog("Browse For Folder", () => Get<Button>("buttonSelectDestinationBrowse").PerformClick());
            Assert.Contains("Select destination folder...", browser);
            Assert.True(onPlayer.Visible);

            // A folder in the temp area is not on the player, so the warning hides and Next is
            // enabled.
            destination.Text = _destination;
            Gui.Call(_gui, "_checkIllegalLocation");
            Assert.False(onPlayer.Visible);
            Assert.True(Next.Enabled);
        }

        [Fact]
        public void Recover_WritesTaggedNamesIntoSubfolders_ThenStartAgain()
        {
            _toList();
            // The first Next goes from the list to the destination panel, and the second starts
            // recovering into the test folder.
            Next.PerformClick();
            Get<TextBox>("textBoxSelectedDestination").Text = _destination;
            Next.PerformClick();
            Gui.Pump(() => Get<Panel>("panelUndeleteComplete").Visible);

            Assert.Equal("3 / 3", Get<Label>("labelUndeleteProgress").Text);
            Assert.False(Get<Label>("labelFailedCopyIndication").Visible);
            // With subfolders on by default, each track goes to artist/album/title with a
            // lowercase extension; for example, TRAK0003.M4A becomes Gamma Trio/Third Stone/Cold
            // River.m4a.
            Assert.Equal(DeviceImage.Track("TRAK0001.MP3"), File.ReadAllBytes(_destination + "/Alpha Band/First Light/Long Road.mp3"));
            Assert.Equal(DeviceImage.Track("TRAK0002.MP3"), File.ReadAllBytes(_destination + "/Beta Singers/Second Wind/Blue Morning.mp3"));
            Assert.Equal(DeviceImage.Track("TRAK0003.M4A"), File.ReadAllBytes(_destination + "/Gamma Trio/Third Stone/Cold River.m4a"));

            // Start Again returns to the welcome panel with Back disabled, and a new search finds
            // the player again.
            Get<Button>("buttonStartAgain").PerformClick();
            Assert.True(MainWindowTests.IsFront(_gui, "panelWelcome"));
            Assert.False(Get<Button>("buttonBack").Enabled);

            _toFound();
            Assert.True(Get<Panel>("panelIPODSearchFoundAlignment").Visible && Next.Enabled);
        }

        [Fact]
        public void Recover_WithPrefixesAndNoSubfolders_AddsANumberOnAClash_AndCountsATrackItCannotWrite()
        {
            _toList();
            Next.PerformClick();
            Get<TextBox>("textBoxSelectedDestination").Text = _destination;
            // Without subfolders and with both prefixes, each name becomes "artist - album -
            // title" directly in the destination folder.
            Get<CheckBox>("checkBoxCreateSubfolders").Checked = false;
            Get<CheckBox>("checkBoxPrefixWithArtist").Checked = true;
            Get<CheckBox>("checkBoxPrefixAlbum").Checked = true;
            Directory.CreateDirectory(_destination);
            // An existing file under Cold River's new name makes the wizard add _1 before the
            // extension.
            File.WriteAllText(_destination + "/Gamma Trio - Third Stone - Cold River.m4a", "");
            // A folder under Blue Morning's deleted name leaves no room to write that track.
            Directory.CreateDirectory(_destination + "/_RAK0002.MP3");

            Next.PerformClick();
            Gui.Pump(() => Get<Panel>("panelUndeleteComplete").Visible);

            Assert.Equal(DeviceImage.Track("TRAK0003.M4A"), File.ReadAllBytes(_destination + "/Gamma Trio - Third Stone - Cold River_1.m4a"));
            Assert.Equal(DeviceImage.Track("TRAK0001.MP3"), File.ReadAllBytes(_destination + "/Alpha Band - First Light - Long Road.mp3"));
            // Blue Morning cannot be written, so the failed-copy label shows, beginning with the
            // count of 1.
            Assert.True(Get<Label>("labelFailedCopyIndication").Visible);
            Assert.StartsWith("1 ", Get<Label>("labelFailedCopyIndication").Text);
        }

        [Fact]
        public void Close_UnmountsThePlayer_LogsOut_AndClosesThePlayerWindow()
        {
            _toList();
            string temp = Get<string>("_tempPath");
            Directory.CreateDirectory(temp);
            CQTWrapper player = Get<CQTWrapper>("_qtwrapper");
            // The cookie is read from the service controller's private pdwCookie field before
            // closing, so the device list can still be queried afterwards.
            uint cookie = Gui.Get<uint>(Get<IPServiceController>("_ipsc"), "pdwCookie");

            _gui.Close();

            ItunesDevices devices;
            string drive;
            // After Close, drive 1 has no letter, the device list for that cookie is null, the
            // temp folder is gone and the player window is disposed.
            new ItunesDevices().GetDriveLetter(1, out drive);
            new ItunesServiceClass().GetItunesDevices(cookie, out devices);
            Assert.Equal("", drive);
            Assert.Null(devices);
            Assert.False(Directory.Exists(temp));
            Assert.True(player.IsDisposed);
        }

        [Fact]
        public void Help_PageStandsBesideTheProgram()
        {
            // The help folder is looked up beside the assembly that holds MainGUI, not beside the
            // test assembly.
            string program = Path.GetDirectoryName(typeof(MainGUI).Assembly.Location);

            Assert.True(File.Exists(Path.Combine(program, "help", "index.html")));
        }
    }
}
