using System.ComponentModel;
using System.Windows.Forms;

namespace BELTARIA.FilesystemAd.CreatorApp;

public partial class StartForm : Form {
    private void InitializeComponent() {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(StartForm));
        ExcelFileLabel = new System.Windows.Forms.Label();
        ExcelFileTextBox = new System.Windows.Forms.TextBox();
        SelectExcelFileButton = new System.Windows.Forms.Button();
        MainTabControl = new System.Windows.Forms.TabControl();
        StartTabPage = new System.Windows.Forms.TabPage();
        DomainsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        DomainNameLabel = new System.Windows.Forms.Label();
        T2DomainSelectionComboBox = new System.Windows.Forms.ComboBox();
        T1DomainSelectionComboBox = new System.Windows.Forms.ComboBox();
        T2DomainLabel = new System.Windows.Forms.Label();
        T2DomainNameTextBox = new System.Windows.Forms.TextBox();
        T1DomainNameTextBox = new System.Windows.Forms.TextBox();
        SetParentChildPictureBox = new System.Windows.Forms.PictureBox();
        SetParentChildButton = new System.Windows.Forms.Button();
        tabControl1 = new System.Windows.Forms.TabControl();
        folderTreeTabPage = new System.Windows.Forms.TabPage();
        AdGroupTreeView = new System.Windows.Forms.TreeView();
        rightsTabPage = new System.Windows.Forms.TabPage();
        RightsTreeView = new System.Windows.Forms.TreeView();
        adGroupsTabPage = new System.Windows.Forms.TabPage();
        AdGroupsTreeView = new System.Windows.Forms.TreeView();
        CurrentLogTabPage = new System.Windows.Forms.TabPage();
        CurrentLogListView = new System.Windows.Forms.ListView();
        StateColumnHeader = new System.Windows.Forms.ColumnHeader();
        TimestampColumnHeader = new System.Windows.Forms.ColumnHeader();
        MessageColumnHeader = new System.Windows.Forms.ColumnHeader();
        panel1 = new System.Windows.Forms.Panel();
        logExportButton = new System.Windows.Forms.Button();
        SetNtfsRightsPictureBox = new System.Windows.Forms.PictureBox();
        CreateGroupsInAdPictureBox = new System.Windows.Forms.PictureBox();
        pictureBox1 = new System.Windows.Forms.PictureBox();
        FolderLabel = new System.Windows.Forms.Label();
        GenerateAdGroupNamesPictureBox = new System.Windows.Forms.PictureBox();
        CreateDirectoriesPictureBox = new System.Windows.Forms.PictureBox();
        CreateGroupsInAdButton = new System.Windows.Forms.Button();
        SetNtfsRightsButton = new System.Windows.Forms.Button();
        GenerateAdGroupNamesButton = new System.Windows.Forms.Button();
        CreateDirectoriesButton = new System.Windows.Forms.Button();
        ActiveDirectoryTabPage = new System.Windows.Forms.TabPage();
        NewDomainGroupBox = new System.Windows.Forms.GroupBox();
        DomainCaptionTextBox = new System.Windows.Forms.TextBox();
        label4 = new System.Windows.Forms.Label();
        AbortDomainButton = new System.Windows.Forms.Button();
        SaveDomainButton = new System.Windows.Forms.Button();
        NewDomainTextBox = new System.Windows.Forms.TextBox();
        label3 = new System.Windows.Forms.Label();
        NewDomainButton = new System.Windows.Forms.Button();
        DomainsComboBox = new System.Windows.Forms.ComboBox();
        label2 = new System.Windows.Forms.Label();
        ExcelDataTabPage = new System.Windows.Forms.TabPage();
        ExcelDataPanel = new System.Windows.Forms.Panel();
        SaveExcelDataButton = new System.Windows.Forms.Button();
        ExcelSheetsComboBox = new System.Windows.Forms.ComboBox();
        ExcelSheetLabel = new System.Windows.Forms.Label();
        ExcelDataGridView = new System.Windows.Forms.DataGridView();
        SettingsTabPage = new System.Windows.Forms.TabPage();
        label1 = new System.Windows.Forms.Label();
        TablesListBox = new System.Windows.Forms.ListBox();
        ValidationSettingsGroupBox = new System.Windows.Forms.GroupBox();
        MaxDnLengthNumericUpDown = new System.Windows.Forms.NumericUpDown();
        MaxGroupNameLengthNumericUpDown = new System.Windows.Forms.NumericUpDown();
        MaxDnLengthLabel = new System.Windows.Forms.Label();
        MaxGroupNameLengthLabel = new System.Windows.Forms.Label();
        LogTabPage = new System.Windows.Forms.TabPage();
        LogListBox = new System.Windows.Forms.ListBox();
        BottomPanel = new System.Windows.Forms.Panel();
        statusStrip1 = new System.Windows.Forms.StatusStrip();
        VersionToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
        StateToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        DownLoadExcelTemplateButton = new System.Windows.Forms.Button();
        MainTabControl.SuspendLayout();
        StartTabPage.SuspendLayout();
        DomainsTableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)SetParentChildPictureBox)
            .BeginInit();
        tabControl1.SuspendLayout();
        folderTreeTabPage.SuspendLayout();
        rightsTabPage.SuspendLayout();
        adGroupsTabPage.SuspendLayout();
        CurrentLogTabPage.SuspendLayout();
        panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)SetNtfsRightsPictureBox)
            .BeginInit();
        ((System.ComponentModel.ISupportInitialize)CreateGroupsInAdPictureBox)
            .BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox1)
            .BeginInit();
        ((System.ComponentModel.ISupportInitialize)GenerateAdGroupNamesPictureBox)
            .BeginInit();
        ((System.ComponentModel.ISupportInitialize)CreateDirectoriesPictureBox)
            .BeginInit();
        ActiveDirectoryTabPage.SuspendLayout();
        NewDomainGroupBox.SuspendLayout();
        ExcelDataTabPage.SuspendLayout();
        ExcelDataPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)ExcelDataGridView)
            .BeginInit();
        SettingsTabPage.SuspendLayout();
        ValidationSettingsGroupBox.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)MaxDnLengthNumericUpDown)
            .BeginInit();
        ((System.ComponentModel.ISupportInitialize)MaxGroupNameLengthNumericUpDown)
            .BeginInit();
        LogTabPage.SuspendLayout();
        BottomPanel.SuspendLayout();
        statusStrip1.SuspendLayout();
        SuspendLayout();
        // 
        // ExcelFileLabel
        // 
        ExcelFileLabel.AutoSize = true;
        ExcelFileLabel.Location = new System.Drawing.Point(8, 10);
        ExcelFileLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        ExcelFileLabel.Name = "ExcelFileLabel";
        ExcelFileLabel.Size = new System.Drawing.Size(110, 15);
        ExcelFileLabel.TabIndex = 0;
        ExcelFileLabel.Text = "Auswahl Exceldatei:";
        // 
        // ExcelFileTextBox
        // 
        ExcelFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                  ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                   System.Windows.Forms.AnchorStyles.Right));
        ExcelFileTextBox.Location = new System.Drawing.Point(127, 8);
        ExcelFileTextBox.Margin = new System.Windows.Forms.Padding(2);
        ExcelFileTextBox.Name = "ExcelFileTextBox";
        ExcelFileTextBox.Size = new System.Drawing.Size(418, 23);
        ExcelFileTextBox.TabIndex = 1;
        ExcelFileTextBox.TextChanged += new System.EventHandler(ExcelFileTextBox_TextChanged);
        // 
        // SelectExcelFileButton
        // 
        SelectExcelFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                       (System.Windows.Forms.AnchorStyles.Top |
                                        System.Windows.Forms.AnchorStyles.Right));
        SelectExcelFileButton.Location = new System.Drawing.Point(549, 6);
        SelectExcelFileButton.Margin = new System.Windows.Forms.Padding(2);
        SelectExcelFileButton.Name = "SelectExcelFileButton";
        SelectExcelFileButton.Size = new System.Drawing.Size(35, 28);
        SelectExcelFileButton.TabIndex = 2;
        SelectExcelFileButton.Text = "...";
        SelectExcelFileButton.UseVisualStyleBackColor = true;
        SelectExcelFileButton.Click += new System.EventHandler(SelectExcelFileButton_Click);
        // 
        // MainTabControl
        // 
        MainTabControl.Controls.Add(StartTabPage);
        MainTabControl.Controls.Add(ActiveDirectoryTabPage);
        MainTabControl.Controls.Add(ExcelDataTabPage);
        MainTabControl.Controls.Add(SettingsTabPage);
        MainTabControl.Controls.Add(LogTabPage);
        MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        MainTabControl.Location = new System.Drawing.Point(0, 0);
        MainTabControl.Margin = new System.Windows.Forms.Padding(2);
        MainTabControl.Name = "MainTabControl";
        MainTabControl.SelectedIndex = 0;
        MainTabControl.Size = new System.Drawing.Size(846, 579);
        MainTabControl.TabIndex = 0;
        // 
        // StartTabPage
        // 
        StartTabPage.Controls.Add(DownLoadExcelTemplateButton);
        StartTabPage.Controls.Add(DomainsTableLayoutPanel);
        StartTabPage.Controls.Add(SetParentChildPictureBox);
        StartTabPage.Controls.Add(SetParentChildButton);
        StartTabPage.Controls.Add(tabControl1);
        StartTabPage.Controls.Add(SetNtfsRightsPictureBox);
        StartTabPage.Controls.Add(CreateGroupsInAdPictureBox);
        StartTabPage.Controls.Add(pictureBox1);
        StartTabPage.Controls.Add(FolderLabel);
        StartTabPage.Controls.Add(GenerateAdGroupNamesPictureBox);
        StartTabPage.Controls.Add(CreateDirectoriesPictureBox);
        StartTabPage.Controls.Add(CreateGroupsInAdButton);
        StartTabPage.Controls.Add(SetNtfsRightsButton);
        StartTabPage.Controls.Add(GenerateAdGroupNamesButton);
        StartTabPage.Controls.Add(CreateDirectoriesButton);
        StartTabPage.Controls.Add(ExcelFileLabel);
        StartTabPage.Controls.Add(SelectExcelFileButton);
        StartTabPage.Controls.Add(ExcelFileTextBox);
        StartTabPage.Location = new System.Drawing.Point(4, 24);
        StartTabPage.Margin = new System.Windows.Forms.Padding(2);
        StartTabPage.Name = "StartTabPage";
        StartTabPage.Padding = new System.Windows.Forms.Padding(2);
        StartTabPage.Size = new System.Drawing.Size(838, 551);
        StartTabPage.TabIndex = 0;
        StartTabPage.Text = "Startseite";
        StartTabPage.UseVisualStyleBackColor = true;
        // 
        // DomainsTableLayoutPanel
        // 
        DomainsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)
                                         ((System.Windows.Forms.AnchorStyles.Top |
                                           System.Windows.Forms.AnchorStyles.Left) |
                                          System.Windows.Forms.AnchorStyles.Right));
        DomainsTableLayoutPanel.ColumnCount = 4;
        DomainsTableLayoutPanel.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 84F));
        DomainsTableLayoutPanel.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        DomainsTableLayoutPanel.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 84F));
        DomainsTableLayoutPanel.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        DomainsTableLayoutPanel.Controls.Add(DomainNameLabel, 0, 0);
        DomainsTableLayoutPanel.Controls.Add(T2DomainSelectionComboBox, 3, 0);
        DomainsTableLayoutPanel.Controls.Add(T1DomainSelectionComboBox, 1, 0);
        DomainsTableLayoutPanel.Controls.Add(T2DomainLabel, 2, 0);
        DomainsTableLayoutPanel.Controls.Add(T2DomainNameTextBox, 3, 1);
        DomainsTableLayoutPanel.Controls.Add(T1DomainNameTextBox, 1, 1);
        DomainsTableLayoutPanel.Location = new System.Drawing.Point(8, 131);
        DomainsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
        DomainsTableLayoutPanel.Name = "DomainsTableLayoutPanel";
        DomainsTableLayoutPanel.RowCount = 2;
        DomainsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        DomainsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        DomainsTableLayoutPanel.Size = new System.Drawing.Size(537, 56);
        DomainsTableLayoutPanel.TabIndex = 22;
        DomainsTableLayoutPanel.Visible = false;
        // 
        // DomainNameLabel
        // 
        DomainNameLabel.AutoSize = true;
        DomainNameLabel.Location = new System.Drawing.Point(2, 0);
        DomainNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        DomainNameLabel.Name = "DomainNameLabel";
        DomainNameLabel.Size = new System.Drawing.Size(73, 15);
        DomainNameLabel.TabIndex = 10;
        DomainNameLabel.Text = "T1-Domäne:";
        // 
        // T2DomainSelectionComboBox
        // 
        T2DomainSelectionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                          ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                           System.Windows.Forms.AnchorStyles.Right));
        T2DomainSelectionComboBox.FormattingEnabled = true;
        T2DomainSelectionComboBox.Location = new System.Drawing.Point(354, 2);
        T2DomainSelectionComboBox.Margin = new System.Windows.Forms.Padding(2);
        T2DomainSelectionComboBox.Name = "T2DomainSelectionComboBox";
        T2DomainSelectionComboBox.Size = new System.Drawing.Size(181, 23);
        T2DomainSelectionComboBox.TabIndex = 21;
        T2DomainSelectionComboBox.SelectedValueChanged +=
            new System.EventHandler(DomainSelectionComboBox_SelectedValueChanged);
        // 
        // T1DomainSelectionComboBox
        // 
        T1DomainSelectionComboBox.FormattingEnabled = true;
        T1DomainSelectionComboBox.Location = new System.Drawing.Point(86, 2);
        T1DomainSelectionComboBox.Margin = new System.Windows.Forms.Padding(2);
        T1DomainSelectionComboBox.Name = "T1DomainSelectionComboBox";
        T1DomainSelectionComboBox.Size = new System.Drawing.Size(180, 23);
        T1DomainSelectionComboBox.TabIndex = 11;
        T1DomainSelectionComboBox.SelectedValueChanged +=
            new System.EventHandler(DomainSelectionComboBox_SelectedValueChanged);
        T1DomainSelectionComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(DomainSelectionComboBox_KeyDown);
        // 
        // T2DomainLabel
        // 
        T2DomainLabel.AutoSize = true;
        T2DomainLabel.Location = new System.Drawing.Point(270, 0);
        T2DomainLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        T2DomainLabel.Name = "T2DomainLabel";
        T2DomainLabel.Size = new System.Drawing.Size(73, 15);
        T2DomainLabel.TabIndex = 20;
        T2DomainLabel.Text = "T2-Domäne:";
        // 
        // T2DomainNameTextBox
        // 
        T2DomainNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                     ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                      System.Windows.Forms.AnchorStyles.Right));
        T2DomainNameTextBox.Location = new System.Drawing.Point(354, 29);
        T2DomainNameTextBox.Margin = new System.Windows.Forms.Padding(2);
        T2DomainNameTextBox.Name = "T2DomainNameTextBox";
        T2DomainNameTextBox.ReadOnly = true;
        T2DomainNameTextBox.Size = new System.Drawing.Size(181, 23);
        T2DomainNameTextBox.TabIndex = 22;
        // 
        // T1DomainNameTextBox
        // 
        T1DomainNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                     ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                      System.Windows.Forms.AnchorStyles.Right));
        T1DomainNameTextBox.Location = new System.Drawing.Point(86, 29);
        T1DomainNameTextBox.Margin = new System.Windows.Forms.Padding(2);
        T1DomainNameTextBox.Name = "T1DomainNameTextBox";
        T1DomainNameTextBox.ReadOnly = true;
        T1DomainNameTextBox.Size = new System.Drawing.Size(180, 23);
        T1DomainNameTextBox.TabIndex = 23;
        // 
        // SetParentChildPictureBox
        // 
        SetParentChildPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                          (System.Windows.Forms.AnchorStyles.Top |
                                           System.Windows.Forms.AnchorStyles.Right));
        SetParentChildPictureBox.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.success;
        SetParentChildPictureBox.Location = new System.Drawing.Point(799, 133);
        SetParentChildPictureBox.Margin = new System.Windows.Forms.Padding(2);
        SetParentChildPictureBox.Name = "SetParentChildPictureBox";
        SetParentChildPictureBox.Size = new System.Drawing.Size(20, 20);
        SetParentChildPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        SetParentChildPictureBox.TabIndex = 19;
        SetParentChildPictureBox.TabStop = false;
        SetParentChildPictureBox.Visible = false;
        // 
        // SetParentChildButton
        // 
        SetParentChildButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        SetParentChildButton.Enabled = false;
        SetParentChildButton.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.Green_pin;
        SetParentChildButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        SetParentChildButton.Location = new System.Drawing.Point(549, 131);
        SetParentChildButton.Margin = new System.Windows.Forms.Padding(2);
        SetParentChildButton.Name = "SetParentChildButton";
        SetParentChildButton.Size = new System.Drawing.Size(246, 28);
        SetParentChildButton.TabIndex = 18;
        SetParentChildButton.Text = "Mitgliedschaften setzen";
        SetParentChildButton.UseVisualStyleBackColor = true;
        SetParentChildButton.Click += new System.EventHandler(SetParentChildButton_Click);
        // 
        // tabControl1
        // 
        tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)
                             ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
                                System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        tabControl1.Controls.Add(folderTreeTabPage);
        tabControl1.Controls.Add(rightsTabPage);
        tabControl1.Controls.Add(adGroupsTabPage);
        tabControl1.Controls.Add(CurrentLogTabPage);
        tabControl1.Location = new System.Drawing.Point(8, 194);
        tabControl1.Margin = new System.Windows.Forms.Padding(2);
        tabControl1.Name = "tabControl1";
        tabControl1.SelectedIndex = 0;
        tabControl1.Size = new System.Drawing.Size(823, 326);
        tabControl1.TabIndex = 17;
        // 
        // folderTreeTabPage
        // 
        folderTreeTabPage.Controls.Add(AdGroupTreeView);
        folderTreeTabPage.Location = new System.Drawing.Point(4, 24);
        folderTreeTabPage.Margin = new System.Windows.Forms.Padding(2);
        folderTreeTabPage.Name = "folderTreeTabPage";
        folderTreeTabPage.Padding = new System.Windows.Forms.Padding(2);
        folderTreeTabPage.Size = new System.Drawing.Size(815, 298);
        folderTreeTabPage.TabIndex = 0;
        folderTreeTabPage.Text = "Ordnerstruktur";
        folderTreeTabPage.UseVisualStyleBackColor = true;
        // 
        // AdGroupTreeView
        // 
        AdGroupTreeView.CheckBoxes = true;
        AdGroupTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
        AdGroupTreeView.Location = new System.Drawing.Point(2, 2);
        AdGroupTreeView.Margin = new System.Windows.Forms.Padding(2);
        AdGroupTreeView.Name = "AdGroupTreeView";
        AdGroupTreeView.Size = new System.Drawing.Size(811, 294);
        AdGroupTreeView.TabIndex = 16;
        AdGroupTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(AdGroupTreeView_AfterCheck);
        // 
        // rightsTabPage
        // 
        rightsTabPage.Controls.Add(RightsTreeView);
        rightsTabPage.Location = new System.Drawing.Point(4, 24);
        rightsTabPage.Margin = new System.Windows.Forms.Padding(2);
        rightsTabPage.Name = "rightsTabPage";
        rightsTabPage.Padding = new System.Windows.Forms.Padding(2);
        rightsTabPage.Size = new System.Drawing.Size(815, 282);
        rightsTabPage.TabIndex = 1;
        rightsTabPage.Text = "Berechtigungen";
        rightsTabPage.UseVisualStyleBackColor = true;
        // 
        // RightsTreeView
        // 
        RightsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
        RightsTreeView.Location = new System.Drawing.Point(2, 2);
        RightsTreeView.Margin = new System.Windows.Forms.Padding(2);
        RightsTreeView.Name = "RightsTreeView";
        RightsTreeView.Size = new System.Drawing.Size(811, 278);
        RightsTreeView.TabIndex = 0;
        // 
        // adGroupsTabPage
        // 
        adGroupsTabPage.Controls.Add(AdGroupsTreeView);
        adGroupsTabPage.Location = new System.Drawing.Point(4, 24);
        adGroupsTabPage.Margin = new System.Windows.Forms.Padding(2);
        adGroupsTabPage.Name = "adGroupsTabPage";
        adGroupsTabPage.Size = new System.Drawing.Size(815, 282);
        adGroupsTabPage.TabIndex = 3;
        adGroupsTabPage.Text = "AD-Gruppen";
        adGroupsTabPage.UseVisualStyleBackColor = true;
        // 
        // AdGroupsTreeView
        // 
        AdGroupsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
        AdGroupsTreeView.Location = new System.Drawing.Point(0, 0);
        AdGroupsTreeView.Margin = new System.Windows.Forms.Padding(2);
        AdGroupsTreeView.Name = "AdGroupsTreeView";
        AdGroupsTreeView.Size = new System.Drawing.Size(815, 282);
        AdGroupsTreeView.TabIndex = 0;
        AdGroupsTreeView.DoubleClick += new System.EventHandler(AdGroupsTreeView_DoubleClick);
        // 
        // CurrentLogTabPage
        // 
        CurrentLogTabPage.Controls.Add(CurrentLogListView);
        CurrentLogTabPage.Controls.Add(panel1);
        CurrentLogTabPage.Location = new System.Drawing.Point(4, 24);
        CurrentLogTabPage.Margin = new System.Windows.Forms.Padding(2);
        CurrentLogTabPage.Name = "CurrentLogTabPage";
        CurrentLogTabPage.Padding = new System.Windows.Forms.Padding(2);
        CurrentLogTabPage.Size = new System.Drawing.Size(815, 282);
        CurrentLogTabPage.TabIndex = 2;
        CurrentLogTabPage.Text = "akt. Log";
        CurrentLogTabPage.UseVisualStyleBackColor = true;
        // 
        // CurrentLogListView
        // 
        CurrentLogListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
        {
            StateColumnHeader,
            TimestampColumnHeader,
            MessageColumnHeader
        });
        CurrentLogListView.Dock = System.Windows.Forms.DockStyle.Fill;
        CurrentLogListView.Location = new System.Drawing.Point(2, 2);
        CurrentLogListView.Margin = new System.Windows.Forms.Padding(2);
        CurrentLogListView.Name = "CurrentLogListView";
        CurrentLogListView.Size = new System.Drawing.Size(811, 229);
        CurrentLogListView.TabIndex = 2;
        CurrentLogListView.UseCompatibleStateImageBehavior = false;
        CurrentLogListView.View = System.Windows.Forms.View.Details;
        // 
        // StateColumnHeader
        // 
        StateColumnHeader.Text = "Status";
        StateColumnHeader.Width = 70;
        // 
        // TimestampColumnHeader
        // 
        TimestampColumnHeader.Text = "Zeitpunkt";
        TimestampColumnHeader.Width = 120;
        // 
        // MessageColumnHeader
        // 
        MessageColumnHeader.Text = "Meldung";
        MessageColumnHeader.Width = 800;
        // 
        // panel1
        // 
        panel1.Controls.Add(logExportButton);
        panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel1.Location = new System.Drawing.Point(2, 231);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(811, 49);
        panel1.TabIndex = 1;
        // 
        // logExportButton
        // 
        logExportButton.Location = new System.Drawing.Point(667, 15);
        logExportButton.Name = "logExportButton";
        logExportButton.Size = new System.Drawing.Size(141, 31);
        logExportButton.TabIndex = 0;
        logExportButton.Text = "E&xportieren";
        logExportButton.UseVisualStyleBackColor = true;
        logExportButton.Click += new System.EventHandler(logExportButton_Click);
        // 
        // SetNtfsRightsPictureBox
        // 
        SetNtfsRightsPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                         (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        SetNtfsRightsPictureBox.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.success;
        SetNtfsRightsPictureBox.Location = new System.Drawing.Point(799, 161);
        SetNtfsRightsPictureBox.Margin = new System.Windows.Forms.Padding(2);
        SetNtfsRightsPictureBox.Name = "SetNtfsRightsPictureBox";
        SetNtfsRightsPictureBox.Size = new System.Drawing.Size(20, 20);
        SetNtfsRightsPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        SetNtfsRightsPictureBox.TabIndex = 15;
        SetNtfsRightsPictureBox.TabStop = false;
        SetNtfsRightsPictureBox.Visible = false;
        // 
        // CreateGroupsInAdPictureBox
        // 
        CreateGroupsInAdPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                            (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        CreateGroupsInAdPictureBox.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.success;
        CreateGroupsInAdPictureBox.Location = new System.Drawing.Point(799, 105);
        CreateGroupsInAdPictureBox.Margin = new System.Windows.Forms.Padding(2);
        CreateGroupsInAdPictureBox.Name = "CreateGroupsInAdPictureBox";
        CreateGroupsInAdPictureBox.Size = new System.Drawing.Size(20, 20);
        CreateGroupsInAdPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        CreateGroupsInAdPictureBox.TabIndex = 14;
        CreateGroupsInAdPictureBox.TabStop = false;
        CreateGroupsInAdPictureBox.Visible = false;
        // 
        // pictureBox1
        // 
        pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
        pictureBox1.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.logo_berlin;
        pictureBox1.Location = new System.Drawing.Point(711, 520);
        pictureBox1.Margin = new System.Windows.Forms.Padding(2);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new System.Drawing.Size(116, 29);
        pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pictureBox1.TabIndex = 13;
        pictureBox1.TabStop = false;
        // 
        // FolderLabel
        // 
        FolderLabel.AutoSize = true;
        FolderLabel.Location = new System.Drawing.Point(127, 52);
        FolderLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        FolderLabel.Name = "FolderLabel";
        FolderLabel.Size = new System.Drawing.Size(0, 15);
        FolderLabel.TabIndex = 12;
        // 
        // GenerateAdGroupNamesPictureBox
        // 
        GenerateAdGroupNamesPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                                (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        GenerateAdGroupNamesPictureBox.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.success;
        GenerateAdGroupNamesPictureBox.Location = new System.Drawing.Point(799, 77);
        GenerateAdGroupNamesPictureBox.Margin = new System.Windows.Forms.Padding(2);
        GenerateAdGroupNamesPictureBox.Name = "GenerateAdGroupNamesPictureBox";
        GenerateAdGroupNamesPictureBox.Size = new System.Drawing.Size(20, 20);
        GenerateAdGroupNamesPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        GenerateAdGroupNamesPictureBox.TabIndex = 8;
        GenerateAdGroupNamesPictureBox.TabStop = false;
        GenerateAdGroupNamesPictureBox.Visible = false;
        // 
        // CreateDirectoriesPictureBox
        // 
        CreateDirectoriesPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                             (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        CreateDirectoriesPictureBox.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.success;
        CreateDirectoriesPictureBox.Location = new System.Drawing.Point(799, 49);
        CreateDirectoriesPictureBox.Margin = new System.Windows.Forms.Padding(2);
        CreateDirectoriesPictureBox.Name = "CreateDirectoriesPictureBox";
        CreateDirectoriesPictureBox.Size = new System.Drawing.Size(20, 20);
        CreateDirectoriesPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        CreateDirectoriesPictureBox.TabIndex = 7;
        CreateDirectoriesPictureBox.TabStop = false;
        CreateDirectoriesPictureBox.Visible = false;
        // 
        // CreateGroupsInAdButton
        // 
        CreateGroupsInAdButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                        (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        CreateGroupsInAdButton.Enabled = false;
        CreateGroupsInAdButton.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.Database;
        CreateGroupsInAdButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        CreateGroupsInAdButton.Location = new System.Drawing.Point(549, 103);
        CreateGroupsInAdButton.Margin = new System.Windows.Forms.Padding(2);
        CreateGroupsInAdButton.Name = "CreateGroupsInAdButton";
        CreateGroupsInAdButton.Size = new System.Drawing.Size(246, 28);
        CreateGroupsInAdButton.TabIndex = 5;
        CreateGroupsInAdButton.Text = "Gruppen im AD anlegen";
        CreateGroupsInAdButton.UseVisualStyleBackColor = true;
        CreateGroupsInAdButton.Click += new System.EventHandler(CreateaADGroupsButton_Click);
        // 
        // SetNtfsRightsButton
        // 
        SetNtfsRightsButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                     (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        SetNtfsRightsButton.Enabled = false;
        SetNtfsRightsButton.Image = (System.Drawing.Image)resources.GetObject("SetNtfsRightsButton.Image");
        SetNtfsRightsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        SetNtfsRightsButton.Location = new System.Drawing.Point(549, 159);
        SetNtfsRightsButton.Margin = new System.Windows.Forms.Padding(2);
        SetNtfsRightsButton.Name = "SetNtfsRightsButton";
        SetNtfsRightsButton.Size = new System.Drawing.Size(246, 28);
        SetNtfsRightsButton.TabIndex = 6;
        SetNtfsRightsButton.Text = "NTFS-Berechtigungen setzen";
        SetNtfsRightsButton.UseVisualStyleBackColor = true;
        SetNtfsRightsButton.Click += new System.EventHandler(SetNtfsRightsButton_Click);
        // 
        // GenerateAdGroupNamesButton
        // 
        GenerateAdGroupNamesButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                            (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        GenerateAdGroupNamesButton.Enabled = false;
        GenerateAdGroupNamesButton.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.People;
        GenerateAdGroupNamesButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        GenerateAdGroupNamesButton.Location = new System.Drawing.Point(549, 75);
        GenerateAdGroupNamesButton.Margin = new System.Windows.Forms.Padding(2);
        GenerateAdGroupNamesButton.Name = "GenerateAdGroupNamesButton";
        GenerateAdGroupNamesButton.Size = new System.Drawing.Size(246, 28);
        GenerateAdGroupNamesButton.TabIndex = 4;
        GenerateAdGroupNamesButton.Text = "AD-Gruppennamen generieren";
        GenerateAdGroupNamesButton.UseVisualStyleBackColor = true;
        GenerateAdGroupNamesButton.Click += new System.EventHandler(GenerateAdGroupNamesButton_Click);
        // 
        // CreateDirectoriesButton
        // 
        CreateDirectoriesButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                         (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        CreateDirectoriesButton.Enabled = false;
        CreateDirectoriesButton.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.Folder;
        CreateDirectoriesButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        CreateDirectoriesButton.Location = new System.Drawing.Point(549, 47);
        CreateDirectoriesButton.Margin = new System.Windows.Forms.Padding(2);
        CreateDirectoriesButton.Name = "CreateDirectoriesButton";
        CreateDirectoriesButton.Size = new System.Drawing.Size(246, 28);
        CreateDirectoriesButton.TabIndex = 3;
        CreateDirectoriesButton.Text = "Verzeichnisse anlegen";
        CreateDirectoriesButton.UseVisualStyleBackColor = true;
        CreateDirectoriesButton.Click += new System.EventHandler(CreateDirectoriesButton_Click);
        // 
        // ActiveDirectoryTabPage
        // 
        ActiveDirectoryTabPage.Controls.Add(NewDomainGroupBox);
        ActiveDirectoryTabPage.Controls.Add(NewDomainButton);
        ActiveDirectoryTabPage.Controls.Add(DomainsComboBox);
        ActiveDirectoryTabPage.Controls.Add(label2);
        ActiveDirectoryTabPage.Location = new System.Drawing.Point(4, 24);
        ActiveDirectoryTabPage.Margin = new System.Windows.Forms.Padding(2);
        ActiveDirectoryTabPage.Name = "ActiveDirectoryTabPage";
        ActiveDirectoryTabPage.Padding = new System.Windows.Forms.Padding(2);
        ActiveDirectoryTabPage.Size = new System.Drawing.Size(838, 515);
        ActiveDirectoryTabPage.TabIndex = 2;
        ActiveDirectoryTabPage.Text = "Active Directory";
        ActiveDirectoryTabPage.UseVisualStyleBackColor = true;
        // 
        // NewDomainGroupBox
        // 
        NewDomainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                   ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                    System.Windows.Forms.AnchorStyles.Right));
        NewDomainGroupBox.Controls.Add(DomainCaptionTextBox);
        NewDomainGroupBox.Controls.Add(label4);
        NewDomainGroupBox.Controls.Add(AbortDomainButton);
        NewDomainGroupBox.Controls.Add(SaveDomainButton);
        NewDomainGroupBox.Controls.Add(NewDomainTextBox);
        NewDomainGroupBox.Controls.Add(label3);
        NewDomainGroupBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold,
                                                         System.Drawing.GraphicsUnit.Point);
        NewDomainGroupBox.Location = new System.Drawing.Point(118, 63);
        NewDomainGroupBox.Margin = new System.Windows.Forms.Padding(2);
        NewDomainGroupBox.Name = "NewDomainGroupBox";
        NewDomainGroupBox.Padding = new System.Windows.Forms.Padding(2);
        NewDomainGroupBox.Size = new System.Drawing.Size(554, 91);
        NewDomainGroupBox.TabIndex = 3;
        NewDomainGroupBox.TabStop = false;
        NewDomainGroupBox.Text = "Neue Domäne einbinden";
        NewDomainGroupBox.Visible = false;
        // 
        // DomainCaptionTextBox
        // 
        DomainCaptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                       System.Windows.Forms.AnchorStyles.Right));
        DomainCaptionTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
        DomainCaptionTextBox.Location = new System.Drawing.Point(94, 20);
        DomainCaptionTextBox.Margin = new System.Windows.Forms.Padding(2);
        DomainCaptionTextBox.Name = "DomainCaptionTextBox";
        DomainCaptionTextBox.Size = new System.Drawing.Size(457, 23);
        DomainCaptionTextBox.TabIndex = 1;
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Font = new System.Drawing.Font("Segoe UI", 9F);
        label4.Location = new System.Drawing.Point(4, 22);
        label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(78, 15);
        label4.TabIndex = 0;
        label4.Text = "Bezeichnung:";
        // 
        // AbortDomainButton
        // 
        AbortDomainButton.Font = new System.Drawing.Font("Segoe UI", 9F);
        AbortDomainButton.Location = new System.Drawing.Point(145, 64);
        AbortDomainButton.Margin = new System.Windows.Forms.Padding(2);
        AbortDomainButton.Name = "AbortDomainButton";
        AbortDomainButton.Size = new System.Drawing.Size(121, 20);
        AbortDomainButton.TabIndex = 5;
        AbortDomainButton.Text = "Abbrechen";
        AbortDomainButton.UseVisualStyleBackColor = true;
        AbortDomainButton.Click += new System.EventHandler(AbortDomainButton_Click);
        // 
        // SaveDomainButton
        // 
        SaveDomainButton.Enabled = false;
        SaveDomainButton.Font = new System.Drawing.Font("Segoe UI", 9F);
        SaveDomainButton.Image = (System.Drawing.Image)resources.GetObject("SaveDomainButton.Image");
        SaveDomainButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        SaveDomainButton.Location = new System.Drawing.Point(4, 64);
        SaveDomainButton.Margin = new System.Windows.Forms.Padding(2);
        SaveDomainButton.Name = "SaveDomainButton";
        SaveDomainButton.Size = new System.Drawing.Size(136, 20);
        SaveDomainButton.TabIndex = 4;
        SaveDomainButton.Text = "Speichern";
        SaveDomainButton.UseVisualStyleBackColor = true;
        SaveDomainButton.Click += new System.EventHandler(SaveDomainButton_Click);
        // 
        // NewDomainTextBox
        // 
        NewDomainTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                                  ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                   System.Windows.Forms.AnchorStyles.Right));
        NewDomainTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
        NewDomainTextBox.Location = new System.Drawing.Point(94, 42);
        NewDomainTextBox.Margin = new System.Windows.Forms.Padding(2);
        NewDomainTextBox.Name = "NewDomainTextBox";
        NewDomainTextBox.Size = new System.Drawing.Size(457, 23);
        NewDomainTextBox.TabIndex = 3;
        NewDomainTextBox.Validating += new System.ComponentModel.CancelEventHandler(DomainNameTextBox_Validating);
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Font = new System.Drawing.Font("Segoe UI", 9F);
        label3.Location = new System.Drawing.Point(4, 44);
        label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(82, 15);
        label3.TabIndex = 2;
        label3.Text = "Domainname:";
        // 
        // NewDomainButton
        // 
        NewDomainButton.Image = (System.Drawing.Image)resources.GetObject("NewDomainButton.Image");
        NewDomainButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        NewDomainButton.Location = new System.Drawing.Point(118, 34);
        NewDomainButton.Margin = new System.Windows.Forms.Padding(2);
        NewDomainButton.Name = "NewDomainButton";
        NewDomainButton.Size = new System.Drawing.Size(186, 20);
        NewDomainButton.TabIndex = 2;
        NewDomainButton.Text = "Neue Domäne hinzufügen";
        NewDomainButton.UseVisualStyleBackColor = true;
        NewDomainButton.Click += new System.EventHandler(NewDomainButton_Click);
        // 
        // DomainsComboBox
        // 
        DomainsComboBox.FormattingEnabled = true;
        DomainsComboBox.Location = new System.Drawing.Point(118, 4);
        DomainsComboBox.Margin = new System.Windows.Forms.Padding(2);
        DomainsComboBox.Name = "DomainsComboBox";
        DomainsComboBox.Size = new System.Drawing.Size(557, 23);
        DomainsComboBox.TabIndex = 1;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(6, 5);
        label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(103, 15);
        label2.TabIndex = 0;
        label2.Text = "Auswahl Domäne:";
        // 
        // ExcelDataTabPage
        // 
        ExcelDataTabPage.Controls.Add(ExcelDataGridView);
        ExcelDataTabPage.Controls.Add(ExcelDataPanel);
        ExcelDataTabPage.Location = new System.Drawing.Point(4, 24);
        ExcelDataTabPage.Margin = new System.Windows.Forms.Padding(2);
        ExcelDataTabPage.Name = "ExcelDataTabPage";
        ExcelDataTabPage.Padding = new System.Windows.Forms.Padding(2);
        ExcelDataTabPage.Size = new System.Drawing.Size(838, 551);
        ExcelDataTabPage.TabIndex = 4;
        ExcelDataTabPage.Text = "Excel-Daten";
        ExcelDataTabPage.UseVisualStyleBackColor = true;
        // 
        // ExcelDataPanel
        // 
        ExcelDataPanel.Controls.Add(SaveExcelDataButton);
        ExcelDataPanel.Controls.Add(ExcelSheetsComboBox);
        ExcelDataPanel.Controls.Add(ExcelSheetLabel);
        ExcelDataPanel.Dock = System.Windows.Forms.DockStyle.Top;
        ExcelDataPanel.Location = new System.Drawing.Point(2, 2);
        ExcelDataPanel.Name = "ExcelDataPanel";
        ExcelDataPanel.Size = new System.Drawing.Size(834, 45);
        ExcelDataPanel.TabIndex = 0;
        // 
        // ExcelSheetLabel
        // 
        ExcelSheetLabel.AutoSize = true;
        ExcelSheetLabel.Location = new System.Drawing.Point(10, 12);
        ExcelSheetLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        ExcelSheetLabel.Name = "ExcelSheetLabel";
        ExcelSheetLabel.Size = new System.Drawing.Size(98, 15);
        ExcelSheetLabel.TabIndex = 0;
        ExcelSheetLabel.Text = "Tabellenblatt:";
        // 
        // ExcelSheetsComboBox
        // 
        ExcelSheetsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        ExcelSheetsComboBox.FormattingEnabled = true;
        ExcelSheetsComboBox.Location = new System.Drawing.Point(112, 9);
        ExcelSheetsComboBox.Margin = new System.Windows.Forms.Padding(2);
        ExcelSheetsComboBox.Name = "ExcelSheetsComboBox";
        ExcelSheetsComboBox.Size = new System.Drawing.Size(250, 23);
        ExcelSheetsComboBox.TabIndex = 1;
        ExcelSheetsComboBox.SelectedIndexChanged += new System.EventHandler(ExcelSheetsComboBox_SelectedIndexChanged);
        // 
        // SaveExcelDataButton
        // 
        SaveExcelDataButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                     (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        SaveExcelDataButton.Enabled = false;
        SaveExcelDataButton.Image = (System.Drawing.Image)resources.GetObject("SaveDomainButton.Image");
        SaveExcelDataButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        SaveExcelDataButton.Location = new System.Drawing.Point(680, 7);
        SaveExcelDataButton.Margin = new System.Windows.Forms.Padding(2);
        SaveExcelDataButton.Name = "SaveExcelDataButton";
        SaveExcelDataButton.Size = new System.Drawing.Size(146, 28);
        SaveExcelDataButton.TabIndex = 2;
        SaveExcelDataButton.Text = "Speichern";
        SaveExcelDataButton.UseVisualStyleBackColor = true;
        SaveExcelDataButton.Click += new System.EventHandler(SaveExcelDataButton_Click);
        // 
        // ExcelDataGridView
        // 
        ExcelDataGridView.AllowUserToOrderColumns = true;
        ExcelDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)
                                   ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
                                      System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        ExcelDataGridView.ColumnHeadersHeightSizeMode =
            System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        ExcelDataGridView.Location = new System.Drawing.Point(2, 52);
        ExcelDataGridView.Margin = new System.Windows.Forms.Padding(2);
        ExcelDataGridView.Name = "ExcelDataGridView";
        ExcelDataGridView.RowHeadersWidth = 62;
        ExcelDataGridView.Size = new System.Drawing.Size(834, 497);
        ExcelDataGridView.TabIndex = 1;
        ExcelDataGridView.CellValueChanged +=
            new System.Windows.Forms.DataGridViewCellEventHandler(ExcelDataGridView_CellValueChanged);
        // 
        // SettingsTabPage
        // 
        SettingsTabPage.Controls.Add(ValidationSettingsGroupBox);
        SettingsTabPage.Controls.Add(label1);
        SettingsTabPage.Controls.Add(TablesListBox);
        SettingsTabPage.Location = new System.Drawing.Point(4, 24);
        SettingsTabPage.Margin = new System.Windows.Forms.Padding(2);
        SettingsTabPage.Name = "SettingsTabPage";
        SettingsTabPage.Padding = new System.Windows.Forms.Padding(2);
        SettingsTabPage.Size = new System.Drawing.Size(838, 515);
        SettingsTabPage.TabIndex = 1;
        SettingsTabPage.Text = "Einstellungen";
        SettingsTabPage.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(6, 2);
        label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(51, 15);
        label1.TabIndex = 1;
        label1.Text = "Tabellen";
        // 
        // TablesListBox
        // 
        TablesListBox.DisplayMember = "Name";
        TablesListBox.FormattingEnabled = true;
        TablesListBox.Location = new System.Drawing.Point(6, 19);
        TablesListBox.Margin = new System.Windows.Forms.Padding(2);
        TablesListBox.Name = "TablesListBox";
        TablesListBox.Size = new System.Drawing.Size(133, 184);
        TablesListBox.TabIndex = 0;
        // 
        // ValidationSettingsGroupBox
        // 
        ValidationSettingsGroupBox.Controls.Add(MaxDnLengthNumericUpDown);
        ValidationSettingsGroupBox.Controls.Add(MaxGroupNameLengthNumericUpDown);
        ValidationSettingsGroupBox.Controls.Add(MaxDnLengthLabel);
        ValidationSettingsGroupBox.Controls.Add(MaxGroupNameLengthLabel);
        ValidationSettingsGroupBox.Location = new System.Drawing.Point(155, 19);
        ValidationSettingsGroupBox.Margin = new System.Windows.Forms.Padding(2);
        ValidationSettingsGroupBox.Name = "ValidationSettingsGroupBox";
        ValidationSettingsGroupBox.Padding = new System.Windows.Forms.Padding(2);
        ValidationSettingsGroupBox.Size = new System.Drawing.Size(450, 100);
        ValidationSettingsGroupBox.TabIndex = 2;
        ValidationSettingsGroupBox.TabStop = false;
        ValidationSettingsGroupBox.Text = "Validierungseinstellungen";
        // 
        // MaxGroupNameLengthLabel
        // 
        MaxGroupNameLengthLabel.AutoSize = true;
        MaxGroupNameLengthLabel.Location = new System.Drawing.Point(10, 25);
        MaxGroupNameLengthLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        MaxGroupNameLengthLabel.Name = "MaxGroupNameLengthLabel";
        MaxGroupNameLengthLabel.Size = new System.Drawing.Size(205, 15);
        MaxGroupNameLengthLabel.TabIndex = 0;
        MaxGroupNameLengthLabel.Text = "Max. Länge Gruppenname (Zeichen):";
        // 
        // MaxGroupNameLengthNumericUpDown
        // 
        MaxGroupNameLengthNumericUpDown.Location = new System.Drawing.Point(220, 23);
        MaxGroupNameLengthNumericUpDown.Margin = new System.Windows.Forms.Padding(2);
        MaxGroupNameLengthNumericUpDown.Maximum = new decimal(new int[]
        {
            256,
            0,
            0,
            0
        });
        MaxGroupNameLengthNumericUpDown.Minimum = new decimal(new int[]
        {
            1,
            0,
            0,
            0
        });
        MaxGroupNameLengthNumericUpDown.Name = "MaxGroupNameLengthNumericUpDown";
        MaxGroupNameLengthNumericUpDown.Size = new System.Drawing.Size(80, 23);
        MaxGroupNameLengthNumericUpDown.TabIndex = 1;
        MaxGroupNameLengthNumericUpDown.Value = new decimal(new int[]
        {
            64,
            0,
            0,
            0
        });
        MaxGroupNameLengthNumericUpDown.ValueChanged +=
            new System.EventHandler(MaxGroupNameLengthNumericUpDown_ValueChanged);
        // 
        // MaxDnLengthLabel
        // 
        MaxDnLengthLabel.AutoSize = true;
        MaxDnLengthLabel.Location = new System.Drawing.Point(10, 58);
        MaxDnLengthLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        MaxDnLengthLabel.Name = "MaxDnLengthLabel";
        MaxDnLengthLabel.Size = new System.Drawing.Size(203, 15);
        MaxDnLengthLabel.TabIndex = 2;
        MaxDnLengthLabel.Text = "Max. Länge Distinguished Name (DN):";
        // 
        // MaxDnLengthNumericUpDown
        // 
        MaxDnLengthNumericUpDown.Location = new System.Drawing.Point(220, 56);
        MaxDnLengthNumericUpDown.Margin = new System.Windows.Forms.Padding(2);
        MaxDnLengthNumericUpDown.Maximum = new decimal(new int[]
        {
            512,
            0,
            0,
            0
        });
        MaxDnLengthNumericUpDown.Minimum = new decimal(new int[]
        {
            1,
            0,
            0,
            0
        });
        MaxDnLengthNumericUpDown.Name = "MaxDnLengthNumericUpDown";
        MaxDnLengthNumericUpDown.Size = new System.Drawing.Size(80, 23);
        MaxDnLengthNumericUpDown.TabIndex = 3;
        MaxDnLengthNumericUpDown.Value = new decimal(new int[]
        {
            135,
            0,
            0,
            0
        });
        MaxDnLengthNumericUpDown.ValueChanged += new System.EventHandler(MaxDnLengthNumericUpDown_ValueChanged);
        // 
        // LogTabPage
        // 
        LogTabPage.Controls.Add(LogListBox);
        LogTabPage.Location = new System.Drawing.Point(4, 24);
        LogTabPage.Margin = new System.Windows.Forms.Padding(2);
        LogTabPage.Name = "LogTabPage";
        LogTabPage.Padding = new System.Windows.Forms.Padding(2);
        LogTabPage.Size = new System.Drawing.Size(838, 515);
        LogTabPage.TabIndex = 3;
        LogTabPage.Text = "Log";
        LogTabPage.UseVisualStyleBackColor = true;
        // 
        // LogListBox
        // 
        LogListBox.Dock = System.Windows.Forms.DockStyle.Fill;
        LogListBox.FormattingEnabled = true;
        LogListBox.Location = new System.Drawing.Point(2, 2);
        LogListBox.Margin = new System.Windows.Forms.Padding(2);
        LogListBox.Name = "LogListBox";
        LogListBox.Size = new System.Drawing.Size(834, 511);
        LogListBox.TabIndex = 0;
        LogListBox.DoubleClick += new System.EventHandler(LogListBox_DoubleClick);
        // 
        // BottomPanel
        // 
        BottomPanel.Controls.Add(statusStrip1);
        BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        BottomPanel.Location = new System.Drawing.Point(0, 579);
        BottomPanel.Margin = new System.Windows.Forms.Padding(2);
        BottomPanel.Name = "BottomPanel";
        BottomPanel.Size = new System.Drawing.Size(846, 34);
        BottomPanel.TabIndex = 1;
        // 
        // statusStrip1
        // 
        statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
        statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
        {
            VersionToolStripStatusLabel,
            toolStripProgressBar1,
            StateToolStripStatusLabel
        });
        statusStrip1.Location = new System.Drawing.Point(0, 12);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
        statusStrip1.Size = new System.Drawing.Size(846, 22);
        statusStrip1.TabIndex = 0;
        statusStrip1.Text = "statusStrip1";
        // 
        // VersionToolStripStatusLabel
        // 
        VersionToolStripStatusLabel.Name = "VersionToolStripStatusLabel";
        VersionToolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
        // 
        // toolStripProgressBar1
        // 
        toolStripProgressBar1.Name = "toolStripProgressBar1";
        toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
        // 
        // StateToolStripStatusLabel
        // 
        StateToolStripStatusLabel.Name = "StateToolStripStatusLabel";
        StateToolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
        // 
        // DownLoadExcelTemplateButton
        // 
        DownLoadExcelTemplateButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                                             (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        DownLoadExcelTemplateButton.Image = BELTARIA.FilesystemAd.CreatorApp.Properties.Resources.Download;
        DownLoadExcelTemplateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        DownLoadExcelTemplateButton.Location = new System.Drawing.Point(589, 7);
        DownLoadExcelTemplateButton.Name = "DownLoadExcelTemplateButton";
        DownLoadExcelTemplateButton.Size = new System.Drawing.Size(206, 28);
        DownLoadExcelTemplateButton.TabIndex = 23;
        DownLoadExcelTemplateButton.Text = "Vorlage herunterladen";
        DownLoadExcelTemplateButton.UseVisualStyleBackColor = true;
        DownLoadExcelTemplateButton.Click += new System.EventHandler(DownLoadExcelTemplateButton_Click);
        // 
        // StartForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(846, 613);
        Controls.Add(MainTabControl);
        Controls.Add(BottomPanel);
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        Margin = new System.Windows.Forms.Padding(2);
        MinimumSize = new System.Drawing.Size(355, 316);
        Name = "StartForm";
        Text = "Fileservice Generierung";
        Load += new System.EventHandler(StartForm_Load);
        MainTabControl.ResumeLayout(false);
        StartTabPage.ResumeLayout(false);
        StartTabPage.PerformLayout();
        DomainsTableLayoutPanel.ResumeLayout(false);
        DomainsTableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)SetParentChildPictureBox)
            .EndInit();
        tabControl1.ResumeLayout(false);
        folderTreeTabPage.ResumeLayout(false);
        rightsTabPage.ResumeLayout(false);
        adGroupsTabPage.ResumeLayout(false);
        CurrentLogTabPage.ResumeLayout(false);
        panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)SetNtfsRightsPictureBox)
            .EndInit();
        ((System.ComponentModel.ISupportInitialize)CreateGroupsInAdPictureBox)
            .EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox1)
            .EndInit();
        ((System.ComponentModel.ISupportInitialize)GenerateAdGroupNamesPictureBox)
            .EndInit();
        ((System.ComponentModel.ISupportInitialize)CreateDirectoriesPictureBox)
            .EndInit();
        ActiveDirectoryTabPage.ResumeLayout(false);
        ActiveDirectoryTabPage.PerformLayout();
        NewDomainGroupBox.ResumeLayout(false);
        NewDomainGroupBox.PerformLayout();
        ExcelDataTabPage.ResumeLayout(false);
        ExcelDataPanel.ResumeLayout(false);
        ExcelDataPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)ExcelDataGridView)
            .EndInit();
        SettingsTabPage.ResumeLayout(false);
        SettingsTabPage.PerformLayout();
        ValidationSettingsGroupBox.ResumeLayout(false);
        ValidationSettingsGroupBox.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)MaxDnLengthNumericUpDown)
            .EndInit();
        ((System.ComponentModel.ISupportInitialize)MaxGroupNameLengthNumericUpDown)
            .EndInit();
        LogTabPage.ResumeLayout(false);
        BottomPanel.ResumeLayout(false);
        BottomPanel.PerformLayout();
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        ResumeLayout(false);
    }
}
