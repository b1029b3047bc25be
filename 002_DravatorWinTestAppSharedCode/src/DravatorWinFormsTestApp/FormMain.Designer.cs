namespace DravatorWinFormsTestApp
{
    partial class FormMain
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.buttonOpenDatabase = new System.Windows.Forms.Button();
            this.listBoxPlacements = new System.Windows.Forms.ListBox();
            this.buttonPlayPlacement = new System.Windows.Forms.Button();
            this.buttonLoadPlacement = new System.Windows.Forms.Button();
            this.labelPlacements = new System.Windows.Forms.Label();
            this.textBoxAppId = new System.Windows.Forms.TextBox();
            this.labelApiEndpoint = new System.Windows.Forms.Label();
            this.textBoxApiEndpoint = new System.Windows.Forms.TextBox();
            this.labelAppId = new System.Windows.Forms.Label();
            this.buttonStartZenteza = new System.Windows.Forms.Button();
            this.tabPageOptions = new System.Windows.Forms.TabPage();
            this.checkBoxMuteSound = new System.Windows.Forms.CheckBox();
            this.labelInitializationOptions = new System.Windows.Forms.Label();
            this.textBoxYPosition = new System.Windows.Forms.TextBox();
            this.labelYPosition = new System.Windows.Forms.Label();
            this.textBoxXPosition = new System.Windows.Forms.TextBox();
            this.labelXPosition = new System.Windows.Forms.Label();
            this.labelPlayAdOptions = new System.Windows.Forms.Label();
            this.textBoxIncentivizedContinueText = new System.Windows.Forms.TextBox();
            this.labelContinue = new System.Windows.Forms.Label();
            this.textBoxIncentivizedCloseText = new System.Windows.Forms.TextBox();
            this.labelClose = new System.Windows.Forms.Label();
            this.textBoxIncentivizedBodyText = new System.Windows.Forms.TextBox();
            this.labelBody = new System.Windows.Forms.Label();
            this.textBoxIncentivizedTitleText = new System.Windows.Forms.TextBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelIncentivizedAlertText = new System.Windows.Forms.Label();
            this.tabPageDebug = new System.Windows.Forms.TabPage();
            this.checkBoxEnableWebView2Debugging = new System.Windows.Forms.CheckBox();
            this.textBoxCharlesProxyPort = new System.Windows.Forms.TextBox();
            this.labelCharlesPort = new System.Windows.Forms.Label();
            this.textBoxCharlesAddress = new System.Windows.Forms.TextBox();
            this.labelCharlesAddress = new System.Windows.Forms.Label();
            this.checkBoxEnableCharlesProxy = new System.Windows.Forms.CheckBox();
            this.tabPagePrivacy = new System.Windows.Forms.TabPage();
            this.groupBoxGdpr = new System.Windows.Forms.GroupBox();
            this.labelGdprConsentMsgVer = new System.Windows.Forms.Label();
            this.textBoxGdprConsentMsgVer = new System.Windows.Forms.TextBox();
            this.buttonGdprSet = new System.Windows.Forms.Button();
            this.comboBoxGdpr = new System.Windows.Forms.ComboBox();
            this.labelGdprOverrideInfo = new System.Windows.Forms.Label();
            this.buttonGdprReset = new System.Windows.Forms.Button();
            this.buttonGdprGet = new System.Windows.Forms.Button();
            this.labelGdprCurrentSettings = new System.Windows.Forms.Label();
            this.checkBoxGdprEuropeanOverride = new System.Windows.Forms.CheckBox();
            this.groupBoxCcpa = new System.Windows.Forms.GroupBox();
            this.buttonCcpaSet = new System.Windows.Forms.Button();
            this.comboBoxCcpa = new System.Windows.Forms.ComboBox();
            this.buttonCcpaReset = new System.Windows.Forms.Button();
            this.buttonCcpaGet = new System.Windows.Forms.Button();
            this.labelCcpaCurrentSettings = new System.Windows.Forms.Label();
            this.groupBoxCoppa = new System.Windows.Forms.GroupBox();
            this.buttonCoppaSet = new System.Windows.Forms.Button();
            this.comboBoxCoppa = new System.Windows.Forms.ComboBox();
            this.buttonCoppaReset = new System.Windows.Forms.Button();
            this.buttonCoppaGet = new System.Windows.Forms.Button();
            this.labelCoppaCurrentSettings = new System.Windows.Forms.Label();
            this.panelPlatformDisabledMsaid = new System.Windows.Forms.Panel();
            this.labelPlatformDisabledMsaid = new System.Windows.Forms.Label();
            this.labelPlatformDisabledMsaidValue = new System.Windows.Forms.Label();
            this.groupBoxAdvertiserId = new System.Windows.Forms.GroupBox();
            this.checkBoxDisableAshwidTracking = new System.Windows.Forms.CheckBox();
            this.labelAdvertiserIdTitle = new System.Windows.Forms.Label();
            this.labelAdvertiserId = new System.Windows.Forms.Label();
            this.labelAdvertiserIdValue = new System.Windows.Forms.Label();
            this.buttonRefreshAdvertiserId = new System.Windows.Forms.Button();
            this.labelAshwid = new System.Windows.Forms.Label();
            this.labelAshwidValue = new System.Windows.Forms.Label();
            this.buttonRefreshAshwid = new System.Windows.Forms.Button();
            this.tabPageHeaderBidding = new System.Windows.Forms.TabPage();
            this.tabPageDatabase = new System.Windows.Forms.TabPage();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.txtBoxDiagnosticLog = new System.Windows.Forms.TextBox();
            this.tabControlMain.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tabPageOptions.SuspendLayout();
            this.tabPageDebug.SuspendLayout();
            this.tabPagePrivacy.SuspendLayout();
            this.groupBoxGdpr.SuspendLayout();
            this.groupBoxCcpa.SuspendLayout();
            this.groupBoxCoppa.SuspendLayout();
            this.panelPlatformDisabledMsaid.SuspendLayout();
            this.groupBoxAdvertiserId.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlMain.Controls.Add(this.tabPageMain);
            this.tabControlMain.Controls.Add(this.tabPageOptions);
            this.tabControlMain.Controls.Add(this.tabPageDebug);
            this.tabControlMain.Controls.Add(this.tabPagePrivacy);
            this.tabControlMain.Controls.Add(this.tabPageHeaderBidding);
            this.tabControlMain.Controls.Add(this.tabPageDatabase);
            this.tabControlMain.Controls.Add(this.tabPageLog);
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(980, 540);
            this.tabControlMain.TabIndex = 0;
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.Add(this.buttonOpenDatabase);
            this.tabPageMain.Controls.Add(this.listBoxPlacements);
            this.tabPageMain.Controls.Add(this.buttonPlayPlacement);
            this.tabPageMain.Controls.Add(this.buttonLoadPlacement);
            this.tabPageMain.Controls.Add(this.labelPlacements);
            this.tabPageMain.Controls.Add(this.textBoxAppId);
            this.tabPageMain.Controls.Add(this.labelApiEndpoint);
            this.tabPageMain.Controls.Add(this.textBoxApiEndpoint);
            this.tabPageMain.Controls.Add(this.labelAppId);
            this.tabPageMain.Controls.Add(this.buttonStartZenteza);
            this.tabPageMain.Location = new System.Drawing.Point(4, 24);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMain.Size = new System.Drawing.Size(972, 512);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Main";
            this.tabPageMain.UseVisualStyleBackColor = true;
            // 
            // buttonOpenDatabase
            // 
            this.buttonOpenDatabase.Location = new System.Drawing.Point(44, 252);
            this.buttonOpenDatabase.Margin = new System.Windows.Forms.Padding(2);
            this.buttonOpenDatabase.Name = "buttonOpenDatabase";
            this.buttonOpenDatabase.Size = new System.Drawing.Size(167, 20);
            this.buttonOpenDatabase.TabIndex = 10;
            this.buttonOpenDatabase.Text = "Show Data in Explorer";
            this.buttonOpenDatabase.UseVisualStyleBackColor = true;
            this.buttonOpenDatabase.Click += new System.EventHandler(this.buttonOpenDatabase_Click);
            // 
            // listBoxPlacements
            // 
            this.listBoxPlacements.FormattingEnabled = true;
            this.listBoxPlacements.ItemHeight = 15;
            this.listBoxPlacements.Location = new System.Drawing.Point(31, 97);
            this.listBoxPlacements.Margin = new System.Windows.Forms.Padding(2);
            this.listBoxPlacements.Name = "listBoxPlacements";
            this.listBoxPlacements.Size = new System.Drawing.Size(202, 139);
            this.listBoxPlacements.TabIndex = 6;
            // 
            // buttonPlayPlacement
            // 
            this.buttonPlayPlacement.Enabled = false;
            this.buttonPlayPlacement.Location = new System.Drawing.Point(249, 142);
            this.buttonPlayPlacement.Margin = new System.Windows.Forms.Padding(2);
            this.buttonPlayPlacement.Name = "buttonPlayPlacement";
            this.buttonPlayPlacement.Size = new System.Drawing.Size(76, 20);
            this.buttonPlayPlacement.TabIndex = 8;
            this.buttonPlayPlacement.Text = "Play";
            this.buttonPlayPlacement.UseVisualStyleBackColor = true;
            this.buttonPlayPlacement.Click += new System.EventHandler(this.buttonPlayPlacement_Click);
            // 
            // buttonLoadPlacement
            // 
            this.buttonLoadPlacement.Enabled = false;
            this.buttonLoadPlacement.Location = new System.Drawing.Point(250, 112);
            this.buttonLoadPlacement.Margin = new System.Windows.Forms.Padding(2);
            this.buttonLoadPlacement.Name = "buttonLoadPlacement";
            this.buttonLoadPlacement.Size = new System.Drawing.Size(76, 20);
            this.buttonLoadPlacement.TabIndex = 7;
            this.buttonLoadPlacement.Text = "Load";
            this.buttonLoadPlacement.UseVisualStyleBackColor = true;
            this.buttonLoadPlacement.Click += new System.EventHandler(this.buttonLoadPlacement_Click);
            // 
            // labelPlacements
            // 
            this.labelPlacements.AutoSize = true;
            this.labelPlacements.Location = new System.Drawing.Point(31, 75);
            this.labelPlacements.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPlacements.Name = "labelPlacements";
            this.labelPlacements.Size = new System.Drawing.Size(71, 15);
            this.labelPlacements.TabIndex = 5;
            this.labelPlacements.Text = "Placements:";
            // 
            // textBoxAppId
            // 
            this.textBoxAppId.Location = new System.Drawing.Point(199, 26);
            this.textBoxAppId.Name = "textBoxAppId";
            this.textBoxAppId.Size = new System.Drawing.Size(138, 23);
            this.textBoxAppId.TabIndex = 2;
            // 
            // labelApiEndpoint
            // 
            this.labelApiEndpoint.AutoSize = true;
            this.labelApiEndpoint.Location = new System.Drawing.Point(343, 28);
            this.labelApiEndpoint.Name = "labelApiEndpoint";
            this.labelApiEndpoint.Size = new System.Drawing.Size(79, 15);
            this.labelApiEndpoint.TabIndex = 3;
            this.labelApiEndpoint.Text = "Api Endpoint:";
            // 
            // textBoxApiEndpoint
            // 
            this.textBoxApiEndpoint.Location = new System.Drawing.Point(428, 26);
            this.textBoxApiEndpoint.Name = "textBoxApiEndpoint";
            this.textBoxApiEndpoint.Size = new System.Drawing.Size(192, 23);
            this.textBoxApiEndpoint.TabIndex = 4;
            this.textBoxApiEndpoint.Text = "https://config.ads.zenteza.com";
            // 
            // labelAppId
            // 
            this.labelAppId.AutoSize = true;
            this.labelAppId.Location = new System.Drawing.Point(147, 28);
            this.labelAppId.Name = "labelAppId";
            this.labelAppId.Size = new System.Drawing.Size(46, 15);
            this.labelAppId.TabIndex = 1;
            this.labelAppId.Text = "App ID:";
            // 
            // buttonStartZenteza
            // 
            this.buttonStartZenteza.Location = new System.Drawing.Point(31, 24);
            this.buttonStartZenteza.Name = "buttonStartZenteza";
            this.buttonStartZenteza.Size = new System.Drawing.Size(110, 23);
            this.buttonStartZenteza.TabIndex = 0;
            this.buttonStartZenteza.Text = "Start Zenteza";
            this.buttonStartZenteza.UseVisualStyleBackColor = true;
            this.buttonStartZenteza.Click += new System.EventHandler(this.buttonStartZenteza_Click);
            // 
            // tabPageOptions
            // 
            this.tabPageOptions.Controls.Add(this.checkBoxMuteSound);
            this.tabPageOptions.Controls.Add(this.labelInitializationOptions);
            this.tabPageOptions.Controls.Add(this.textBoxYPosition);
            this.tabPageOptions.Controls.Add(this.labelYPosition);
            this.tabPageOptions.Controls.Add(this.textBoxXPosition);
            this.tabPageOptions.Controls.Add(this.labelXPosition);
            this.tabPageOptions.Controls.Add(this.labelPlayAdOptions);
            this.tabPageOptions.Controls.Add(this.textBoxIncentivizedContinueText);
            this.tabPageOptions.Controls.Add(this.labelContinue);
            this.tabPageOptions.Controls.Add(this.textBoxIncentivizedCloseText);
            this.tabPageOptions.Controls.Add(this.labelClose);
            this.tabPageOptions.Controls.Add(this.textBoxIncentivizedBodyText);
            this.tabPageOptions.Controls.Add(this.labelBody);
            this.tabPageOptions.Controls.Add(this.textBoxIncentivizedTitleText);
            this.tabPageOptions.Controls.Add(this.labelTitle);
            this.tabPageOptions.Controls.Add(this.labelIncentivizedAlertText);
            this.tabPageOptions.Location = new System.Drawing.Point(4, 24);
            this.tabPageOptions.Name = "tabPageOptions";
            this.tabPageOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOptions.Size = new System.Drawing.Size(972, 512);
            this.tabPageOptions.TabIndex = 1;
            this.tabPageOptions.Text = "Options";
            this.tabPageOptions.UseVisualStyleBackColor = true;
            // 
            // checkBoxMuteSound
            // 
            this.checkBoxMuteSound.AutoSize = true;
            this.checkBoxMuteSound.Location = new System.Drawing.Point(20, 50);
            this.checkBoxMuteSound.Name = "checkBoxMuteSound";
            this.checkBoxMuteSound.Size = new System.Drawing.Size(88, 19);
            this.checkBoxMuteSound.TabIndex = 16;
            this.checkBoxMuteSound.Text = "Start Muted";
            this.checkBoxMuteSound.UseVisualStyleBackColor = true;
            // 
            // labelInitializationOptions
            // 
            this.labelInitializationOptions.AutoSize = true;
            this.labelInitializationOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelInitializationOptions.Location = new System.Drawing.Point(20, 22);
            this.labelInitializationOptions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelInitializationOptions.Name = "labelInitializationOptions";
            this.labelInitializationOptions.Size = new System.Drawing.Size(121, 15);
            this.labelInitializationOptions.TabIndex = 14;
            this.labelInitializationOptions.Text = "Initialization Options";
            // 
            // textBoxYPosition
            // 
            this.textBoxYPosition.Location = new System.Drawing.Point(379, 142);
            this.textBoxYPosition.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxYPosition.Name = "textBoxYPosition";
            this.textBoxYPosition.Size = new System.Drawing.Size(104, 23);
            this.textBoxYPosition.TabIndex = 13;
            // 
            // labelYPosition
            // 
            this.labelYPosition.AutoSize = true;
            this.labelYPosition.Location = new System.Drawing.Point(379, 112);
            this.labelYPosition.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelYPosition.Name = "labelYPosition";
            this.labelYPosition.Size = new System.Drawing.Size(60, 15);
            this.labelYPosition.TabIndex = 12;
            this.labelYPosition.Text = "Y Position";
            // 
            // textBoxXPosition
            // 
            this.textBoxXPosition.Location = new System.Drawing.Point(379, 82);
            this.textBoxXPosition.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxXPosition.Name = "textBoxXPosition";
            this.textBoxXPosition.Size = new System.Drawing.Size(104, 23);
            this.textBoxXPosition.TabIndex = 11;
            // 
            // labelXPosition
            // 
            this.labelXPosition.AutoSize = true;
            this.labelXPosition.Location = new System.Drawing.Point(379, 52);
            this.labelXPosition.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelXPosition.Name = "labelXPosition";
            this.labelXPosition.Size = new System.Drawing.Size(60, 15);
            this.labelXPosition.TabIndex = 10;
            this.labelXPosition.Text = "X Position";
            // 
            // labelPlayAdOptions
            // 
            this.labelPlayAdOptions.AutoSize = true;
            this.labelPlayAdOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelPlayAdOptions.Location = new System.Drawing.Point(379, 22);
            this.labelPlayAdOptions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPlayAdOptions.Name = "labelPlayAdOptions";
            this.labelPlayAdOptions.Size = new System.Drawing.Size(93, 15);
            this.labelPlayAdOptions.TabIndex = 9;
            this.labelPlayAdOptions.Text = "Play Ad Options";
            // 
            // textBoxIncentivizedContinueText
            // 
            this.textBoxIncentivizedContinueText.Location = new System.Drawing.Point(162, 262);
            this.textBoxIncentivizedContinueText.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxIncentivizedContinueText.Name = "textBoxIncentivizedContinueText";
            this.textBoxIncentivizedContinueText.Size = new System.Drawing.Size(104, 23);
            this.textBoxIncentivizedContinueText.TabIndex = 8;
            // 
            // labelContinue
            // 
            this.labelContinue.AutoSize = true;
            this.labelContinue.Location = new System.Drawing.Point(162, 232);
            this.labelContinue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelContinue.Name = "labelContinue";
            this.labelContinue.Size = new System.Drawing.Size(56, 15);
            this.labelContinue.TabIndex = 7;
            this.labelContinue.Text = "Continue";
            // 
            // textBoxIncentivizedCloseText
            // 
            this.textBoxIncentivizedCloseText.Location = new System.Drawing.Point(162, 202);
            this.textBoxIncentivizedCloseText.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxIncentivizedCloseText.Name = "textBoxIncentivizedCloseText";
            this.textBoxIncentivizedCloseText.Size = new System.Drawing.Size(104, 23);
            this.textBoxIncentivizedCloseText.TabIndex = 6;
            // 
            // labelClose
            // 
            this.labelClose.AutoSize = true;
            this.labelClose.Location = new System.Drawing.Point(162, 172);
            this.labelClose.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelClose.Name = "labelClose";
            this.labelClose.Size = new System.Drawing.Size(36, 15);
            this.labelClose.TabIndex = 5;
            this.labelClose.Text = "Close";
            // 
            // textBoxIncentivizedBodyText
            // 
            this.textBoxIncentivizedBodyText.Location = new System.Drawing.Point(162, 142);
            this.textBoxIncentivizedBodyText.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxIncentivizedBodyText.Name = "textBoxIncentivizedBodyText";
            this.textBoxIncentivizedBodyText.Size = new System.Drawing.Size(104, 23);
            this.textBoxIncentivizedBodyText.TabIndex = 4;
            // 
            // labelBody
            // 
            this.labelBody.AutoSize = true;
            this.labelBody.Location = new System.Drawing.Point(162, 112);
            this.labelBody.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelBody.Name = "labelBody";
            this.labelBody.Size = new System.Drawing.Size(34, 15);
            this.labelBody.TabIndex = 3;
            this.labelBody.Text = "Body";
            // 
            // textBoxIncentivizedTitleText
            // 
            this.textBoxIncentivizedTitleText.Location = new System.Drawing.Point(162, 82);
            this.textBoxIncentivizedTitleText.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxIncentivizedTitleText.Name = "textBoxIncentivizedTitleText";
            this.textBoxIncentivizedTitleText.Size = new System.Drawing.Size(104, 23);
            this.textBoxIncentivizedTitleText.TabIndex = 2;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(162, 52);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(29, 15);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "Title";
            // 
            // labelIncentivizedAlertText
            // 
            this.labelIncentivizedAlertText.AutoSize = true;
            this.labelIncentivizedAlertText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelIncentivizedAlertText.Location = new System.Drawing.Point(162, 22);
            this.labelIncentivizedAlertText.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelIncentivizedAlertText.Name = "labelIncentivizedAlertText";
            this.labelIncentivizedAlertText.Size = new System.Drawing.Size(197, 15);
            this.labelIncentivizedAlertText.TabIndex = 0;
            this.labelIncentivizedAlertText.Text = "Incentivized Placement Alert Text";
            // 
            // tabPageDebug
            // 
            this.tabPageDebug.Controls.Add(this.checkBoxEnableWebView2Debugging);
            this.tabPageDebug.Controls.Add(this.textBoxCharlesProxyPort);
            this.tabPageDebug.Controls.Add(this.labelCharlesPort);
            this.tabPageDebug.Controls.Add(this.textBoxCharlesAddress);
            this.tabPageDebug.Controls.Add(this.labelCharlesAddress);
            this.tabPageDebug.Controls.Add(this.checkBoxEnableCharlesProxy);
            this.tabPageDebug.Location = new System.Drawing.Point(4, 24);
            this.tabPageDebug.Name = "tabPageDebug";
            this.tabPageDebug.Size = new System.Drawing.Size(972, 512);
            this.tabPageDebug.TabIndex = 2;
            this.tabPageDebug.Text = "Debug";
            this.tabPageDebug.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnableWebView2Debugging
            // 
            this.checkBoxEnableWebView2Debugging.AutoSize = true;
            this.checkBoxEnableWebView2Debugging.Location = new System.Drawing.Point(26, 67);
            this.checkBoxEnableWebView2Debugging.Name = "checkBoxEnableWebView2Debugging";
            this.checkBoxEnableWebView2Debugging.Size = new System.Drawing.Size(181, 19);
            this.checkBoxEnableWebView2Debugging.TabIndex = 5;
            this.checkBoxEnableWebView2Debugging.Text = "Enable WebView2 Debugging";
            this.checkBoxEnableWebView2Debugging.UseVisualStyleBackColor = true;
            this.checkBoxEnableWebView2Debugging.CheckStateChanged += new System.EventHandler(this.checkBoxEnableWebView2Debugging_CheckStateChanged);
            // 
            // textBoxCharlesProxyPort
            // 
            this.textBoxCharlesProxyPort.Location = new System.Drawing.Point(405, 27);
            this.textBoxCharlesProxyPort.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCharlesProxyPort.Name = "textBoxCharlesProxyPort";
            this.textBoxCharlesProxyPort.Size = new System.Drawing.Size(104, 23);
            this.textBoxCharlesProxyPort.TabIndex = 4;
            this.textBoxCharlesProxyPort.Text = "8888";
            // 
            // labelCharlesPort
            // 
            this.labelCharlesPort.AutoSize = true;
            this.labelCharlesPort.Location = new System.Drawing.Point(358, 27);
            this.labelCharlesPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCharlesPort.Name = "labelCharlesPort";
            this.labelCharlesPort.Size = new System.Drawing.Size(32, 15);
            this.labelCharlesPort.TabIndex = 3;
            this.labelCharlesPort.Text = "Port:";
            // 
            // textBoxCharlesAddress
            // 
            this.textBoxCharlesAddress.Location = new System.Drawing.Point(241, 27);
            this.textBoxCharlesAddress.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCharlesAddress.Name = "textBoxCharlesAddress";
            this.textBoxCharlesAddress.Size = new System.Drawing.Size(104, 23);
            this.textBoxCharlesAddress.TabIndex = 2;
            this.textBoxCharlesAddress.Text = "127.0.0.1";
            // 
            // labelCharlesAddress
            // 
            this.labelCharlesAddress.AutoSize = true;
            this.labelCharlesAddress.Location = new System.Drawing.Point(176, 27);
            this.labelCharlesAddress.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCharlesAddress.Name = "labelCharlesAddress";
            this.labelCharlesAddress.Size = new System.Drawing.Size(52, 15);
            this.labelCharlesAddress.TabIndex = 1;
            this.labelCharlesAddress.Text = "Address:";
            // 
            // checkBoxEnableCharlesProxy
            // 
            this.checkBoxEnableCharlesProxy.AutoSize = true;
            this.checkBoxEnableCharlesProxy.Location = new System.Drawing.Point(26, 27);
            this.checkBoxEnableCharlesProxy.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxEnableCharlesProxy.Name = "checkBoxEnableCharlesProxy";
            this.checkBoxEnableCharlesProxy.Size = new System.Drawing.Size(142, 19);
            this.checkBoxEnableCharlesProxy.TabIndex = 0;
            this.checkBoxEnableCharlesProxy.Text = "Enable Network Proxy";
            this.checkBoxEnableCharlesProxy.UseVisualStyleBackColor = true;
            this.checkBoxEnableCharlesProxy.CheckedChanged += new System.EventHandler(this.checkBoxEnableCharlesProxy_CheckedChanged);
            // 
            // tabPagePrivacy
            // 
            this.tabPagePrivacy.Controls.Add(this.groupBoxGdpr);
            this.tabPagePrivacy.Controls.Add(this.groupBoxCcpa);
            this.tabPagePrivacy.Controls.Add(this.groupBoxCoppa);
            this.tabPagePrivacy.Controls.Add(this.groupBoxAdvertiserId);
            this.tabPagePrivacy.Location = new System.Drawing.Point(4, 24);
            this.tabPagePrivacy.Name = "tabPagePrivacy";
            this.tabPagePrivacy.Size = new System.Drawing.Size(972, 512);
            this.tabPagePrivacy.TabIndex = 3;
            this.tabPagePrivacy.Text = "Privacy";
            this.tabPagePrivacy.UseVisualStyleBackColor = true;
            // 
            // groupBoxGdpr
            // 
            this.groupBoxGdpr.Controls.Add(this.labelGdprConsentMsgVer);
            this.groupBoxGdpr.Controls.Add(this.textBoxGdprConsentMsgVer);
            this.groupBoxGdpr.Controls.Add(this.buttonGdprSet);
            this.groupBoxGdpr.Controls.Add(this.comboBoxGdpr);
            this.groupBoxGdpr.Controls.Add(this.labelGdprOverrideInfo);
            this.groupBoxGdpr.Controls.Add(this.buttonGdprReset);
            this.groupBoxGdpr.Controls.Add(this.buttonGdprGet);
            this.groupBoxGdpr.Controls.Add(this.labelGdprCurrentSettings);
            this.groupBoxGdpr.Controls.Add(this.checkBoxGdprEuropeanOverride);
            this.groupBoxGdpr.Location = new System.Drawing.Point(10, 10);
            this.groupBoxGdpr.Name = "groupBoxGdpr";
            this.groupBoxGdpr.Size = new System.Drawing.Size(350, 458);
            this.groupBoxGdpr.TabIndex = 0;
            this.groupBoxGdpr.TabStop = false;
            this.groupBoxGdpr.Text = "GDPR";
            // 
            // labelGdprConsentMsgVer
            // 
            this.labelGdprConsentMsgVer.AutoSize = true;
            this.labelGdprConsentMsgVer.Location = new System.Drawing.Point(10, 30);
            this.labelGdprConsentMsgVer.Name = "labelGdprConsentMsgVer";
            this.labelGdprConsentMsgVer.Size = new System.Drawing.Size(144, 15);
            this.labelGdprConsentMsgVer.TabIndex = 0;
            this.labelGdprConsentMsgVer.Text = "Consent Message Version:";
            // 
            // textBoxGdprConsentMsgVer
            // 
            this.textBoxGdprConsentMsgVer.Location = new System.Drawing.Point(170, 27);
            this.textBoxGdprConsentMsgVer.Name = "textBoxGdprConsentMsgVer";
            this.textBoxGdprConsentMsgVer.Size = new System.Drawing.Size(150, 23);
            this.textBoxGdprConsentMsgVer.TabIndex = 1;
            // 
            // buttonGdprSet
            // 
            this.buttonGdprSet.Location = new System.Drawing.Point(10, 60);
            this.buttonGdprSet.Name = "buttonGdprSet";
            this.buttonGdprSet.Size = new System.Drawing.Size(130, 23);
            this.buttonGdprSet.TabIndex = 2;
            this.buttonGdprSet.Text = "Set GDPR and Version";
            this.buttonGdprSet.UseVisualStyleBackColor = true;
            this.buttonGdprSet.Click += new System.EventHandler(this.buttonGdprSet_Click);
            // 
            // comboBoxGdpr
            // 
            this.comboBoxGdpr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGdpr.Items.AddRange(new object[] {
            "Opted In",
            "Opted Out",
            "Timed Out",
            "Unknown"});
            this.comboBoxGdpr.Location = new System.Drawing.Point(170, 60);
            this.comboBoxGdpr.Name = "comboBoxGdpr";
            this.comboBoxGdpr.Size = new System.Drawing.Size(150, 23);
            this.comboBoxGdpr.TabIndex = 3;
            // 
            // labelGdprOverrideInfo
            // 
            this.labelGdprOverrideInfo.AutoSize = true;
            this.labelGdprOverrideInfo.Location = new System.Drawing.Point(6, 277);
            this.labelGdprOverrideInfo.Name = "labelGdprOverrideInfo";
            this.labelGdprOverrideInfo.Size = new System.Drawing.Size(428, 30);
            this.labelGdprOverrideInfo.TabIndex = 8;
            this.labelGdprOverrideInfo.Text = "\'European Override\' only shows dialog if user has not\r\npreviously given or denied consent; use \'Reset GDPR\' button above to start over.";
            // 
            // buttonGdprReset
            // 
            this.buttonGdprReset.Location = new System.Drawing.Point(10, 90);
            this.buttonGdprReset.Name = "buttonGdprReset";
            this.buttonGdprReset.Size = new System.Drawing.Size(130, 23);
            this.buttonGdprReset.TabIndex = 4;
            this.buttonGdprReset.Text = "Reset GDPR";
            this.buttonGdprReset.UseVisualStyleBackColor = true;
            this.buttonGdprReset.Click += new System.EventHandler(this.buttonGdprReset_Click);
            // 
            // buttonGdprGet
            // 
            this.buttonGdprGet.Location = new System.Drawing.Point(170, 90);
            this.buttonGdprGet.Name = "buttonGdprGet";
            this.buttonGdprGet.Size = new System.Drawing.Size(130, 23);
            this.buttonGdprGet.TabIndex = 5;
            this.buttonGdprGet.Text = "Get GDPR";
            this.buttonGdprGet.UseVisualStyleBackColor = true;
            this.buttonGdprGet.Click += new System.EventHandler(this.buttonGdprGet_Click);
            // 
            // labelGdprCurrentSettings
            // 
            this.labelGdprCurrentSettings.Location = new System.Drawing.Point(10, 120);
            this.labelGdprCurrentSettings.Name = "labelGdprCurrentSettings";
            this.labelGdprCurrentSettings.Size = new System.Drawing.Size(310, 103);
            this.labelGdprCurrentSettings.TabIndex = 6;
            // 
            // checkBoxGdprEuropeanOverride
            // 
            this.checkBoxGdprEuropeanOverride.AutoSize = true;
            this.checkBoxGdprEuropeanOverride.Location = new System.Drawing.Point(10, 253);
            this.checkBoxGdprEuropeanOverride.Name = "checkBoxGdprEuropeanOverride";
            this.checkBoxGdprEuropeanOverride.Size = new System.Drawing.Size(165, 19);
            this.checkBoxGdprEuropeanOverride.TabIndex = 7;
            this.checkBoxGdprEuropeanOverride.Text = "European Override (GDPR)";
            this.checkBoxGdprEuropeanOverride.UseVisualStyleBackColor = true;
            this.checkBoxGdprEuropeanOverride.CheckedChanged += new System.EventHandler(this.checkBoxGdprEuropeanOverride_CheckedChanged);
            // 
            // groupBoxCcpa
            // 
            this.groupBoxCcpa.Controls.Add(this.buttonCcpaSet);
            this.groupBoxCcpa.Controls.Add(this.comboBoxCcpa);
            this.groupBoxCcpa.Controls.Add(this.buttonCcpaReset);
            this.groupBoxCcpa.Controls.Add(this.buttonCcpaGet);
            this.groupBoxCcpa.Controls.Add(this.labelCcpaCurrentSettings);
            this.groupBoxCcpa.Location = new System.Drawing.Point(370, 10);
            this.groupBoxCcpa.Name = "groupBoxCcpa";
            this.groupBoxCcpa.Size = new System.Drawing.Size(250, 160);
            this.groupBoxCcpa.TabIndex = 1;
            this.groupBoxCcpa.TabStop = false;
            this.groupBoxCcpa.Text = "CCPA";
            // 
            // buttonCcpaSet
            // 
            this.buttonCcpaSet.Location = new System.Drawing.Point(10, 30);
            this.buttonCcpaSet.Name = "buttonCcpaSet";
            this.buttonCcpaSet.Size = new System.Drawing.Size(110, 23);
            this.buttonCcpaSet.TabIndex = 0;
            this.buttonCcpaSet.Text = "Set CCPA";
            this.buttonCcpaSet.UseVisualStyleBackColor = true;
            this.buttonCcpaSet.Click += new System.EventHandler(this.buttonCcpaSet_Click);
            // 
            // comboBoxCcpa
            // 
            this.comboBoxCcpa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCcpa.Items.AddRange(new object[] {
            "Opted In",
            "Opted Out"});
            this.comboBoxCcpa.Location = new System.Drawing.Point(130, 30);
            this.comboBoxCcpa.Name = "comboBoxCcpa";
            this.comboBoxCcpa.Size = new System.Drawing.Size(100, 23);
            this.comboBoxCcpa.TabIndex = 1;
            // 
            // buttonCcpaReset
            // 
            this.buttonCcpaReset.Location = new System.Drawing.Point(10, 60);
            this.buttonCcpaReset.Name = "buttonCcpaReset";
            this.buttonCcpaReset.Size = new System.Drawing.Size(110, 23);
            this.buttonCcpaReset.TabIndex = 2;
            this.buttonCcpaReset.Text = "Reset CCPA";
            this.buttonCcpaReset.UseVisualStyleBackColor = true;
            this.buttonCcpaReset.Click += new System.EventHandler(this.buttonCcpaReset_Click);
            // 
            // buttonCcpaGet
            // 
            this.buttonCcpaGet.Location = new System.Drawing.Point(130, 60);
            this.buttonCcpaGet.Name = "buttonCcpaGet";
            this.buttonCcpaGet.Size = new System.Drawing.Size(110, 23);
            this.buttonCcpaGet.TabIndex = 3;
            this.buttonCcpaGet.Text = "Get CCPA";
            this.buttonCcpaGet.UseVisualStyleBackColor = true;
            this.buttonCcpaGet.Click += new System.EventHandler(this.buttonCcpaGet_Click);
            // 
            // labelCcpaCurrentSettings
            // 
            this.labelCcpaCurrentSettings.Location = new System.Drawing.Point(10, 90);
            this.labelCcpaCurrentSettings.Name = "labelCcpaCurrentSettings";
            this.labelCcpaCurrentSettings.Size = new System.Drawing.Size(230, 40);
            this.labelCcpaCurrentSettings.TabIndex = 4;
            // 
            // groupBoxCoppa
            // 
            this.groupBoxCoppa.Controls.Add(this.buttonCoppaSet);
            this.groupBoxCoppa.Controls.Add(this.comboBoxCoppa);
            this.groupBoxCoppa.Controls.Add(this.buttonCoppaReset);
            this.groupBoxCoppa.Controls.Add(this.buttonCoppaGet);
            this.groupBoxCoppa.Controls.Add(this.labelCoppaCurrentSettings);
            this.groupBoxCoppa.Controls.Add(this.panelPlatformDisabledMsaid);
            this.groupBoxCoppa.Location = new System.Drawing.Point(370, 180);
            this.groupBoxCoppa.Name = "groupBoxCoppa";
            this.groupBoxCoppa.Size = new System.Drawing.Size(250, 200);
            this.groupBoxCoppa.TabIndex = 2;
            this.groupBoxCoppa.TabStop = false;
            this.groupBoxCoppa.Text = "COPPA";
            // 
            // buttonCoppaSet
            // 
            this.buttonCoppaSet.Location = new System.Drawing.Point(10, 30);
            this.buttonCoppaSet.Name = "buttonCoppaSet";
            this.buttonCoppaSet.Size = new System.Drawing.Size(110, 23);
            this.buttonCoppaSet.TabIndex = 0;
            this.buttonCoppaSet.Text = "Set COPPA";
            this.buttonCoppaSet.UseVisualStyleBackColor = true;
            this.buttonCoppaSet.Click += new System.EventHandler(this.buttonCoppaSet_Click);
            // 
            // comboBoxCoppa
            // 
            this.comboBoxCoppa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCoppa.Items.AddRange(new object[] {
            "True",
            "False"});
            this.comboBoxCoppa.Location = new System.Drawing.Point(130, 30);
            this.comboBoxCoppa.Name = "comboBoxCoppa";
            this.comboBoxCoppa.Size = new System.Drawing.Size(100, 23);
            this.comboBoxCoppa.TabIndex = 1;
            // 
            // buttonCoppaReset
            // 
            this.buttonCoppaReset.Location = new System.Drawing.Point(10, 60);
            this.buttonCoppaReset.Name = "buttonCoppaReset";
            this.buttonCoppaReset.Size = new System.Drawing.Size(110, 23);
            this.buttonCoppaReset.TabIndex = 2;
            this.buttonCoppaReset.Text = "Reset COPPA";
            this.buttonCoppaReset.UseVisualStyleBackColor = true;
            this.buttonCoppaReset.Click += new System.EventHandler(this.buttonCoppaReset_Click);
            // 
            // buttonCoppaGet
            // 
            this.buttonCoppaGet.Location = new System.Drawing.Point(130, 60);
            this.buttonCoppaGet.Name = "buttonCoppaGet";
            this.buttonCoppaGet.Size = new System.Drawing.Size(110, 23);
            this.buttonCoppaGet.TabIndex = 3;
            this.buttonCoppaGet.Text = "Get COPPA";
            this.buttonCoppaGet.UseVisualStyleBackColor = true;
            this.buttonCoppaGet.Click += new System.EventHandler(this.buttonCoppaGet_Click);
            // 
            // labelCoppaCurrentSettings
            // 
            this.labelCoppaCurrentSettings.Location = new System.Drawing.Point(10, 90);
            this.labelCoppaCurrentSettings.Name = "labelCoppaCurrentSettings";
            this.labelCoppaCurrentSettings.Size = new System.Drawing.Size(230, 40);
            this.labelCoppaCurrentSettings.TabIndex = 4;
            // 
            // panelPlatformDisabledMsaid
            // 
            this.panelPlatformDisabledMsaid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPlatformDisabledMsaid.Controls.Add(this.labelPlatformDisabledMsaid);
            this.panelPlatformDisabledMsaid.Controls.Add(this.labelPlatformDisabledMsaidValue);
            this.panelPlatformDisabledMsaid.Location = new System.Drawing.Point(10, 140);
            this.panelPlatformDisabledMsaid.Name = "panelPlatformDisabledMsaid";
            this.panelPlatformDisabledMsaid.Size = new System.Drawing.Size(220, 40);
            this.panelPlatformDisabledMsaid.TabIndex = 5;
            // 
            // labelPlatformDisabledMsaid
            // 
            this.labelPlatformDisabledMsaid.AutoSize = true;
            this.labelPlatformDisabledMsaid.Location = new System.Drawing.Point(10, 10);
            this.labelPlatformDisabledMsaid.Name = "labelPlatformDisabledMsaid";
            this.labelPlatformDisabledMsaid.Size = new System.Drawing.Size(143, 15);
            this.labelPlatformDisabledMsaid.TabIndex = 0;
            this.labelPlatformDisabledMsaid.Text = "Platform Disabled MSAID:";
            // 
            // labelPlatformDisabledMsaidValue
            // 
            this.labelPlatformDisabledMsaidValue.AutoSize = true;
            this.labelPlatformDisabledMsaidValue.Location = new System.Drawing.Point(150, 10);
            this.labelPlatformDisabledMsaidValue.Name = "labelPlatformDisabledMsaidValue";
            this.labelPlatformDisabledMsaidValue.Size = new System.Drawing.Size(10, 15);
            this.labelPlatformDisabledMsaidValue.TabIndex = 1;
            this.labelPlatformDisabledMsaidValue.Text = " ";
            // 
            // groupBoxAdvertiserId
            // 
            this.groupBoxAdvertiserId.Controls.Add(this.checkBoxDisableAshwidTracking);
            this.groupBoxAdvertiserId.Controls.Add(this.labelAdvertiserIdTitle);
            this.groupBoxAdvertiserId.Controls.Add(this.labelAdvertiserId);
            this.groupBoxAdvertiserId.Controls.Add(this.labelAdvertiserIdValue);
            this.groupBoxAdvertiserId.Controls.Add(this.buttonRefreshAdvertiserId);
            this.groupBoxAdvertiserId.Controls.Add(this.labelAshwid);
            this.groupBoxAdvertiserId.Controls.Add(this.labelAshwidValue);
            this.groupBoxAdvertiserId.Controls.Add(this.buttonRefreshAshwid);
            this.groupBoxAdvertiserId.Location = new System.Drawing.Point(630, 10);
            this.groupBoxAdvertiserId.Name = "groupBoxAdvertiserId";
            this.groupBoxAdvertiserId.Size = new System.Drawing.Size(250, 200);
            this.groupBoxAdvertiserId.TabIndex = 3;
            this.groupBoxAdvertiserId.TabStop = false;
            this.groupBoxAdvertiserId.Text = "Advertiser ID Debugging";
            // 
            // checkBoxDisableAshwidTracking
            // 
            this.checkBoxDisableAshwidTracking.AutoSize = true;
            this.checkBoxDisableAshwidTracking.Location = new System.Drawing.Point(10, 30);
            this.checkBoxDisableAshwidTracking.Name = "checkBoxDisableAshwidTracking";
            this.checkBoxDisableAshwidTracking.Size = new System.Drawing.Size(153, 19);
            this.checkBoxDisableAshwidTracking.TabIndex = 0;
            this.checkBoxDisableAshwidTracking.Text = "Disable Ashwid Tracking";
            this.checkBoxDisableAshwidTracking.UseVisualStyleBackColor = true;
            this.checkBoxDisableAshwidTracking.CheckedChanged += new System.EventHandler(this.checkBoxDisableAshwidTracking_CheckedChanged);
            // 
            // labelAdvertiserIdTitle
            // 
            this.labelAdvertiserIdTitle.AutoSize = true;
            this.labelAdvertiserIdTitle.Location = new System.Drawing.Point(10, 60);
            this.labelAdvertiserIdTitle.Name = "labelAdvertiserIdTitle";
            this.labelAdvertiserIdTitle.Size = new System.Drawing.Size(74, 15);
            this.labelAdvertiserIdTitle.TabIndex = 1;
            this.labelAdvertiserIdTitle.Text = "Advertiser ID";
            // 
            // labelAdvertiserId
            // 
            this.labelAdvertiserId.AutoSize = true;
            this.labelAdvertiserId.Location = new System.Drawing.Point(10, 80);
            this.labelAdvertiserId.Name = "labelAdvertiserId";
            this.labelAdvertiserId.Size = new System.Drawing.Size(77, 15);
            this.labelAdvertiserId.TabIndex = 2;
            this.labelAdvertiserId.Text = "Advertiser ID:";
            // 
            // labelAdvertiserIdValue
            // 
            this.labelAdvertiserIdValue.AutoSize = true;
            this.labelAdvertiserIdValue.Location = new System.Drawing.Point(100, 80);
            this.labelAdvertiserIdValue.Name = "labelAdvertiserIdValue";
            this.labelAdvertiserIdValue.Size = new System.Drawing.Size(32, 15);
            this.labelAdvertiserIdValue.TabIndex = 3;
            this.labelAdvertiserIdValue.Text = "N/A:";
            // 
            // buttonRefreshAdvertiserId
            // 
            this.buttonRefreshAdvertiserId.Location = new System.Drawing.Point(10, 110);
            this.buttonRefreshAdvertiserId.Name = "buttonRefreshAdvertiserId";
            this.buttonRefreshAdvertiserId.Size = new System.Drawing.Size(110, 23);
            this.buttonRefreshAdvertiserId.TabIndex = 4;
            this.buttonRefreshAdvertiserId.Text = "Refresh";
            this.buttonRefreshAdvertiserId.UseVisualStyleBackColor = true;
            // 
            // labelAshwid
            // 
            this.labelAshwid.AutoSize = true;
            this.labelAshwid.Location = new System.Drawing.Point(10, 140);
            this.labelAshwid.Name = "labelAshwid";
            this.labelAshwid.Size = new System.Drawing.Size(55, 15);
            this.labelAshwid.TabIndex = 5;
            this.labelAshwid.Text = "ASHWID:";
            // 
            // labelAshwidValue
            // 
            this.labelAshwidValue.AutoSize = true;
            this.labelAshwidValue.Location = new System.Drawing.Point(100, 140);
            this.labelAshwidValue.Name = "labelAshwidValue";
            this.labelAshwidValue.Size = new System.Drawing.Size(32, 15);
            this.labelAshwidValue.TabIndex = 6;
            this.labelAshwidValue.Text = "N/A:";
            // 
            // buttonRefreshAshwid
            // 
            this.buttonRefreshAshwid.Location = new System.Drawing.Point(10, 170);
            this.buttonRefreshAshwid.Name = "buttonRefreshAshwid";
            this.buttonRefreshAshwid.Size = new System.Drawing.Size(110, 23);
            this.buttonRefreshAshwid.TabIndex = 7;
            this.buttonRefreshAshwid.Text = "Refresh";
            this.buttonRefreshAshwid.UseVisualStyleBackColor = true;
            // 
            // tabPageHeaderBidding
            // 
            this.tabPageHeaderBidding.Location = new System.Drawing.Point(4, 24);
            this.tabPageHeaderBidding.Name = "tabPageHeaderBidding";
            this.tabPageHeaderBidding.Size = new System.Drawing.Size(972, 512);
            this.tabPageHeaderBidding.TabIndex = 4;
            this.tabPageHeaderBidding.Text = "Header Bidding";
            this.tabPageHeaderBidding.UseVisualStyleBackColor = true;
            // 
            // tabPageDatabase
            // 
            this.tabPageDatabase.Location = new System.Drawing.Point(4, 24);
            this.tabPageDatabase.Name = "tabPageDatabase";
            this.tabPageDatabase.Size = new System.Drawing.Size(972, 512);
            this.tabPageDatabase.TabIndex = 5;
            this.tabPageDatabase.Text = "Database";
            this.tabPageDatabase.UseVisualStyleBackColor = true;
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.txtBoxDiagnosticLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 24);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Size = new System.Drawing.Size(972, 512);
            this.tabPageLog.TabIndex = 6;
            this.tabPageLog.Text = "Log";
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // txtBoxDiagnosticLog
            // 
            this.txtBoxDiagnosticLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxDiagnosticLog.Location = new System.Drawing.Point(18, 20);
            this.txtBoxDiagnosticLog.Margin = new System.Windows.Forms.Padding(2);
            this.txtBoxDiagnosticLog.Multiline = true;
            this.txtBoxDiagnosticLog.Name = "txtBoxDiagnosticLog";
            this.txtBoxDiagnosticLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtBoxDiagnosticLog.Size = new System.Drawing.Size(933, 472);
            this.txtBoxDiagnosticLog.TabIndex = 0;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(986, 535);
            this.Controls.Add(this.tabControlMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMain";
            this.Text = "WinForms .Net 6.0 Test App";
            this.tabControlMain.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabPageOptions.ResumeLayout(false);
            this.tabPageOptions.PerformLayout();
            this.tabPageDebug.ResumeLayout(false);
            this.tabPageDebug.PerformLayout();
            this.tabPagePrivacy.ResumeLayout(false);
            this.groupBoxGdpr.ResumeLayout(false);
            this.groupBoxGdpr.PerformLayout();
            this.groupBoxCcpa.ResumeLayout(false);
            this.groupBoxCoppa.ResumeLayout(false);
            this.panelPlatformDisabledMsaid.ResumeLayout(false);
            this.panelPlatformDisabledMsaid.PerformLayout();
            this.groupBoxAdvertiserId.ResumeLayout(false);
            this.groupBoxAdvertiserId.PerformLayout();
            this.tabPageLog.ResumeLayout(false);
            this.tabPageLog.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageMain;
        private System.Windows.Forms.TabPage tabPageOptions;
        private System.Windows.Forms.TabPage tabPageDebug;
        private System.Windows.Forms.TabPage tabPagePrivacy;
        private System.Windows.Forms.TabPage tabPageHeaderBidding;
        private System.Windows.Forms.TabPage tabPageDatabase;
        private System.Windows.Forms.TabPage tabPageLog;
        private System.Windows.Forms.TextBox textBoxAppId;
        private System.Windows.Forms.Label labelApiEndpoint;
        private System.Windows.Forms.TextBox textBoxApiEndpoint;
        private System.Windows.Forms.Label labelAppId;
        private System.Windows.Forms.Button buttonStartZenteza;
        private System.Windows.Forms.Label labelPlacements;
        private System.Windows.Forms.Button buttonPlayPlacement;
        private System.Windows.Forms.Button buttonLoadPlacement;
        private System.Windows.Forms.ListBox listBoxPlacements;
        private System.Windows.Forms.Button buttonOpenDatabase;
        private System.Windows.Forms.TextBox txtBoxDiagnosticLog;
        private System.Windows.Forms.Label labelIncentivizedAlertText;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TextBox textBoxIncentivizedTitleText;
        private System.Windows.Forms.TextBox textBoxIncentivizedBodyText;
        private System.Windows.Forms.Label labelBody;
        private System.Windows.Forms.TextBox textBoxIncentivizedCloseText;
        private System.Windows.Forms.Label labelClose;
        private System.Windows.Forms.TextBox textBoxIncentivizedContinueText;
        private System.Windows.Forms.Label labelContinue;
        private System.Windows.Forms.TextBox textBoxCharlesAddress;
        private System.Windows.Forms.Label labelCharlesAddress;
        private System.Windows.Forms.CheckBox checkBoxEnableCharlesProxy;
        private System.Windows.Forms.TextBox textBoxCharlesProxyPort;
        private System.Windows.Forms.Label labelCharlesPort;
        private System.Windows.Forms.CheckBox checkBoxEnableWebView2Debugging;
        private System.Windows.Forms.Label labelPlayAdOptions;
        private System.Windows.Forms.TextBox textBoxYPosition;
        private System.Windows.Forms.Label labelYPosition;
        private System.Windows.Forms.TextBox textBoxXPosition;
        private System.Windows.Forms.Label labelXPosition;
        private System.Windows.Forms.Label labelInitializationOptions;
        private System.Windows.Forms.CheckBox checkBoxMuteSound;
        private System.Windows.Forms.GroupBox groupBoxGdpr;
        private System.Windows.Forms.Label labelGdprConsentMsgVer;
        private System.Windows.Forms.TextBox textBoxGdprConsentMsgVer;
        private System.Windows.Forms.Button buttonGdprSet;
        private System.Windows.Forms.ComboBox comboBoxGdpr;
        private System.Windows.Forms.Button buttonGdprReset;
        private System.Windows.Forms.Button buttonGdprGet;
        private System.Windows.Forms.Label labelGdprCurrentSettings;
        private System.Windows.Forms.CheckBox checkBoxGdprEuropeanOverride;
        private System.Windows.Forms.Label labelGdprOverrideInfo;
        private System.Windows.Forms.GroupBox groupBoxCcpa;
        private System.Windows.Forms.Button buttonCcpaSet;
        private System.Windows.Forms.ComboBox comboBoxCcpa;
        private System.Windows.Forms.Button buttonCcpaReset;
        private System.Windows.Forms.Button buttonCcpaGet;
        private System.Windows.Forms.Label labelCcpaCurrentSettings;
        private System.Windows.Forms.GroupBox groupBoxCoppa;
        private System.Windows.Forms.Button buttonCoppaSet;
        private System.Windows.Forms.ComboBox comboBoxCoppa;
        private System.Windows.Forms.Button buttonCoppaReset;
        private System.Windows.Forms.Button buttonCoppaGet;
        private System.Windows.Forms.Label labelCoppaCurrentSettings;
        private System.Windows.Forms.Panel panelPlatformDisabledMsaid;
        private System.Windows.Forms.Label labelPlatformDisabledMsaid;
        private System.Windows.Forms.Label labelPlatformDisabledMsaidValue;
        private System.Windows.Forms.GroupBox groupBoxAdvertiserId;
        private System.Windows.Forms.CheckBox checkBoxDisableAshwidTracking;
        private System.Windows.Forms.Label labelAdvertiserIdTitle;
        private System.Windows.Forms.Label labelAdvertiserId;
        private System.Windows.Forms.Label labelAdvertiserIdValue;
        private System.Windows.Forms.Button buttonRefreshAdvertiserId;
        private System.Windows.Forms.Label labelAshwid;
        private System.Windows.Forms.Label labelAshwidValue;
        private System.Windows.Forms.Button buttonRefreshAshwid;
    }
}
