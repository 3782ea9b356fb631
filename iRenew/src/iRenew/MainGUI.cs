/*
 * Runs a six-stage wizard that finds a connected iPod, scans it for deleted music files, lets the
 * user pick and preview them, and recovers the chosen ones into a folder on the PC. _panelList
 * holds the stage panels in order and _panelIndex picks the visible one; Next and Back move the
 * index, then _selectPanelAction starts the work of the stage just entered. Slow work runs off the
 * UI thread: a background thread polls for the player, the CFRWrapper raises found and complete
 * events during the scan, and a separate thread copies files, each sending UI updates back through
 * Invoke. Scan results flow from _deletedFiles into the list view's item Tags, and the checked
 * items become the recovery list. A preview recovers one file into a temporary folder and plays it
 * through CQTWrapper for at most 15 seconds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using FRWrapper;
using PardesiServices.WinControls;
using System.Diagnostics;
using was.iRenew.mdextract;
using System.Reflection;
using was.utilities;
using was.vista;
using was.iRenew;
using System.IO;
using was.qtwrapper;
using System.Runtime.InteropServices;
using was.paws;
using Microsoft.Win32;
using iRenew.Properties;

namespace iRenew
{
    public partial class MainGUI : Form
    {
        /// <summary>
        /// System-menu command ID for the About entry that listings_Load adds and WndProc matches;
        /// 0x100 keeps the low four bits clear, which Windows uses internally in system-command
        /// values.
        /// </summary>
        private const int m_AboutID = 0X100;

        #region delegates

        /// <summary>
        /// Signatures used with Control.Invoke so worker threads and wrapper events can run their
        /// UI updates on the form's thread.
        /// </summary>
        private delegate void CallBackNoParameters();
        /// <summary>
        /// Carries the current file number and the total, as in (3, 10) for the third of ten files.
        /// </summary>
        private delegate void CallBackProgress(int value, int maximum);
        #endregion


        /// <summary>
        /// Stage panels in wizard order; a panel's position is its stage number, which
        /// buttonNext_Click, buttonBack_Click and _selectPanelAction test as plain integers 0 to 5.
        /// </summary>
        private List<Panel> _panelList;
        /// <summary>
        /// Index of the visible stage in _panelList, kept between 0 and Count - 1 by the two move
        /// methods.
        /// </summary>
        private int _panelIndex;

        /// <summary>
        /// Only files whose header passed validation; these fill the list view and give the
        /// recoverable count.
        /// </summary>
        private List<DeletedFileInformation>    _deletedFiles;
        /// <summary>
        /// Keys of the form path + "//" + name for each music file already counted, so a file
        /// reported twice during one scan is counted once.
        /// </summary>
        private List<string>                    _deletedPaths;
        /// <summary>
        /// Root of the player's volume with a trailing backslash, such as "E:\\"; null while no
        /// player is known, and set back to null at the start of each search.
        /// </summary>
        private string                          _drive;

        /// <summary>
        /// Toggle read and flipped by GetBackColor to alternate row colours.
        /// </summary>
        private bool _listRowColorBlue;
        /// <summary>
        /// Row whose icon marks the preview in progress; -1 means no row.
        /// </summary>
        private int _selectedTrackIndex = -1;

        private Rectangle topRect = Rectangle.Empty;
        private Rectangle botRect = Rectangle.Empty;
        private Rectangle lefRect = Rectangle.Empty;
        private Rectangle rigRect = Rectangle.Empty;

        /// <summary>
        /// Created with the form's handle; its found and complete events feed the scan handlers
        /// below.
        /// </summary>
        private CFRWrapper _fr;

        /// <summary>
        /// Folder recovered files are written under; starts as Documents\iRenew and then follows
        /// the destination text box.
        /// </summary>
        private string _restorePath;

        /// <summary>
        /// Current recovery thread; the loop compares itself with this field to learn whether a
        /// newer run has replaced it.
        /// </summary>
        private Thread _undeleteThread = null;

        /// <summary>
        /// Every unique music file reported, recoverable or not; _deletedFiles.Count is the
        /// recoverable part of it.
        /// </summary>
        private int _totalDeletedFilesFound;

        private CQTWrapper _qtwrapper;

        private DemoPane _demoPane;
        private bool _isDemo;

        private Protect _prt;

        /// <summary>
        /// Reset at the start of each recovery run and shown on the completion panel when not zero.
        /// </summary>
        private int _failUndeleteCount;

        #region ipod mounting variables

        /// <summary>
        /// Replaced on every pass of _findIPod; the last one created gets UnMount when the form
        /// closes.
        /// </summary>
        private IPServiceController _ipsc;

        #endregion

        /// <summary>
        /// Folder that receives a file recovered for preview; emptied before the list is filled,
        /// after each preview and on close.
        /// </summary>
        private string _tempPath;

        private Thread _deviceSearchThread = null;

        SystemMenu m_SystemMenu;

        /// <summary>
        /// Set on the UI thread by the cancel button and read by the recovery loop before each
        /// file.
        /// </summary>
        private bool _undeleteCancelled;

        /// <summary>
        /// Frame margins handed to DwmExtendFrameIntoClientArea in _fitGlass.
        /// </summary>
        private VistaApi.Margins marg;

        /// <summary>
        /// Sets the starting size to 620 by 500, wires the scan events, builds the stage list and
        /// shows the welcome panel.
        /// </summary>
        public MainGUI()
        {
            InitializeComponent();

            this.Width = 620;
            this.Height = 500;

            labelStage.Text = Properties.Resources.STAGE_Welcome;

            // The wrapper is created again in _findDeletedFiles only if this field is null.
            _fr = new CFRWrapper(this.Handle.ToInt32());
            _fr.OnDeletedFileFoundEvent += new OnDeletedFileFoundDelegate(_fr_OnDeletedFileFoundEvent);
            _fr.OnDeletedFileSearchComplete += new EventHandler(_fr_OnDeletedFileSearchComplete);

            _deletedFiles = new List<DeletedFileInformation>();
            _deletedPaths = new List<string>();
            _panelList = new List<Panel>();

            // The adding order sets the stage numbers: welcome 0, player search 1, scan 2, file
            // list 3, destination 4, recovery 5.
            _panelList.Add(panelWelcome);
            _panelList.Add(panelIPodSearch);
            _panelList.Add(panelFindDeleted);
            _panelList.Add(panelSelectFiles);
            _panelList.Add(panelSelectDetination);
            _panelList.Add(panelUndelete);

            _panelIndex = 0;

            // All stages share panelMainContainer; docking fills it and BringToFront puts this
            // panel above the others.
            panelWelcome.Dock = DockStyle.Fill;
            panelWelcome.BringToFront();

            _sizeListColumns();

            _restorePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\iRenew";

            // Without the player runtime the preview button is hidden, so the preview code below
            // only runs when QTInstalled is true.
            _qtwrapper = new CQTWrapper();
            if (!_qtwrapper.QTInstalled)
            {
                buttonPreviewDeletedTrack.Visible = false;
            }
            else
            {
                _qtwrapper.Volume = 255;
                _qtwrapper.OnTrackCompleteEvent += new TrackPlayCompleteEventHandler(_qtwrapper_OnTrackCompleteEvent);
            }
            _isDemo = false;
            // The purchase picture stays hidden because the form starts with _isDemo false.
            pictureBoxPurchase.Visible = false;

            _tempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\pudt";
        }

        /// <summary>
        /// Appends a separator and an About item to the window's system menu; if SystemMenu throws
        /// NoSystemMenuException, the About entry is simply not added.
        /// </summary>
        private void listings_Load(object sender, EventArgs e)
        {
            try
            {
                m_SystemMenu = SystemMenu.FromForm(this);
                m_SystemMenu.AppendSeparator();
                m_SystemMenu.AppendMenu(m_AboutID, iRenew.Properties.Resources.ABOUT_iRenew);
            }
            catch (NoSystemMenuException)
            {
            }
        }
        protected override void WndProc(ref Message msg)
        {

            //WM_SYSCOMMAND Notification
            if (msg.Msg == (int)WindowMessages.wmSysCommand)
            {
                // WParam holds the chosen command; only the About ID is handled here, and
                // base.WndProc still runs for every message so move, close and the rest keep
                // working.
                int nCommand = msg.WParam.ToInt32();
                if (nCommand == m_AboutID)
                {
                    About about = new About();
                    about.StartPosition = FormStartPosition.CenterParent;
                    about.ShowDialog();
                }
            }
            base.WndProc(ref msg);
        }

        #region navigation and state changes

        /// <summary>
        /// Moves one stage on unless already at the last, then resets the button states; the caller
        /// runs the new stage's work.
        /// </summary>
        private void _movePanelForward()
        {
            if (_panelIndex < _panelList.Count - 1)
            {
                _panelIndex++;
                _panelList[_panelIndex].Dock = DockStyle.Fill;
                _panelList[_panelIndex].BringToFront();

                _setbacknextButtonEnable();
            }
        }

        /// <summary>
        /// Mirror of the forward move; at stage 0 nothing changes and no refresh happens.
        /// </summary>
        private void _movePanelBackward()
        {
            if (_panelIndex > 0)
            {
                _panelIndex--;
                _panelList[_panelIndex].Dock = DockStyle.Fill;
                _panelList[_panelIndex].BringToFront();
                _setbacknextButtonEnable();
                this.Refresh();
            }
        }

        /// <summary>
        /// Next is enabled below the last stage and Back above the first; stage actions may disable
        /// Next again right after, as stages 1 and 2 do until their work succeeds.
        /// </summary>
        private void _setbacknextButtonEnable()
        {
            if (_panelIndex < _panelList.Count - 1)
            {
                buttonNext.Enabled = true;
            }
            else
            {
                buttonNext.Enabled = false;
            }

            if (_panelIndex > 0)
            {
                buttonBack.Enabled = true;
            }
            else
            {
                buttonBack.Enabled = false;
            }
        }


        /// <summary>
        /// Leaving stage 3 first stops any preview and demands at least one checked file; in demo
        /// mode the demo pane is shown instead of moving on.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (_panelIndex == 3)
            {
                if (_qtwrapper.QTInstalled && _qtwrapper.IsPlaying)
                {
                    _stopPreviewAndTidyUp();
                }

                if (listViewDeletedFiles.CheckedItems.Count == 0)
                {
                    MessageBox.Show(Properties.Resources.NO_SELECTION,Properties.Resources.NO_SELECTION_TITLE,MessageBoxButtons.OK,MessageBoxIcon.Information);
                    return;
                }

                if (_isDemo)
                {
                    _showDemoPane();
                    return;
                }
            }

            // Leaving the scan stage cancels a scan still running and disables preview until a row
            // is selected on stage 3.
            if (_panelIndex == 2)
                if (_fr != null)
                {
                    _fr.CancelDeletedFileSearch();
                    buttonPreviewDeletedTrack.Enabled = false;
                }

            _movePanelForward();
            // The index must move before _selectPanelAction reads it, or the old stage's work
            // would start again.
            _selectPanelAction();
            
            this.ActiveControl = buttonNext;
            this.Refresh();
        }
        /// <summary>
        /// Back from stage 3 stops a preview, from 4 disables preview, and from 5 cancels the
        /// running recovery, whose thread then stops before its next file.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            if (_panelIndex == 3)
            {
                if (_qtwrapper.QTInstalled && _qtwrapper.IsPlaying)
                {
                    _stopPreviewAndTidyUp();
                }
            }
            if (_panelIndex == 4)
            {
                buttonPreviewDeletedTrack.Enabled = false;
            }
            if (_panelIndex == 5)
            {
                buttonUndeleteCancel_Click(this, new EventArgs());
            }

            // Going back re-runs the earlier stage's action, so returning to stage 2 starts a
            // fresh scan and returning to stage 1 a fresh player search.
            _movePanelBackward();
            _selectPanelAction();
        }

        /// <summary>
        /// Runs on each arrival at a stage. Stages 1 and 2 disable Next until their background work
        /// succeeds; stage 2 also arms the five-second lock check.
        /// </summary>
        private void _selectPanelAction()
        {
            switch (_panelIndex)
            {
                case 0:
                    labelStage.Text = Resources.STAGE_Welcome;
                    break;
                case 1:
                    buttonNext.Enabled = false;
                    labelStage.Text = Resources.STAGE_FindIPod;
                    _startIPodSearch();
                    break;
                case 2:
                    buttonNext.Enabled = false;
                    timerITunesLockCheck.Enabled = true;
                    labelStage.Text = Resources.STAGE_FindFiles;
                    _findDeletedFiles();
                    break;
                case 3:
                    labelStage.Text = Resources.STAGE_ListFile;
                    _populateDeletedFilesList();
                    break;
                case 4:
                    labelStage.Text = Resources.STAGE_SelectDestination;
                    _initaiteSelectFolderPane();
                    break;
                case 5:
                    labelStage.Text = Resources.STAGE_Undelete;
                    _undeleteSelectedFiles();
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Splits the list width evenly: a 600-pixel list with three columns gives each 200. Called
        /// on resize and after each fill.
        /// </summary>
        private void _sizeListColumns()
        {
            int colSize = listViewDeletedFiles.Width / listViewDeletedFiles.Columns.Count;
            foreach (ColumnHeader ch in listViewDeletedFiles.Columns)
            {
                ch.Width = colSize;
            }
        }

        #region pictureboxes

        private void pictureBoxHelp_MouseEnter(object sender, EventArgs e)
        {
            pictureBoxHelp.Image = Resources.button_help_on;
        }

        private void pictureBoxHelp_MouseLeave(object sender, EventArgs e)
        {
            pictureBoxHelp.Image = Resources.button_help_off;
        }

        private void pictureBoxPurchase_MouseEnter(object sender, EventArgs e)
        {
            pictureBoxPurchase.Image = Resources.button_purchase_on;
        }

        private void pictureBoxPurchase_MouseLeave(object sender, EventArgs e)
        {
            pictureBoxPurchase.Image = Resources.button_purchase_off;
        }

        /// <summary>
        /// The purchase picture toggles the demo pane: a second click hides it again.
        /// </summary>
        private void pictureBoxPurchase_Click(object sender, EventArgs e)
        {
            if(_isShowingDemoPane())
            {
                _hideDemoPane();
                return;
            }
            _showDemoPane();
        }

        private void pictureBoxHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string assemPath = "";

                assemPath = Assembly.GetExecutingAssembly().Location;
                // Cuts the path at its last backslash, so "C:\\Prog\\iRenew.exe" becomes
                // "C:\\Prog\\help\\index.html", opened with the shell's default handler.
                assemPath = assemPath.Substring(0, assemPath.LastIndexOf("\\")) + "\\help\\";
                assemPath += "index.html";

                Process.Start(assemPath);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Search iPod

        /// <summary>
        /// Shows the searching panel and starts a fresh search thread each time stage 1 is entered.
        /// </summary>
        private void _startIPodSearch()
        {
            panelIPODSearchSearching.Visible = true;
            panelIPODSearchFoundAlignment.Visible = false;
            // The player is looked for again each time this stage starts.
            _drive = null;
            _deviceSearchThread = new Thread(new ThreadStart(_findIPod));
            _deviceSearchThread.Priority = ThreadPriority.Normal;
            _deviceSearchThread.Name = "iPodFind Thread";
            // A background thread, so that closing the window before a player is found ends the
            // program.
            _deviceSearchThread.IsBackground = true;

            _deviceSearchThread.Start();
        }

        /// <summary>
        /// Polls until a player is found, first through the service controller's mount and
        /// otherwise by scanning ready removable drives other than A and B for an iPod_Control
        /// folder. A normal pass waits 1.5 seconds in the try and 1.5 more in finally, about 3
        /// seconds in all; a thrown error skips to the finally wait and the loop tries again.
        /// </summary>
        private void _findIPod()
        {
            while (_drive == null)
            {
                try
                {
                    _ipsc = new IPServiceController();

                    if (_ipsc.Initialise())
                    {
                        // A returned letter such as "E" becomes "E:\\"; null or empty means the
                        // pass ends without a drive.
                        string driveAssignment = _ipsc.Mount();

                        if (driveAssignment != null && driveAssignment != "")
                        {
                            _drive = driveAssignment + ":\\";
                            Console.WriteLine("iPod on " + _drive + ". IPS");
                            _invokeIPodFound();
                            break;
                        }
                    }
                    else
                    {
                        DriveInfo[] drives = DriveInfo.GetDrives();
                        foreach (DriveInfo di in drives)
                        {
                            string drivePath = di.Name;
                            if (drivePath.ToLower() == "a:\\" || drivePath.ToLower() == "b:\\")
                            {
                                continue;
                            }
                            if (di.DriveType == DriveType.Removable &&
                                di.IsReady)
                            {
                                // Drive names look like "E:\\", so this tests for
                                // "E:\\iPod_Control" after stripping any @ and quote characters.
                                if (Directory.Exists(drivePath.Replace("@", "").Replace("\"", "") + "iPod_Control"))
                                {
                                    _drive = drivePath;
                                    Console.WriteLine("iPod on " + _drive + ". DriveScan");
                                    _invokeIPodFound();
                                    // Leaves only the drive loop; the while then ends because
                                    // _drive is set.
                                    break;
                                }
                            }
                        }
                    }
                    Thread.Sleep(1500);
                }
                catch (Exception)
                {
                }
                finally
                {
                    Thread.Sleep(1500);
                }
            }
        }


        /// <summary>
        /// Called from the search thread, so the UI update goes through Invoke, which blocks that
        /// thread until the update has run.
        /// </summary>
        private void _invokeIPodFound()
        {
            if (this.InvokeRequired)
            {
                CallBackNoParameters d = new CallBackNoParameters(_IPodFound);
                this.Invoke(d);
            }
            else
            {
                _IPodFound();
            }
        }

        /// <summary>
        /// Swaps to the found message and enables Next, the only way stage 1 lets the user go on.
        /// </summary>
        private void _IPodFound()
        {
            panelIPODSearchFoundAlignment.Visible = true;
            panelIPODSearchSearching.Visible = false;
            buttonNext.Enabled = true;
        }

        #endregion

        #region find files

        /// <summary>
        /// Clears earlier results, then starts the scan on the drive letter alone: "E:\\" becomes
        /// "E". Results arrive through the two wrapper events.
        /// </summary>
        private void _findDeletedFiles()
        {
            panelFindDeletedCompleted.Visible = false;
            panelFindDeletedProgress.Visible = true;

            progressBarFindDeleted.Style = ProgressBarStyle.Marquee;
            buttonFindDeletedFilesCancel.Text = Resources.CANCEL;

            _resetFindFileParameters();
            if (_fr == null)
            {
                _fr = new CFRWrapper(this.Handle.ToInt32());
            }
            if (_drive == null || _drive == "")
            {
                Console.WriteLine("_drive is not populated");
            }
            _fr.StartDeletedFileSearch(_drive.Replace(":\\", ""));
        }


        
        /// <summary>
        /// Completion may arrive off the UI thread, so the panel swap is marshalled when needed.
        /// </summary>
        private void _fr_OnDeletedFileSearchComplete(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                CallBackNoParameters d = new CallBackNoParameters(_deletedFilesSearchCompleted);
                this.Invoke(d);
            }
            else
            {
                _deletedFilesSearchCompleted();
            }
        }

        /// <summary>
        /// Handles each file the scan reports. Only paths containing ipod_control\music in any
        /// case, or empty paths, pass, and each is counted once by its path//name key. A file joins
        /// _deletedFiles only if its first 2000 header bytes validate for its type; tags are then
        /// read from a larger prefix.
        /// </summary>
        private void _fr_OnDeletedFileFoundEvent(object sender, DeletedFileFoundEventArgs dffea)
        {
            if (dffea.FileDetails.FilePath.ToLower().Contains("ipod_control\\music") || dffea.FileDetails.FilePath.Equals(""))
            {
                if (_deletedPaths.Contains(dffea.FileDetails.FilePath + "//" + dffea.FileDetails.FileName))
                    return;

                EFileTypes fileType = _determineFileType(dffea.FileDetails.FileName);
                if (fileType == EFileTypes.UNKNOWN)
                {
                    return;
                }
                // The key is recorded before the header checks, so a file that fails validation
                // still counts in the total and is not examined again if reported twice.
                _deletedPaths.Add(dffea.FileDetails.FilePath + "//" + dffea.FileDetails.FileName);
                _totalDeletedFilesFound++;

                DeletedFileInformation dfileInfo = new DeletedFileInformation();
                dfileInfo.DFD = dffea.FileDetails;

                string header = "";

                if (_fr.FetchFileHeader(dffea.FileDetails.Id, 2000, out header) &&
                    MDExtract.IsValidHeader(header, fileType))
                {
                    dfileInfo.Recoverability = true;

                    // Prefix read for tags: 900000 bytes for M4A-type files and 90000 for MP3; a
                    // smaller file is read to one byte short of its size, so a 50000-byte MP3
                    // reads 49999.
                    int maxSize = 90000;
                    switch (fileType)
                    {
                        case EFileTypes.M4A:
                            maxSize = 900000;
                            break;
                        case EFileTypes.MP3:
                            maxSize = 90000;
                            break;
                    }

                    if (maxSize > dffea.FileDetails.FileSize)
                    {
                        maxSize = dffea.FileDetails.FileSize - 1;
                    }

                    // A null result skips tag extraction and leaves FMD null, so the file is
                    // listed by its deleted name.
                    Byte[] bytes = _fr.FetchFileHeaderWithBytes(dffea.FileDetails.Id, maxSize, out header);

                    if (bytes != null)
                    {

                        FileMetaData fmd = MDExtract.ExtractMetaData(ref bytes, fileType);
                        if (fmd != null)
                        {
                            dfileInfo.FMD = fmd;
                        }
                    }
                }

                // Empty album or artist tags get localised placeholders, so list columns and
                // folder names show a word rather than a blank.
                if (dfileInfo.FMD != null)
                {
                    if (dfileInfo.FMD.Album == "")
                        dfileInfo.FMD.Album = Properties.Resources.UNKNOWN_ALBUM;
                    if (dfileInfo.FMD.Artist == "")
                        dfileInfo.FMD.Artist = Resources.UNKNOWN_ARTIST;
                }

                if (dfileInfo.Recoverability)
                {
                    _deletedFiles.Add(dfileInfo);
                }

                // The count update is marshalled when the event comes from another thread; any
                // Invoke failure is ignored and the scan goes on.
                if (this.InvokeRequired)
                {
                    try
                    {
                        CallBackNoParameters d = new CallBackNoParameters(_updateFoundCount);
                        if (d != null)
                        {
                            this.Invoke(d);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    _updateFoundCount();
                }
            }
        }

        /// <summary>
        /// The suffix match is case-insensitive and needs no dot. m4a, m4p and m4v map to M4A; mp3
        /// and every other name map to MP3.
        /// </summary>
        private EFileTypes _determineFileType(string fileName)
        {
            if (fileName.ToLower().EndsWith("m4a") ||
                fileName.ToLower().EndsWith("m4p") ||
                fileName.ToLower().EndsWith("m4v"))
            {
                return EFileTypes.M4A;
            }
            else if (fileName.ToLower().EndsWith("mp3"))
            {
                return EFileTypes.MP3;
            }

            return EFileTypes.MP3;
        }

        /// <summary>
        /// Shows the recoverable count beside the total found, e.g. 12 and 15 when three headers
        /// failed validation.
        /// </summary>
        private void _updateFoundCount()
        {
            labelFindDeletedCount.Text = _deletedFiles.Count.ToString();
            labelFilesDeletedTotalFound.Text = _totalDeletedFilesFound.ToString();
            this.Refresh();
        }

        /// <summary>
        /// Stops the lock check, then shows either the none-found text or the continue text; Next
        /// is enabled only when at least one recoverable file exists.
        /// </summary>
        private void _deletedFilesSearchCompleted()
        {
            timerITunesLockCheck.Enabled = false;
            if (_deletedFiles.Count == 0)
            {
                labelFoundDeletedNoneFound.Visible = true;
                labelFoundDeleted3.Visible = false;
            }
            else
            {
                labelFoundDeletedNoneFound.Visible = false;
                labelFoundDeleted3.Visible = true;
                buttonNext.Enabled = true;
            }

            panelFindDeletedProgress.Visible = false;
            panelFindDeletedCompleted.Visible = true;
        }

        /// <summary>
        /// Clears both counters and both lists so a restarted scan starts from zero and its
        /// duplicate keys do not reject files seen in the previous run.
        /// </summary>
        private void _resetFindFileParameters()
        {
            labelFindDeletedCount.Text = "";
            labelFilesDeletedTotalFound.Text = "";
            _totalDeletedFilesFound = 0;
            _deletedFiles.Clear();
            _deletedPaths.Clear();
        }

        /// <summary>
        /// One button toggles: while a scan runs it cancels, stops the lock check, clears the
        /// results and relabels itself Restart; otherwise it relabels to Cancel, re-arms the lock
        /// check and starts a new scan.
        /// </summary>
        private void buttonFindDeletedFilesCancel_Click(object sender, EventArgs e)
        {
            if (_fr != null && _fr.IsSearching)
            {
                _fr.CancelDeletedFileSearch();
                timerITunesLockCheck.Enabled = false;

                progressBarFindDeleted.Value = 0;
                progressBarFindDeleted.Style = ProgressBarStyle.Blocks;

                _resetFindFileParameters();
                buttonFindDeletedFilesCancel.Text = Resources.RESTART;
            }
            else
            {
                buttonFindDeletedFilesCancel.Text = Resources.CANCEL;
                timerITunesLockCheck.Enabled = true;
                _findDeletedFiles();
            }
        }
        #endregion

        #region populate list

        /// <summary>
        /// Rebuilds the list from _deletedFiles each time stage 3 is entered, with every row
        /// checked.
        /// </summary>
        private void _populateDeletedFilesList()
        {
            try
            {
                // Removes any preview file left in the temporary folder; a missing folder throws,
                // which is ignored.
                Directory.Delete(_tempPath, true);
            }
            catch (Exception)
            {
            }
            
            listViewDeletedFiles.Items.Clear();
            foreach (DeletedFileInformation dfileInfo in _deletedFiles)
            {
                ListViewItem lvItem;

                // The title tag is used when present, otherwise the deleted file name; without
                // tags the artist and album columns stay empty.
                if (dfileInfo.FMD == null || dfileInfo.FMD.Name == "")
                {
                    lvItem = new ListViewItem(dfileInfo.DFD.FileName);
                }
                else
                {
                    lvItem = new ListViewItem(dfileInfo.FMD.Name);
                }
                lvItem.Checked = true;

                if (dfileInfo.FMD != null)
                {
                    lvItem.SubItems.Add(dfileInfo.FMD.Artist);
                    lvItem.SubItems.Add(dfileInfo.FMD.Album);
                }

                // Tag carries the DeletedFileInformation that preview and recovery read back from
                // the row.
                lvItem.Tag = dfileInfo;
                listViewDeletedFiles.Items.Add(lvItem);
            }

            labelViewDeletedCount.Text = listViewDeletedFiles.Items.Count.ToString() + " " + Resources.X_FILES_AVAILABLE;
            _sizeListColumns();
            // The list starts sorted by the first column, then is recoloured because colours
            // follow row position.
            listViewDeletedFiles.ListViewItemSorter = new PUNListViewSorter(0, listViewDeletedFiles.Columns[0].Text);
            listViewDeletedFiles.Sort();

            _colorizeSongList();
            this.Refresh();
        }

        /// <summary>
        /// Re-sorts by the clicked column, passing its index and header text to the sorter, then
        /// recolours the rows in their new order.
        /// </summary>
        private void listViewDeletedFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            listViewDeletedFiles.ListViewItemSorter = new PUNListViewSorter(e.Column, listViewDeletedFiles.Columns[e.Column].Text);
            listViewDeletedFiles.Sort();

            _colorizeSongList();

        }

        /// <summary>
        /// Restarting the toggle at false makes the first row AliceBlue, the second White, the
        /// third AliceBlue, and so on.
        /// </summary>
        private void _colorizeSongList()
        {
            _listRowColorBlue = false;
            foreach (ListViewItem lv in listViewDeletedFiles.Items)
            {
                lv.BackColor = GetBackColor();
            }
        }

        private Color GetBackColor()
        {
            _listRowColorBlue = !_listRowColorBlue;
            if (_listRowColorBlue)
                return Color.AliceBlue;
            else
                return Color.White;
        }


        #endregion

        #region quietime 

        /// <summary>
        /// When nothing plays and a row is selected, recovers that file into _tempPath and plays
        /// it; otherwise the same button stops the preview.
        /// </summary>
        private void buttonPreviewDeletedTrack_Click(object sender, EventArgs e)
        {
            if (!_qtwrapper.IsPlaying && listViewDeletedFiles.SelectedItems.Count > 0)
            {
                string fileName = "";
                // Finds the file name by matching the selected row's Id in _deletedFiles; no match
                // means no preview.
                foreach (DeletedFileInformation dfileInfo in _deletedFiles)
                {
                    if (dfileInfo.DFD.Id == ((DeletedFileInformation)listViewDeletedFiles.SelectedItems[0].Tag).DFD.Id)
                    {
                        fileName = dfileInfo.DFD.FileName;
                        break;
                    }
                }

                if(fileName=="")
                    return;

                buttonPreviewDeletedTrack.Text = Resources.WORKING;
                this.Refresh();
                this.Cursor = Cursors.WaitCursor;
                // The playlist path below assumes the file lands in _tempPath under its deleted
                // name.
                if (_fr.RecoverFile(((DeletedFileInformation)listViewDeletedFiles.SelectedItems[0].Tag).DFD.Id, _tempPath))
                {
                    this.Cursor = Cursors.Default;
                    _qtwrapper.AddTrackToPlayList(_tempPath + "\\" + fileName);
                    _qtwrapper.SkipNext();

                    // Image 0 is the only image in imageList1; _selectedTrackIndex remembers the
                    // row so the icon can be cleared later.
                    listViewDeletedFiles.SelectedItems[0].ImageIndex = 0;
                    _selectedTrackIndex = listViewDeletedFiles.SelectedItems[0].Index;
                
                    countdownControl1.Visible = true;
                    countdownControl1.Start();

                    buttonPreviewDeletedTrack.Image = Resources.Stop_Play_16_n_g;
                    buttonPreviewDeletedTrack.Text = Resources.STOP;
                    // The 15000 ms timer caps a preview at 15 seconds; a track that ends sooner is
                    // tidied through the completion event instead.
                    timerPreview.Enabled = true;
                }
            }
            else
            {
                _stopPreviewAndTidyUp();
            }
        }

        /// <summary>
        /// Shared stop path for the button, both timers, Next and Back. The row index is
        /// range-checked because the list may have been rebuilt since playback started.
        /// </summary>
        private void _stopPreviewAndTidyUp()
        {
            _qtwrapper.Stop();
            _qtwrapper.ClearPlayList();
        
            buttonPreviewDeletedTrack.Image = Resources.Musical_Note_1_16_n_g;
            buttonPreviewDeletedTrack.Text = Resources.PREVIEW;

            timerPreview.Enabled = false;
            if (_selectedTrackIndex >= 0 && _selectedTrackIndex < listViewDeletedFiles.Items.Count)
            {
                listViewDeletedFiles.Items[_selectedTrackIndex].ImageIndex = -1;
            }

            countdownControl1.Visible = false;
            countdownControl1.Stop();
            this.Refresh();
            // The folder is already gone when both the preview timer and the track end have
            // tidied up, and may be held by the player; either error is ignored.
            try
            {
                Directory.Delete(_tempPath, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Preview is possible only while a row is selected.
        /// </summary>
        private void listViewDeletedFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewDeletedFiles.SelectedItems.Count > 0)
            {
                buttonPreviewDeletedTrack.Enabled = true;                
            }
            else
            {
                buttonPreviewDeletedTrack.Enabled = false;                
            }
        }

        /// <summary>
        /// Defers the tidy-up by 300 ms through a Forms timer, so _stopPreviewAndTidyUp runs in the
        /// tick on the form's thread.
        /// </summary>
        private void _qtwrapper_OnTrackCompleteEvent(object sender, bool status)
        {
           timerPreviewComplete.Enabled=true;
        }

        /// <summary>
        /// Each timer disables itself first so the tidy-up runs once per arming.
        /// </summary>
        private void timerPreviewComplete_Tick(object sender, EventArgs e)
        {
            timerPreviewComplete.Enabled = false;
            _stopPreviewAndTidyUp();
        }
        private void timerPreview_Tick(object sender, EventArgs e)
        {
            timerPreview.Enabled = false;
            _stopPreviewAndTidyUp();
        }
        #endregion
        #region Select destination

        /// <summary>
        /// Shows the current _restorePath; the TextChanged handler keeps the two in step
        /// afterwards.
        /// </summary>
        private void _initaiteSelectFolderPane()
        {
            textBoxSelectedDestination.Text = _restorePath;
            this.Refresh();
        }

        private void textBoxSelectedDestination_TextChanged(object sender, EventArgs e)
        {
            _restorePath = textBoxSelectedDestination.Text;
        }

        /// <summary>
        /// A chosen folder gets \iRenew appended, so picking D:\Music gives D:\Music\iRenew. The
        /// location check runs even when the dialog is cancelled.
        /// </summary>
        private void buttonSelectDestinationBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowser fBrowser = new FolderBrowser();
            fBrowser.Title = "Select destination folder...";
 
            DialogResult dr = fBrowser.ShowDialog();
            if (dr == DialogResult.OK)
            {
                textBoxSelectedDestination.Text = fBrowser.DirectoryPath + "\\iRenew";
                _restorePath = fBrowser.DirectoryPath + "\\iRenew";
            }
            _checkIllegalLocation();
        }

        /// <summary>
        /// Keeps recovery off the player itself: with _drive "E:\\", a target beginning "e:\\" in
        /// any case shows the red warning and disables Next.
        /// </summary>
        private void _checkIllegalLocation()
        {
            if (textBoxSelectedDestination.Text.ToLower().StartsWith(_drive.ToLower()))
            {
                labelSelectedIPODLocation.Visible = true;
                buttonNext.Enabled = false;
            }
            else
            {
                labelSelectedIPODLocation.Visible = false;
                buttonNext.Enabled = true;
            }
        }


        #endregion
        #region undelete

        /// <summary>
        /// Copies the checked rows' Tags on the UI thread, so later checkbox changes do not reach a
        /// running recovery, then starts the copy thread.
        /// </summary>
        private void _undeleteSelectedFiles()
        {
            panelUndeleteProgress.Visible = true;
            panelUndeleteComplete.Visible = false;
            this.Refresh();

            List<DeletedFileInformation> undeleteList = new List<DeletedFileInformation>();
            foreach (ListViewItem lvItem in listViewDeletedFiles.CheckedItems)
            {
                undeleteList.Add((DeletedFileInformation)lvItem.Tag);
            }
            progressBarUndelete.Maximum = undeleteList.Count;
            progressBarUndelete.Value = 0;
            buttonUndeleteCancel.Visible = true;
            // A recovery left by Back stops before its next file, as it is no longer
            // _undeleteThread, even if it clears the cancel flag. The new one waits for it to end,
            // so two never recover at once.
            Thread previousThread = _undeleteThread;
            _undeleteThread = new Thread(delegate(object list)
            {
                if (previousThread != null)
                    previousThread.Join();
                _undeleteLoop(list);
            });
            _undeleteThread.Name = "iRenew : UndeleteLoop Thread";
            _undeleteThread.Start(undeleteList);
        }

        /// <summary>
        /// Worker body. For each file it reports progress, builds the folder, recovers the file,
        /// then renames it; an error in one file only adds to the fail count and the loop moves on.
        /// </summary>
        private void _undeleteLoop(object undeleteList)
        {
            List<DeletedFileInformation> dfiList = (List<DeletedFileInformation>)undeleteList;

            int ctr = 0;

            _failUndeleteCount = 0;
            _undeleteCancelled = false;

            foreach (DeletedFileInformation dfi in dfiList)
            {
                // A run replaced by a newer one finds another thread in _undeleteThread and stops
                // here.
                if (_undeleteCancelled || _undeleteThread != Thread.CurrentThread)
                {
                    break;
                }
                
                try
                {
                    // ctr counts files attempted, so progress advances even for files that later
                    // fail.
                    ctr++;
                    if (this.InvokeRequired)
                    {
                        CallBackProgress cbProg = new CallBackProgress(_undeleteProgress);
                        this.Invoke(cbProg, new object[] { ctr, dfiList.Count });
                    }
                    else
                    {
                        _undeleteProgress(ctr, dfiList.Count);
                    }


                    string path = _restorePath + "\\";
                    string artist = "";
                    string album = "";
                    if (dfi.FMD != null)
                    {
                        artist = dfi.FMD.Artist;
                        album = dfi.FMD.Album;
                        // Artist and album go through RemoveIllegalChars before becoming folder
                        // and file name parts.
                        Utilities.RemoveIllegalChars(ref artist);
                        Utilities.RemoveIllegalChars(ref album);
                    }
                    else
                    {
                        artist = Resources.UNKNOWN;
                        album = Resources.UNKNOWN;
                    }
                    // With subfolders on, D:\Out\ becomes D:\Out\Artist\Album\.
                    if (checkBoxCreateSubfolders.Checked)
                    {
                        path = path + artist + "\\" + album + "\\";
                    }

                    // CreateDirectory succeeds when the folder already exists, so files of one
                    // album share it.
                    Directory.CreateDirectory(path);
                    // The file is first recovered into the target folder under its deleted name.
                    // It is then renamed to the tag-based name below. A file that cannot be
                    // recovered counts as failed.
                    if (!_fr.RecoverFile(dfi.DFD.Id, path))
                    {
                        _failUndeleteCount++;
                        continue;
                    }

                    // The extension comes from the last period and is lowered, so "Track.MP3"
                    // gives ".mp3"; a name with no period, or with its only period first, gets
                    // none.
                    string extenstion = "";
                    int lastPeriod = dfi.DFD.FileName.LastIndexOf('.');
                    if (lastPeriod > 0)
                    {
                        extenstion = dfi.DFD.FileName.Substring(lastPeriod).ToLower();
                    }

                    string targetPath = path;

                    // Prefixes build names like "Artist - Album - Title"; each part is added only
                    // if its box is checked.
                    if (checkBoxPrefixWithArtist.Checked)
                    {
                        targetPath = targetPath + artist + " - ";
                    }

                    if (checkBoxPrefixAlbum.Checked)
                    {
                        targetPath = targetPath + album + " - ";
                    }


                    if (dfi.FMD != null)
                    {
                        string name = dfi.FMD.Name;
                        Utilities.RemoveIllegalChars(ref name);
                        targetPath = targetPath + name;
                    }
                    else
                    {
                        // The deleted name without its extension, which is added below.
                        string file = lastPeriod > 0 ? dfi.DFD.FileName.Substring(0, lastPeriod) : dfi.DFD.FileName;
                        Utilities.RemoveIllegalChars(ref file);
                        targetPath = targetPath + file;
                    }

                    // If "Title.mp3" exists, "Title_1.mp3", "Title_2.mp3" and so on are tried
                    // until a free name is found, so no file is overwritten.
                    if (File.Exists(targetPath + extenstion))
                    {
                        int count = 1;
                        while (File.Exists(targetPath + "_" + count.ToString() + extenstion))
                        {
                            count++;
                        }

                        targetPath = targetPath + "_" + count.ToString();
                    }
                    targetPath = targetPath + extenstion;


                    if (!File.Exists(path))
                    {
                        try
                        {
                            // A failed rename is logged and counts as failed.
                            File.Move(path + "\\" + dfi.DFD.FileName, targetPath);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("fail"+ ex.ToString() + "\r\n" + path + "\\" + dfi.DFD.FileName + " to \r\n" + path);
                            _failUndeleteCount++;
                        }
                    }
                }
                catch (Exception)
                {
                    _failUndeleteCount++;
                }
            }

            // A cancelled or replaced run never shows the completion panel. The progress panel
            // stays with the cancelled text.
            if (!_undeleteCancelled && _undeleteThread == Thread.CurrentThread)
            {
                if (this.InvokeRequired)
                {
                    CallBackNoParameters cbNP = new CallBackNoParameters(_undeleteCompleted);
                    this.Invoke(cbNP);
                }
                else
                {
                    _undeleteCompleted();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread and shows text such as "3 / 10".
        /// </summary>
        private void _undeleteProgress(int value, int maxval)
        {
            progressBarUndelete.Maximum = maxval;
            progressBarUndelete.Value = value;
            labelUndeleteProgress.Text = value.ToString() + " / " + maxval.ToString();
        }

        /// <summary>
        /// Also called by Back from stage 5. It only sets the flag; the worker sees it before its
        /// next file, so a file already being copied still finishes.
        /// </summary>
        private void buttonUndeleteCancel_Click(object sender, EventArgs e)
        {
            labelUndeleteProgress.Text = Resources.UNDELETE_CANCELLED;
            _undeleteCancelled = true;
            progressBarUndelete.Value = 0;
            buttonUndeleteCancel.Visible = false;
        }

        /// <summary>
        /// Shows the final panel; with failures the red label reads the count followed by the
        /// failed text, e.g. "2 " plus FAILED_TO_COPY.
        /// </summary>
        private void _undeleteCompleted()
        {
            panelUndeleteProgress.Visible = false;
            panelUndeleteComplete.Visible = true;
            labelStage.Text = Resources.STAGE_FINISHED;

            if (_failUndeleteCount != 0)
            {
                labelFailedCopyIndication.Visible = true;
                labelFailedCopyIndication.Text = _failUndeleteCount.ToString() + " " + Resources.FAILED_TO_COPY;
            }
            else
            {
                labelFailedCopyIndication.Visible = false;
            }
        }

        /// <summary>
        /// Checked rows are what _undeleteSelectedFiles collects, so this selects every file for
        /// recovery.
        /// </summary>
        private void linkLabelSelectedFileCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvItem in listViewDeletedFiles.Items)
            {
                lvItem.Checked = true;
            }
        }

        private void linkLabelSelectedFileUncheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvItem in listViewDeletedFiles.Items)
            {
                lvItem.Checked = false;
            }
        }

        /// <summary>
        /// Opens Explorer at _restorePath, quoted so a path with spaces stays one argument; errors
        /// are only written to the console.
        /// </summary>
        private void buttonBrowseToRecovered_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("explorer", "\"" + _restorePath + "\"");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Returns to the welcome stage without running a stage action; the lists are left as they
        /// are, and the next search and scan reset them.
        /// </summary>
        private void buttonStartAgain_Click(object sender, EventArgs e)
        {
            _panelIndex = 0;
            _panelList[_panelIndex].Dock = DockStyle.Fill;
            _panelList[_panelIndex].BringToFront();
            buttonBack.Enabled = false;
            buttonNext.Enabled = true;

            labelStage.Text = Resources.STAGE_Welcome;
            this.ActiveControl = buttonNext;

            this.Refresh();
        }
        #endregion

        #region demo mode
        
        /// <summary>
        /// Raises the demo pane and hides Back and Next, so the wizard cannot move while it shows.
        /// </summary>
        void _showDemoPane()
        {
            _demoPane.BringToFront();
            _demoPane.Visible = true;
            buttonBack.Visible = false;
            buttonNext.Visible = false;
        }

        /// <summary>
        /// Does nothing when no demo pane exists; otherwise restores the navigation buttons.
        /// </summary>
        void _hideDemoPane()
        {
            if (_demoPane == null)
            {
                return;
            }
            _demoPane.SendToBack();
            _demoPane.Visible = false;
            buttonBack.Visible = true;
            buttonNext.Visible = true;
        }

        /// <summary>
        /// A successful registration leaves demo mode, hides the purchase picture, restores the
        /// title and shows the thanks dialog modally.
        /// </summary>
        void _demoPane_OnRegistered(object sender, ProductRegisteredEventArgs prea)
        {
            if (prea.RegOK)
            {
                pictureBoxPurchase.Visible = false;
                _hideDemoPane();

                _isDemo = false;
                this.Text = Resources.PRODUCT_TITLE;

                Thanks thankyou = new Thanks();
                thankyou.StartPosition = FormStartPosition.CenterParent;
                thankyou.ShowDialog();
            }
        }

        void _demoPane_OnDemoPaneClose(object sender, EventArgs e)
        {
            _hideDemoPane();
        }

        /// <summary>
        /// False when no demo pane exists, so the purchase click then shows it.
        /// </summary>
        bool _isShowingDemoPane()
        {
            if (_demoPane == null)
            {
                return false;
            }
            return _demoPane.Visible;
        }
        #endregion

        /// <summary>
        /// Runs every 5 seconds while armed and does nothing before a drive is known. If the lock
        /// file appears, the scan is cancelled and the counts cleared; once it is gone and no scan
        /// runs, a new scan starts.
        /// </summary>
        private void timerITunesLockCheck_Tick(object sender, EventArgs e)
        {
            if (_drive == null || _drive == "")
                return;

            if (_iTunesLockPresent())
            {
                labelFindDeletedITunesLock.Visible = true;
                labelFindDeletedCount.Text = "";
                labelFilesDeletedTotalFound.Text = "";

                if (_fr != null && _fr.IsSearching)
                {
                    _fr.CancelDeletedFileSearch();
                }
            }
            else
            {
                if (_fr != null && !_fr.IsSearching && _drive != null)
                {
                    _findDeletedFiles();
                }

                labelFindDeletedITunesLock.Visible = false;
            }
        }

        /// <summary>
        /// Looks for a path such as E:\iPod_Control\iTunes\iTunesLock; any error counts as no lock.
        /// </summary>
        private bool _iTunesLockPresent()
        {
            try
            {
                if (_drive != null && _drive != "")
                    return File.Exists(_drive + "iPod_Control" + "\\iTunes\\iTunesLock");

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// DWM composition exists only from Windows version 6, so older systems return false
        /// without the call.
        /// </summary>
        private bool _isGlassEnabled()
        {
            if (Environment.OSVersion.Version.Major < 6)
                return false;

            bool enabled = false;
            VistaApi.DwmIsCompositionEnabled(ref enabled);
            return enabled;
        }

        /// <summary>
        /// Extends the window frame down by the top panel's height; black areas inside an extended
        /// frame show the glass, hence the black background and no image.
        /// </summary>
        private void _fitGlass()
        {
            if (!_isGlassEnabled())
                return;

            marg.Top = panelTopPanel.Height;
            marg.Left = 0;
            marg.Right = 0;
            marg.Bottom = 0;

            panelTopPanel.BackgroundImage = null;
            panelTopPanel.BackColor = Color.Black;
            VistaApi.DwmExtendFrameIntoClientArea(this.Handle, ref marg);
        }


        /// <summary>
        /// Keeps the columns evenly split when the window size changes.
        /// </summary>
        private void MainGUI_Resize(object sender, EventArgs e)
        {
            _sizeListColumns();
        }

        /// <summary>
        /// On close, cancels a running scan, deletes the preview folder, calls UnMount on the last
        /// service controller if one was created, and closes the player wrapper.
        /// </summary>
        private void MainGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_fr != null && _fr.IsSearching)
            {
                _fr.CancelDeletedFileSearch();
            }

            try
            {
                Directory.Delete(_tempPath, true);
            }
            catch (Exception)
            {
            }

            if (_ipsc != null)
            {
                _ipsc.UnMount();
            }
            if (_qtwrapper != null)
            {
                _qtwrapper.Close();
            }
        }

    }
}
