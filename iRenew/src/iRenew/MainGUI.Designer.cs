namespace iRenew
{
    partial class MainGUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainGUI));
            this.panelTopPanel = new System.Windows.Forms.Panel();
            this.pictureBoxPurchase = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.labelStage = new System.Windows.Forms.Label();
            this.pictureBoxStage = new System.Windows.Forms.PictureBox();
            this.panelMainContainer = new System.Windows.Forms.Panel();
            this.panelSelectDetination = new System.Windows.Forms.Panel();
            this.labelSelectedIPODLocation = new System.Windows.Forms.Label();
            this.checkBoxPrefixAlbum = new System.Windows.Forms.CheckBox();
            this.checkBoxPrefixWithArtist = new System.Windows.Forms.CheckBox();
            this.checkBoxCreateSubfolders = new System.Windows.Forms.CheckBox();
            this.pictureBoxFolder = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSelectDestinationBrowse = new System.Windows.Forms.Button();
            this.textBoxSelectedDestination = new System.Windows.Forms.TextBox();
            this.labelSelectDestination1 = new System.Windows.Forms.Label();
            this.panelUndelete = new System.Windows.Forms.Panel();
            this.panelUndeleteProgress = new System.Windows.Forms.Panel();
            this.buttonUndeleteCancel = new System.Windows.Forms.Button();
            this.labelUndeleteProgress = new System.Windows.Forms.Label();
            this.progressBarUndelete = new System.Windows.Forms.ProgressBar();
            this.labelUndelete1 = new System.Windows.Forms.Label();
            this.panelUndeleteComplete = new System.Windows.Forms.Panel();
            this.panelUndoCompleteActionPanel = new System.Windows.Forms.Panel();
            this.labelFailedCopyIndication = new System.Windows.Forms.Label();
            this.buttonStartAgain = new System.Windows.Forms.Button();
            this.labelUndeleteFinished = new System.Windows.Forms.Label();
            this.buttonBrowseToRecovered = new System.Windows.Forms.Button();
            this.pictureBoxUndeleteComplete = new System.Windows.Forms.PictureBox();
            this.panelSelectFiles = new System.Windows.Forms.Panel();
            this.listViewDeletedFiles = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderArtist = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAlbum = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelSeletFileTop = new System.Windows.Forms.Panel();
            this.countdownControl1 = new was.iRenew.countdown.CountdownControl();
            this.buttonPreviewDeletedTrack = new System.Windows.Forms.Button();
            this.labelSelectFile2 = new System.Windows.Forms.Label();
            this.labelSelectFile1 = new System.Windows.Forms.Label();
            this.panelSelectFileBottom = new System.Windows.Forms.Panel();
            this.labelViewDeletedCount = new System.Windows.Forms.Label();
            this.linkLabelSelectedFileUncheckAll = new System.Windows.Forms.LinkLabel();
            this.linkLabelSelectedFileCheckAll = new System.Windows.Forms.LinkLabel();
            this.panelFindDeleted = new System.Windows.Forms.Panel();
            this.panelFindDeletedSummary = new System.Windows.Forms.Panel();
            this.labelFindDeletedITunesLock = new System.Windows.Forms.Label();
            this.labelFindDeleted4 = new System.Windows.Forms.Label();
            this.labelFindDeletedCount = new System.Windows.Forms.Label();
            this.labelFindDeleted = new System.Windows.Forms.Label();
            this.labelFilesDeletedTotalFound = new System.Windows.Forms.Label();
            this.panelFindDeletedCompleted = new System.Windows.Forms.Panel();
            this.labelFoundDeletedNoneFound = new System.Windows.Forms.Label();
            this.labelFoundDeleted3 = new System.Windows.Forms.Label();
            this.panelFindDeletedProgress = new System.Windows.Forms.Panel();
            this.buttonFindDeletedFilesCancel = new System.Windows.Forms.Button();
            this.labelFindDeleted1 = new System.Windows.Forms.Label();
            this.progressBarFindDeleted = new System.Windows.Forms.ProgressBar();
            this.panelIPodSearch = new System.Windows.Forms.Panel();
            this.panelIPODSearchFoundAlignment = new System.Windows.Forms.Panel();
            this.labelIPODSearchClickNext = new System.Windows.Forms.Label();
            this.labelIPODSearchFound = new System.Windows.Forms.Label();
            this.panelIPODSearchSearching = new System.Windows.Forms.Panel();
            this.labelIPODSearch1 = new System.Windows.Forms.Label();
            this.labelIPODSearch2 = new System.Windows.Forms.Label();
            this.progressBarIPODSearch = new System.Windows.Forms.ProgressBar();
            this.panelWelcome = new System.Windows.Forms.Panel();
            this.panelWelcomeAlignment = new System.Windows.Forms.Panel();
            this.labelWelcome1 = new System.Windows.Forms.Label();
            this.labelWelcome2 = new System.Windows.Forms.Label();
            this.pictureBoxWelcome = new System.Windows.Forms.PictureBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.timerPreviewComplete = new System.Windows.Forms.Timer(this.components);
            this.timerPreview = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialogSaveLocation = new System.Windows.Forms.FolderBrowserDialog();
            this.timerITunesLockCheck = new System.Windows.Forms.Timer(this.components);
            this.labelIPODSearch3 = new System.Windows.Forms.Label();
            this.panelTopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPurchase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStage)).BeginInit();
            this.panelMainContainer.SuspendLayout();
            this.panelSelectDetination.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFolder)).BeginInit();
            this.panelUndelete.SuspendLayout();
            this.panelUndeleteProgress.SuspendLayout();
            this.panelUndeleteComplete.SuspendLayout();
            this.panelUndoCompleteActionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUndeleteComplete)).BeginInit();
            this.panelSelectFiles.SuspendLayout();
            this.panelSeletFileTop.SuspendLayout();
            this.panelSelectFileBottom.SuspendLayout();
            this.panelFindDeleted.SuspendLayout();
            this.panelFindDeletedSummary.SuspendLayout();
            this.panelFindDeletedCompleted.SuspendLayout();
            this.panelFindDeletedProgress.SuspendLayout();
            this.panelIPodSearch.SuspendLayout();
            this.panelIPODSearchFoundAlignment.SuspendLayout();
            this.panelIPODSearchSearching.SuspendLayout();
            this.panelWelcome.SuspendLayout();
            this.panelWelcomeAlignment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWelcome)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopPanel
            // 
            this.panelTopPanel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelTopPanel, "panelTopPanel");
            this.panelTopPanel.Controls.Add(this.pictureBoxPurchase);
            this.panelTopPanel.Controls.Add(this.pictureBoxHelp);
            this.panelTopPanel.Controls.Add(this.labelStage);
            this.panelTopPanel.Controls.Add(this.pictureBoxStage);
            this.panelTopPanel.Name = "panelTopPanel";
            // 
            // pictureBoxPurchase
            // 
            resources.ApplyResources(this.pictureBoxPurchase, "pictureBoxPurchase");
            this.pictureBoxPurchase.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxPurchase.Image = global::iRenew.Properties.Resources.button_purchase_off;
            this.pictureBoxPurchase.Name = "pictureBoxPurchase";
            this.pictureBoxPurchase.TabStop = false;
            this.pictureBoxPurchase.MouseLeave += new System.EventHandler(this.pictureBoxPurchase_MouseLeave);
            this.pictureBoxPurchase.Click += new System.EventHandler(this.pictureBoxPurchase_Click);
            this.pictureBoxPurchase.MouseEnter += new System.EventHandler(this.pictureBoxPurchase_MouseEnter);
            // 
            // pictureBoxHelp
            // 
            resources.ApplyResources(this.pictureBoxHelp, "pictureBoxHelp");
            this.pictureBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxHelp.Image = global::iRenew.Properties.Resources.button_help_off;
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelp, resources.GetString("pictureBoxHelp.ToolTip"));
            this.pictureBoxHelp.MouseLeave += new System.EventHandler(this.pictureBoxHelp_MouseLeave);
            this.pictureBoxHelp.Click += new System.EventHandler(this.pictureBoxHelp_Click);
            this.pictureBoxHelp.MouseEnter += new System.EventHandler(this.pictureBoxHelp_MouseEnter);
            // 
            // labelStage
            // 
            resources.ApplyResources(this.labelStage, "labelStage");
            this.labelStage.ForeColor = System.Drawing.Color.Black;
            this.labelStage.Name = "labelStage";
            // 
            // pictureBoxStage
            // 
            resources.ApplyResources(this.pictureBoxStage, "pictureBoxStage");
            this.pictureBoxStage.Name = "pictureBoxStage";
            this.pictureBoxStage.TabStop = false;
            // 
            // panelMainContainer
            // 
            this.panelMainContainer.BackColor = System.Drawing.Color.White;
            this.panelMainContainer.Controls.Add(this.panelSelectDetination);
            this.panelMainContainer.Controls.Add(this.panelUndelete);
            this.panelMainContainer.Controls.Add(this.panelSelectFiles);
            this.panelMainContainer.Controls.Add(this.panelFindDeleted);
            this.panelMainContainer.Controls.Add(this.panelIPodSearch);
            this.panelMainContainer.Controls.Add(this.panelWelcome);
            resources.ApplyResources(this.panelMainContainer, "panelMainContainer");
            this.panelMainContainer.Name = "panelMainContainer";
            // 
            // panelSelectDetination
            // 
            this.panelSelectDetination.Controls.Add(this.labelSelectedIPODLocation);
            this.panelSelectDetination.Controls.Add(this.checkBoxPrefixAlbum);
            this.panelSelectDetination.Controls.Add(this.checkBoxPrefixWithArtist);
            this.panelSelectDetination.Controls.Add(this.checkBoxCreateSubfolders);
            this.panelSelectDetination.Controls.Add(this.pictureBoxFolder);
            this.panelSelectDetination.Controls.Add(this.label1);
            this.panelSelectDetination.Controls.Add(this.buttonSelectDestinationBrowse);
            this.panelSelectDetination.Controls.Add(this.textBoxSelectedDestination);
            this.panelSelectDetination.Controls.Add(this.labelSelectDestination1);
            resources.ApplyResources(this.panelSelectDetination, "panelSelectDetination");
            this.panelSelectDetination.Name = "panelSelectDetination";
            // 
            // labelSelectedIPODLocation
            // 
            resources.ApplyResources(this.labelSelectedIPODLocation, "labelSelectedIPODLocation");
            this.labelSelectedIPODLocation.ForeColor = System.Drawing.Color.Red;
            this.labelSelectedIPODLocation.Name = "labelSelectedIPODLocation";
            // 
            // checkBoxPrefixAlbum
            // 
            resources.ApplyResources(this.checkBoxPrefixAlbum, "checkBoxPrefixAlbum");
            this.checkBoxPrefixAlbum.Name = "checkBoxPrefixAlbum";
            this.checkBoxPrefixAlbum.UseVisualStyleBackColor = true;
            // 
            // checkBoxPrefixWithArtist
            // 
            resources.ApplyResources(this.checkBoxPrefixWithArtist, "checkBoxPrefixWithArtist");
            this.checkBoxPrefixWithArtist.Name = "checkBoxPrefixWithArtist";
            this.checkBoxPrefixWithArtist.UseVisualStyleBackColor = true;
            // 
            // checkBoxCreateSubfolders
            // 
            resources.ApplyResources(this.checkBoxCreateSubfolders, "checkBoxCreateSubfolders");
            this.checkBoxCreateSubfolders.Checked = true;
            this.checkBoxCreateSubfolders.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCreateSubfolders.Name = "checkBoxCreateSubfolders";
            this.checkBoxCreateSubfolders.UseVisualStyleBackColor = true;
            // 
            // pictureBoxFolder
            // 
            resources.ApplyResources(this.pictureBoxFolder, "pictureBoxFolder");
            this.pictureBoxFolder.Name = "pictureBoxFolder";
            this.pictureBoxFolder.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonSelectDestinationBrowse
            // 
            resources.ApplyResources(this.buttonSelectDestinationBrowse, "buttonSelectDestinationBrowse");
            this.buttonSelectDestinationBrowse.Name = "buttonSelectDestinationBrowse";
            this.buttonSelectDestinationBrowse.UseVisualStyleBackColor = true;
            this.buttonSelectDestinationBrowse.Click += new System.EventHandler(this.buttonSelectDestinationBrowse_Click);
            // 
            // textBoxSelectedDestination
            // 
            resources.ApplyResources(this.textBoxSelectedDestination, "textBoxSelectedDestination");
            this.textBoxSelectedDestination.Name = "textBoxSelectedDestination";
            this.textBoxSelectedDestination.TextChanged += new System.EventHandler(this.textBoxSelectedDestination_TextChanged);
            // 
            // labelSelectDestination1
            // 
            resources.ApplyResources(this.labelSelectDestination1, "labelSelectDestination1");
            this.labelSelectDestination1.Name = "labelSelectDestination1";
            // 
            // panelUndelete
            // 
            this.panelUndelete.Controls.Add(this.panelUndeleteProgress);
            this.panelUndelete.Controls.Add(this.panelUndeleteComplete);
            resources.ApplyResources(this.panelUndelete, "panelUndelete");
            this.panelUndelete.Name = "panelUndelete";
            // 
            // panelUndeleteProgress
            // 
            resources.ApplyResources(this.panelUndeleteProgress, "panelUndeleteProgress");
            this.panelUndeleteProgress.Controls.Add(this.buttonUndeleteCancel);
            this.panelUndeleteProgress.Controls.Add(this.labelUndeleteProgress);
            this.panelUndeleteProgress.Controls.Add(this.progressBarUndelete);
            this.panelUndeleteProgress.Controls.Add(this.labelUndelete1);
            this.panelUndeleteProgress.Name = "panelUndeleteProgress";
            // 
            // buttonUndeleteCancel
            // 
            resources.ApplyResources(this.buttonUndeleteCancel, "buttonUndeleteCancel");
            this.buttonUndeleteCancel.Name = "buttonUndeleteCancel";
            this.buttonUndeleteCancel.UseVisualStyleBackColor = true;
            this.buttonUndeleteCancel.Click += new System.EventHandler(this.buttonUndeleteCancel_Click);
            // 
            // labelUndeleteProgress
            // 
            resources.ApplyResources(this.labelUndeleteProgress, "labelUndeleteProgress");
            this.labelUndeleteProgress.Name = "labelUndeleteProgress";
            // 
            // progressBarUndelete
            // 
            resources.ApplyResources(this.progressBarUndelete, "progressBarUndelete");
            this.progressBarUndelete.Name = "progressBarUndelete";
            // 
            // labelUndelete1
            // 
            resources.ApplyResources(this.labelUndelete1, "labelUndelete1");
            this.labelUndelete1.Name = "labelUndelete1";
            // 
            // panelUndeleteComplete
            // 
            this.panelUndeleteComplete.Controls.Add(this.panelUndoCompleteActionPanel);
            this.panelUndeleteComplete.Controls.Add(this.pictureBoxUndeleteComplete);
            resources.ApplyResources(this.panelUndeleteComplete, "panelUndeleteComplete");
            this.panelUndeleteComplete.Name = "panelUndeleteComplete";
            // 
            // panelUndoCompleteActionPanel
            // 
            resources.ApplyResources(this.panelUndoCompleteActionPanel, "panelUndoCompleteActionPanel");
            this.panelUndoCompleteActionPanel.Controls.Add(this.labelFailedCopyIndication);
            this.panelUndoCompleteActionPanel.Controls.Add(this.buttonStartAgain);
            this.panelUndoCompleteActionPanel.Controls.Add(this.labelUndeleteFinished);
            this.panelUndoCompleteActionPanel.Controls.Add(this.buttonBrowseToRecovered);
            this.panelUndoCompleteActionPanel.Name = "panelUndoCompleteActionPanel";
            // 
            // labelFailedCopyIndication
            // 
            resources.ApplyResources(this.labelFailedCopyIndication, "labelFailedCopyIndication");
            this.labelFailedCopyIndication.ForeColor = System.Drawing.Color.Red;
            this.labelFailedCopyIndication.Name = "labelFailedCopyIndication";
            // 
            // buttonStartAgain
            // 
            resources.ApplyResources(this.buttonStartAgain, "buttonStartAgain");
            this.buttonStartAgain.Name = "buttonStartAgain";
            this.buttonStartAgain.UseVisualStyleBackColor = true;
            this.buttonStartAgain.Click += new System.EventHandler(this.buttonStartAgain_Click);
            // 
            // labelUndeleteFinished
            // 
            resources.ApplyResources(this.labelUndeleteFinished, "labelUndeleteFinished");
            this.labelUndeleteFinished.Name = "labelUndeleteFinished";
            // 
            // buttonBrowseToRecovered
            // 
            resources.ApplyResources(this.buttonBrowseToRecovered, "buttonBrowseToRecovered");
            this.buttonBrowseToRecovered.Name = "buttonBrowseToRecovered";
            this.toolTip1.SetToolTip(this.buttonBrowseToRecovered, resources.GetString("buttonBrowseToRecovered.ToolTip"));
            this.buttonBrowseToRecovered.UseVisualStyleBackColor = true;
            this.buttonBrowseToRecovered.Click += new System.EventHandler(this.buttonBrowseToRecovered_Click);
            // 
            // pictureBoxUndeleteComplete
            // 
            resources.ApplyResources(this.pictureBoxUndeleteComplete, "pictureBoxUndeleteComplete");
            this.pictureBoxUndeleteComplete.Name = "pictureBoxUndeleteComplete";
            this.pictureBoxUndeleteComplete.TabStop = false;
            // 
            // panelSelectFiles
            // 
            this.panelSelectFiles.Controls.Add(this.listViewDeletedFiles);
            this.panelSelectFiles.Controls.Add(this.panelSeletFileTop);
            this.panelSelectFiles.Controls.Add(this.panelSelectFileBottom);
            resources.ApplyResources(this.panelSelectFiles, "panelSelectFiles");
            this.panelSelectFiles.Name = "panelSelectFiles";
            // 
            // listViewDeletedFiles
            // 
            this.listViewDeletedFiles.CheckBoxes = true;
            this.listViewDeletedFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderArtist,
            this.columnHeaderAlbum});
            resources.ApplyResources(this.listViewDeletedFiles, "listViewDeletedFiles");
            this.listViewDeletedFiles.FullRowSelect = true;
            this.listViewDeletedFiles.Name = "listViewDeletedFiles";
            this.listViewDeletedFiles.SmallImageList = this.imageList1;
            this.listViewDeletedFiles.UseCompatibleStateImageBehavior = false;
            this.listViewDeletedFiles.View = System.Windows.Forms.View.Details;
            this.listViewDeletedFiles.SelectedIndexChanged += new System.EventHandler(this.listViewDeletedFiles_SelectedIndexChanged);
            this.listViewDeletedFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewDeletedFiles_ColumnClick);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderArtist
            // 
            resources.ApplyResources(this.columnHeaderArtist, "columnHeaderArtist");
            // 
            // columnHeaderAlbum
            // 
            resources.ApplyResources(this.columnHeaderAlbum, "columnHeaderAlbum");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Speaker 16 h g.gif");
            // 
            // panelSeletFileTop
            // 
            this.panelSeletFileTop.Controls.Add(this.countdownControl1);
            this.panelSeletFileTop.Controls.Add(this.buttonPreviewDeletedTrack);
            this.panelSeletFileTop.Controls.Add(this.labelSelectFile2);
            this.panelSeletFileTop.Controls.Add(this.labelSelectFile1);
            resources.ApplyResources(this.panelSeletFileTop, "panelSeletFileTop");
            this.panelSeletFileTop.Name = "panelSeletFileTop";
            // 
            // countdownControl1
            // 
            resources.ApplyResources(this.countdownControl1, "countdownControl1");
            this.countdownControl1.Name = "countdownControl1";
            // 
            // buttonPreviewDeletedTrack
            // 
            resources.ApplyResources(this.buttonPreviewDeletedTrack, "buttonPreviewDeletedTrack");
            this.buttonPreviewDeletedTrack.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPreviewDeletedTrack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonPreviewDeletedTrack.Image = global::iRenew.Properties.Resources.Musical_Note_1_16_n_g;
            this.buttonPreviewDeletedTrack.Name = "buttonPreviewDeletedTrack";
            this.toolTip1.SetToolTip(this.buttonPreviewDeletedTrack, resources.GetString("buttonPreviewDeletedTrack.ToolTip"));
            this.buttonPreviewDeletedTrack.UseVisualStyleBackColor = false;
            this.buttonPreviewDeletedTrack.Click += new System.EventHandler(this.buttonPreviewDeletedTrack_Click);
            // 
            // labelSelectFile2
            // 
            resources.ApplyResources(this.labelSelectFile2, "labelSelectFile2");
            this.labelSelectFile2.Name = "labelSelectFile2";
            // 
            // labelSelectFile1
            // 
            resources.ApplyResources(this.labelSelectFile1, "labelSelectFile1");
            this.labelSelectFile1.Name = "labelSelectFile1";
            // 
            // panelSelectFileBottom
            // 
            this.panelSelectFileBottom.Controls.Add(this.labelViewDeletedCount);
            this.panelSelectFileBottom.Controls.Add(this.linkLabelSelectedFileUncheckAll);
            this.panelSelectFileBottom.Controls.Add(this.linkLabelSelectedFileCheckAll);
            resources.ApplyResources(this.panelSelectFileBottom, "panelSelectFileBottom");
            this.panelSelectFileBottom.Name = "panelSelectFileBottom";
            // 
            // labelViewDeletedCount
            // 
            resources.ApplyResources(this.labelViewDeletedCount, "labelViewDeletedCount");
            this.labelViewDeletedCount.Name = "labelViewDeletedCount";
            // 
            // linkLabelSelectedFileUncheckAll
            // 
            resources.ApplyResources(this.linkLabelSelectedFileUncheckAll, "linkLabelSelectedFileUncheckAll");
            this.linkLabelSelectedFileUncheckAll.Name = "linkLabelSelectedFileUncheckAll";
            this.linkLabelSelectedFileUncheckAll.TabStop = true;
            this.linkLabelSelectedFileUncheckAll.Click += new System.EventHandler(this.linkLabelSelectedFileUncheckAll_Click);
            // 
            // linkLabelSelectedFileCheckAll
            // 
            resources.ApplyResources(this.linkLabelSelectedFileCheckAll, "linkLabelSelectedFileCheckAll");
            this.linkLabelSelectedFileCheckAll.Name = "linkLabelSelectedFileCheckAll";
            this.linkLabelSelectedFileCheckAll.TabStop = true;
            this.linkLabelSelectedFileCheckAll.Click += new System.EventHandler(this.linkLabelSelectedFileCheckAll_Click);
            // 
            // panelFindDeleted
            // 
            this.panelFindDeleted.Controls.Add(this.panelFindDeletedSummary);
            this.panelFindDeleted.Controls.Add(this.panelFindDeletedCompleted);
            this.panelFindDeleted.Controls.Add(this.panelFindDeletedProgress);
            resources.ApplyResources(this.panelFindDeleted, "panelFindDeleted");
            this.panelFindDeleted.Name = "panelFindDeleted";
            // 
            // panelFindDeletedSummary
            // 
            resources.ApplyResources(this.panelFindDeletedSummary, "panelFindDeletedSummary");
            this.panelFindDeletedSummary.Controls.Add(this.labelFindDeletedITunesLock);
            this.panelFindDeletedSummary.Controls.Add(this.labelFindDeleted4);
            this.panelFindDeletedSummary.Controls.Add(this.labelFindDeletedCount);
            this.panelFindDeletedSummary.Controls.Add(this.labelFindDeleted);
            this.panelFindDeletedSummary.Controls.Add(this.labelFilesDeletedTotalFound);
            this.panelFindDeletedSummary.Name = "panelFindDeletedSummary";
            // 
            // labelFindDeletedITunesLock
            // 
            resources.ApplyResources(this.labelFindDeletedITunesLock, "labelFindDeletedITunesLock");
            this.labelFindDeletedITunesLock.Name = "labelFindDeletedITunesLock";
            // 
            // labelFindDeleted4
            // 
            resources.ApplyResources(this.labelFindDeleted4, "labelFindDeleted4");
            this.labelFindDeleted4.Name = "labelFindDeleted4";
            // 
            // labelFindDeletedCount
            // 
            resources.ApplyResources(this.labelFindDeletedCount, "labelFindDeletedCount");
            this.labelFindDeletedCount.Name = "labelFindDeletedCount";
            // 
            // labelFindDeleted
            // 
            resources.ApplyResources(this.labelFindDeleted, "labelFindDeleted");
            this.labelFindDeleted.Name = "labelFindDeleted";
            // 
            // labelFilesDeletedTotalFound
            // 
            resources.ApplyResources(this.labelFilesDeletedTotalFound, "labelFilesDeletedTotalFound");
            this.labelFilesDeletedTotalFound.Name = "labelFilesDeletedTotalFound";
            // 
            // panelFindDeletedCompleted
            // 
            resources.ApplyResources(this.panelFindDeletedCompleted, "panelFindDeletedCompleted");
            this.panelFindDeletedCompleted.Controls.Add(this.labelFoundDeletedNoneFound);
            this.panelFindDeletedCompleted.Controls.Add(this.labelFoundDeleted3);
            this.panelFindDeletedCompleted.Name = "panelFindDeletedCompleted";
            // 
            // labelFoundDeletedNoneFound
            // 
            resources.ApplyResources(this.labelFoundDeletedNoneFound, "labelFoundDeletedNoneFound");
            this.labelFoundDeletedNoneFound.Name = "labelFoundDeletedNoneFound";
            // 
            // labelFoundDeleted3
            // 
            resources.ApplyResources(this.labelFoundDeleted3, "labelFoundDeleted3");
            this.labelFoundDeleted3.Name = "labelFoundDeleted3";
            // 
            // panelFindDeletedProgress
            // 
            resources.ApplyResources(this.panelFindDeletedProgress, "panelFindDeletedProgress");
            this.panelFindDeletedProgress.Controls.Add(this.buttonFindDeletedFilesCancel);
            this.panelFindDeletedProgress.Controls.Add(this.labelFindDeleted1);
            this.panelFindDeletedProgress.Controls.Add(this.progressBarFindDeleted);
            this.panelFindDeletedProgress.Name = "panelFindDeletedProgress";
            // 
            // buttonFindDeletedFilesCancel
            // 
            resources.ApplyResources(this.buttonFindDeletedFilesCancel, "buttonFindDeletedFilesCancel");
            this.buttonFindDeletedFilesCancel.Name = "buttonFindDeletedFilesCancel";
            this.buttonFindDeletedFilesCancel.UseVisualStyleBackColor = true;
            this.buttonFindDeletedFilesCancel.Click += new System.EventHandler(this.buttonFindDeletedFilesCancel_Click);
            // 
            // labelFindDeleted1
            // 
            resources.ApplyResources(this.labelFindDeleted1, "labelFindDeleted1");
            this.labelFindDeleted1.Name = "labelFindDeleted1";
            // 
            // progressBarFindDeleted
            // 
            resources.ApplyResources(this.progressBarFindDeleted, "progressBarFindDeleted");
            this.progressBarFindDeleted.Name = "progressBarFindDeleted";
            this.progressBarFindDeleted.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // panelIPodSearch
            // 
            this.panelIPodSearch.Controls.Add(this.panelIPODSearchFoundAlignment);
            this.panelIPodSearch.Controls.Add(this.panelIPODSearchSearching);
            resources.ApplyResources(this.panelIPodSearch, "panelIPodSearch");
            this.panelIPodSearch.Name = "panelIPodSearch";
            // 
            // panelIPODSearchFoundAlignment
            // 
            resources.ApplyResources(this.panelIPODSearchFoundAlignment, "panelIPODSearchFoundAlignment");
            this.panelIPODSearchFoundAlignment.Controls.Add(this.labelIPODSearchClickNext);
            this.panelIPODSearchFoundAlignment.Controls.Add(this.labelIPODSearchFound);
            this.panelIPODSearchFoundAlignment.Name = "panelIPODSearchFoundAlignment";
            // 
            // labelIPODSearchClickNext
            // 
            resources.ApplyResources(this.labelIPODSearchClickNext, "labelIPODSearchClickNext");
            this.labelIPODSearchClickNext.Name = "labelIPODSearchClickNext";
            // 
            // labelIPODSearchFound
            // 
            resources.ApplyResources(this.labelIPODSearchFound, "labelIPODSearchFound");
            this.labelIPODSearchFound.Name = "labelIPODSearchFound";
            // 
            // panelIPODSearchSearching
            // 
            resources.ApplyResources(this.panelIPODSearchSearching, "panelIPODSearchSearching");
            this.panelIPODSearchSearching.Controls.Add(this.labelIPODSearch3);
            this.panelIPODSearchSearching.Controls.Add(this.labelIPODSearch1);
            this.panelIPODSearchSearching.Controls.Add(this.labelIPODSearch2);
            this.panelIPODSearchSearching.Controls.Add(this.progressBarIPODSearch);
            this.panelIPODSearchSearching.Name = "panelIPODSearchSearching";
            // 
            // labelIPODSearch1
            // 
            resources.ApplyResources(this.labelIPODSearch1, "labelIPODSearch1");
            this.labelIPODSearch1.Name = "labelIPODSearch1";
            // 
            // labelIPODSearch2
            // 
            resources.ApplyResources(this.labelIPODSearch2, "labelIPODSearch2");
            this.labelIPODSearch2.Name = "labelIPODSearch2";
            // 
            // progressBarIPODSearch
            // 
            resources.ApplyResources(this.progressBarIPODSearch, "progressBarIPODSearch");
            this.progressBarIPODSearch.Name = "progressBarIPODSearch";
            this.progressBarIPODSearch.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // panelWelcome
            // 
            this.panelWelcome.Controls.Add(this.panelWelcomeAlignment);
            this.panelWelcome.Controls.Add(this.pictureBoxWelcome);
            resources.ApplyResources(this.panelWelcome, "panelWelcome");
            this.panelWelcome.Name = "panelWelcome";
            // 
            // panelWelcomeAlignment
            // 
            resources.ApplyResources(this.panelWelcomeAlignment, "panelWelcomeAlignment");
            this.panelWelcomeAlignment.Controls.Add(this.labelWelcome1);
            this.panelWelcomeAlignment.Controls.Add(this.labelWelcome2);
            this.panelWelcomeAlignment.Name = "panelWelcomeAlignment";
            // 
            // labelWelcome1
            // 
            resources.ApplyResources(this.labelWelcome1, "labelWelcome1");
            this.labelWelcome1.Name = "labelWelcome1";
            // 
            // labelWelcome2
            // 
            resources.ApplyResources(this.labelWelcome2, "labelWelcome2");
            this.labelWelcome2.Name = "labelWelcome2";
            // 
            // pictureBoxWelcome
            // 
            resources.ApplyResources(this.pictureBoxWelcome, "pictureBoxWelcome");
            this.pictureBoxWelcome.Name = "pictureBoxWelcome";
            this.pictureBoxWelcome.TabStop = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.buttonBack);
            this.panelBottom.Controls.Add(this.buttonNext);
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // timerPreviewComplete
            // 
            this.timerPreviewComplete.Interval = 300;
            this.timerPreviewComplete.Tick += new System.EventHandler(this.timerPreviewComplete_Tick);
            // 
            // timerPreview
            // 
            this.timerPreview.Interval = 15000;
            this.timerPreview.Tick += new System.EventHandler(this.timerPreview_Tick);
            // 
            // folderBrowserDialogSaveLocation
            // 
            resources.ApplyResources(this.folderBrowserDialogSaveLocation, "folderBrowserDialogSaveLocation");
            // 
            // timerITunesLockCheck
            // 
            this.timerITunesLockCheck.Interval = 5000;
            this.timerITunesLockCheck.Tick += new System.EventHandler(this.timerITunesLockCheck_Tick);
            // 
            // labelIPODSearch3
            // 
            resources.ApplyResources(this.labelIPODSearch3, "labelIPODSearch3");
            this.labelIPODSearch3.Name = "labelIPODSearch3";
            // 
            // MainGUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMainContainer);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTopPanel);
            this.Name = "MainGUI";
            this.Resize += new System.EventHandler(this.MainGUI_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainGUI_FormClosing);
            this.Load += new System.EventHandler(this.listings_Load);
            this.panelTopPanel.ResumeLayout(false);
            this.panelTopPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPurchase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStage)).EndInit();
            this.panelMainContainer.ResumeLayout(false);
            this.panelSelectDetination.ResumeLayout(false);
            this.panelSelectDetination.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFolder)).EndInit();
            this.panelUndelete.ResumeLayout(false);
            this.panelUndeleteProgress.ResumeLayout(false);
            this.panelUndeleteComplete.ResumeLayout(false);
            this.panelUndoCompleteActionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUndeleteComplete)).EndInit();
            this.panelSelectFiles.ResumeLayout(false);
            this.panelSeletFileTop.ResumeLayout(false);
            this.panelSeletFileTop.PerformLayout();
            this.panelSelectFileBottom.ResumeLayout(false);
            this.panelSelectFileBottom.PerformLayout();
            this.panelFindDeleted.ResumeLayout(false);
            this.panelFindDeletedSummary.ResumeLayout(false);
            this.panelFindDeletedSummary.PerformLayout();
            this.panelFindDeletedCompleted.ResumeLayout(false);
            this.panelFindDeletedProgress.ResumeLayout(false);
            this.panelIPodSearch.ResumeLayout(false);
            this.panelIPODSearchFoundAlignment.ResumeLayout(false);
            this.panelIPODSearchSearching.ResumeLayout(false);
            this.panelWelcome.ResumeLayout(false);
            this.panelWelcomeAlignment.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWelcome)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTopPanel;
        private System.Windows.Forms.Label labelStage;
        private System.Windows.Forms.PictureBox pictureBoxStage;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Panel panelMainContainer;
        private System.Windows.Forms.Panel panelWelcome;
        private System.Windows.Forms.Label labelWelcome2;
        private System.Windows.Forms.Label labelWelcome1;
        private System.Windows.Forms.Panel panelIPodSearch;
        private System.Windows.Forms.Label labelIPODSearch2;
        private System.Windows.Forms.Label labelIPODSearch1;
        private System.Windows.Forms.Label labelIPODSearchFound;
        private System.Windows.Forms.ProgressBar progressBarIPODSearch;
        private System.Windows.Forms.Panel panelIPODSearchSearching;
        private System.Windows.Forms.Panel panelFindDeleted;
        private System.Windows.Forms.ProgressBar progressBarFindDeleted;
        private System.Windows.Forms.Label labelFindDeleted1;
        private System.Windows.Forms.Panel panelFindDeletedProgress;
        private System.Windows.Forms.Panel panelFindDeletedCompleted;
        private System.Windows.Forms.Label labelFoundDeleted3;
        private System.Windows.Forms.Panel panelSelectFiles;
        private System.Windows.Forms.ListView listViewDeletedFiles;
        private System.Windows.Forms.Label labelSelectFile1;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.Panel panelSeletFileTop;
        private System.Windows.Forms.Panel panelSelectFileBottom;
        private System.Windows.Forms.Label labelSelectFile2;
        private System.Windows.Forms.ColumnHeader columnHeaderArtist;
        private System.Windows.Forms.Panel panelUndelete;
        private System.Windows.Forms.Panel panelUndeleteProgress;
        private System.Windows.Forms.ProgressBar progressBarUndelete;
        private System.Windows.Forms.Label labelUndelete1;
        private System.Windows.Forms.Panel panelUndeleteComplete;
        private System.Windows.Forms.Label labelUndeleteFinished;
        private System.Windows.Forms.LinkLabel linkLabelSelectedFileUncheckAll;
        private System.Windows.Forms.LinkLabel linkLabelSelectedFileCheckAll;
        private System.Windows.Forms.Label labelFindDeletedCount;
        private System.Windows.Forms.Panel panelWelcomeAlignment;
        private System.Windows.Forms.Panel panelIPODSearchFoundAlignment;
        private System.Windows.Forms.PictureBox pictureBoxWelcome;
        private System.Windows.Forms.PictureBox pictureBoxUndeleteComplete;
        private System.Windows.Forms.Button buttonBrowseToRecovered;
        private System.Windows.Forms.Label labelFoundDeletedNoneFound;
        private System.Windows.Forms.Label labelFindDeleted;
        private System.Windows.Forms.Label labelFilesDeletedTotalFound;
        private System.Windows.Forms.Label labelFindDeleted4;
        private System.Windows.Forms.Panel panelFindDeletedSummary;
        private System.Windows.Forms.ColumnHeader columnHeaderAlbum;
        private System.Windows.Forms.Label labelViewDeletedCount;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button buttonPreviewDeletedTrack;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timerPreviewComplete;
        private System.Windows.Forms.Timer timerPreview;
        private System.Windows.Forms.Panel panelUndoCompleteActionPanel;
        private System.Windows.Forms.Panel panelSelectDetination;
        private System.Windows.Forms.TextBox textBoxSelectedDestination;
        private System.Windows.Forms.Label labelSelectDestination1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonSelectDestinationBrowse;
        private System.Windows.Forms.PictureBox pictureBoxFolder;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
        private System.Windows.Forms.PictureBox pictureBoxPurchase;
        private System.Windows.Forms.Label labelIPODSearchClickNext;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogSaveLocation;
        private System.Windows.Forms.CheckBox checkBoxCreateSubfolders;
        private System.Windows.Forms.CheckBox checkBoxPrefixWithArtist;
        private System.Windows.Forms.Timer timerITunesLockCheck;
        private System.Windows.Forms.Label labelFindDeletedITunesLock;
        private was.iRenew.countdown.CountdownControl countdownControl1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonStartAgain;
        private System.Windows.Forms.Button buttonFindDeletedFilesCancel;
        private System.Windows.Forms.CheckBox checkBoxPrefixAlbum;
        private System.Windows.Forms.Label labelSelectedIPODLocation;
        private System.Windows.Forms.Label labelFailedCopyIndication;
        private System.Windows.Forms.Label labelUndeleteProgress;
        private System.Windows.Forms.Button buttonUndeleteCancel;
        private System.Windows.Forms.Label labelIPODSearch3;
    }
}
