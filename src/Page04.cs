/*
 * Shows the folder page, where the install folder and the shortcuts folder each sit in a read-only
 * text box and change only through a FolderBrowserDialog. Every accepted choice is written to
 * InstallSettings.Settings. The constructor wires events and seeds the shortcuts dialog from the
 * stored ShortcutsFolder, and Load styles the buttons through MainForm. ApplyImagesResources sets
 * the resting images that the hover handlers swap, while the Install button and Back link hand
 * navigation to the parent MainForm.
 */
using System;
using System.Windows.Forms;

namespace OnlineInstaller {
    partial class Page04 : UserControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._backLinkLabel = new System.Windows.Forms.LinkLabel();
            this._nextButton = new System.Windows.Forms.Button();
            this._acceptLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._browseSetupFolderButton = new System.Windows.Forms.Button();
            this._browseShortcutsFolderButton = new System.Windows.Forms.Button();
            this._setupFolderTextBox = new System.Windows.Forms.TextBox();
            this._shortcutsFolderTextBox = new System.Windows.Forms.TextBox();
            this._border_4_1PictureBox = new System.Windows.Forms.PictureBox();
            this._border_4_2PictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._border_4_1PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._border_4_2PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _backLinkLabel
            // 
            this._backLinkLabel.AutoSize = true;
            this._backLinkLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._backLinkLabel.Location = new System.Drawing.Point(95, 356);
            this._backLinkLabel.Name = "_backLinkLabel";
            this._backLinkLabel.Size = new System.Drawing.Size(41, 17);
            this._backLinkLabel.TabIndex = 6;
            this._backLinkLabel.TabStop = true;
            this._backLinkLabel.Text = "Back";
            // 
            // _nextButton
            // 
            this._nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._nextButton.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._nextButton.ForeColor = System.Drawing.Color.White;
            this._nextButton.Location = new System.Drawing.Point(191, 344);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(218, 41);
            this._nextButton.TabIndex = 5;
            this._nextButton.Text = "Install";
            this._nextButton.UseVisualStyleBackColor = true;
            // 
            // _acceptLabel
            // 
            this._acceptLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._acceptLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._acceptLabel.Location = new System.Drawing.Point(94, 110);
            this._acceptLabel.Name = "_acceptLabel";
            this._acceptLabel.Size = new System.Drawing.Size(350, 44);
            this._acceptLabel.TabIndex = 8;
            this._acceptLabel.Text = "Setup will install Zentrix Free Video Converter into\r\nthe following folder.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(98, 159);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "If you would like to select a different folder, click Browse";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Location = new System.Drawing.Point(97, 250);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(335, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "Where should Setup place the program\'s shortcuts?";
            // 
            // _browseSetupFolderButton
            // 
            this._browseSetupFolderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._browseSetupFolderButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._browseSetupFolderButton.ForeColor = System.Drawing.Color.White;
            this._browseSetupFolderButton.Location = new System.Drawing.Point(455, 184);
            this._browseSetupFolderButton.Name = "_browseSetupFolderButton";
            this._browseSetupFolderButton.Size = new System.Drawing.Size(98, 32);
            this._browseSetupFolderButton.TabIndex = 10;
            this._browseSetupFolderButton.Text = "Browse...";
            this._browseSetupFolderButton.UseVisualStyleBackColor = true;
            // 
            // _browseShortcutsFolderButton
            // 
            this._browseShortcutsFolderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._browseShortcutsFolderButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._browseShortcutsFolderButton.ForeColor = System.Drawing.Color.White;
            this._browseShortcutsFolderButton.Location = new System.Drawing.Point(455, 273);
            this._browseShortcutsFolderButton.Name = "_browseShortcutsFolderButton";
            this._browseShortcutsFolderButton.Size = new System.Drawing.Size(98, 32);
            this._browseShortcutsFolderButton.TabIndex = 10;
            this._browseShortcutsFolderButton.Text = "Browse...";
            this._browseShortcutsFolderButton.UseVisualStyleBackColor = true;
            // 
            // _setupFolderTextBox
            // 
            this._setupFolderTextBox.BackColor = System.Drawing.Color.White;
            this._setupFolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._setupFolderTextBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._setupFolderTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._setupFolderTextBox.Location = new System.Drawing.Point(109, 191);
            this._setupFolderTextBox.Name = "_setupFolderTextBox";
            this._setupFolderTextBox.ReadOnly = true;
            this._setupFolderTextBox.Size = new System.Drawing.Size(325, 15);
            this._setupFolderTextBox.TabIndex = 11;
            this._setupFolderTextBox.Text = "C:\\Program Files\\Zentrix Labs\\Free Video Converter";
            // 
            // _shortcutsFolderTextBox
            // 
            this._shortcutsFolderTextBox.BackColor = System.Drawing.Color.White;
            this._shortcutsFolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._shortcutsFolderTextBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._shortcutsFolderTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._shortcutsFolderTextBox.Location = new System.Drawing.Point(109, 280);
            this._shortcutsFolderTextBox.Name = "_shortcutsFolderTextBox";
            this._shortcutsFolderTextBox.ReadOnly = true;
            this._shortcutsFolderTextBox.Size = new System.Drawing.Size(325, 15);
            this._shortcutsFolderTextBox.TabIndex = 11;
            this._shortcutsFolderTextBox.Text = "Zentrix Labs\\Free Video Converter";
            // 
            // _border_4_1PictureBox
            // 
            this._border_4_1PictureBox.Location = new System.Drawing.Point(100, 183);
            this._border_4_1PictureBox.Name = "_border_4_1PictureBox";
            this._border_4_1PictureBox.Size = new System.Drawing.Size(344, 34);
            this._border_4_1PictureBox.TabIndex = 12;
            this._border_4_1PictureBox.TabStop = false;
            // 
            // _border_4_2PictureBox
            // 
            this._border_4_2PictureBox.Location = new System.Drawing.Point(100, 272);
            this._border_4_2PictureBox.Name = "_border_4_2PictureBox";
            this._border_4_2PictureBox.Size = new System.Drawing.Size(344, 34);
            this._border_4_2PictureBox.TabIndex = 13;
            this._border_4_2PictureBox.TabStop = false;
            // 
            // Page04
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._shortcutsFolderTextBox);
            this.Controls.Add(this._border_4_2PictureBox);
            this.Controls.Add(this._setupFolderTextBox);
            this.Controls.Add(this._browseShortcutsFolderButton);
            this.Controls.Add(this._browseSetupFolderButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._acceptLabel);
            this.Controls.Add(this._backLinkLabel);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._border_4_1PictureBox);
            this.MaximumSize = new System.Drawing.Size(601, 402);
            this.MinimumSize = new System.Drawing.Size(601, 402);
            this.Name = "Page04";
            this.Size = new System.Drawing.Size(601, 402);
            ((System.ComponentModel.ISupportInitialize)(this._border_4_1PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._border_4_2PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.LinkLabel _backLinkLabel;
        private System.Windows.Forms.Button _nextButton;
        private System.Windows.Forms.Label _acceptLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button _browseSetupFolderButton;
        private System.Windows.Forms.Button _browseShortcutsFolderButton;
        private System.Windows.Forms.TextBox _setupFolderTextBox;
        private System.Windows.Forms.TextBox _shortcutsFolderTextBox;
        private System.Windows.Forms.PictureBox _border_4_1PictureBox;
        private System.Windows.Forms.PictureBox _border_4_2PictureBox;

        /// <summary>
        /// The dialogs are fields that live as long as the page, so each one reopens at the folder
        /// picked last time.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog _chooseSetupFolder = new FolderBrowserDialog();
        private System.Windows.Forms.FolderBrowserDialog _chooseShortcutsFolder = new FolderBrowserDialog();

        public Page04() {
            InitializeComponent();
            InitializeEvents();

            // This line because bug from Visual Studio designer
            this.BorderStyle = BorderStyle.None;

            // Configure
            // Off Windows there is no Programs menu folder (Mono names it ""), and the dialog
            // keeps its default root.
            if (Environment.GetFolderPath(Environment.SpecialFolder.Programs) != "")
                _chooseShortcutsFolder.RootFolder = Environment.SpecialFolder.Programs;
            // The stored setting is read only here, when the page is built; later changes to it do
            // not reach the dialog.
            _chooseShortcutsFolder.SelectedPath = InstallSettings.Settings.ShortcutsFolder;
            _chooseShortcutsFolder.Description = "Choose where should Setup place the program's shortcuts.";
        }

        #region Private methods

        private void InitializeEvents() {
            this.Load += OnPage04Load;
            _nextButton.MouseEnter += (s, e) => { _nextButton.BackgroundImage = ImagesResources.OverNext; };
            _nextButton.MouseLeave += (s, e) => { _nextButton.BackgroundImage = ImagesResources.Next; };
            // The page must be hosted on a MainForm, since the as-cast yields null otherwise.
            _nextButton.Click += (s, e) => { (this.ParentForm as MainForm).MoveToNextPage(); };
            _backLinkLabel.Click += (s, e) => { (this.ParentForm as MainForm).MoveToPreviousPage(); };

            // Browse setup folder button
            _browseSetupFolderButton.MouseEnter += (s, e) => { _browseSetupFolderButton.BackgroundImage = ImagesResources.OverBrowse; };
            _browseSetupFolderButton.MouseLeave += (s, e) => { _browseSetupFolderButton.BackgroundImage = ImagesResources.Browse; };

            // Browse shortcuts folder button
            _browseShortcutsFolderButton.MouseEnter += (s, e) => { _browseShortcutsFolderButton.BackgroundImage = ImagesResources.OverBrowse; };
            _browseShortcutsFolderButton.MouseLeave += (s, e) => { _browseShortcutsFolderButton.BackgroundImage = ImagesResources.Browse; };

            // Button -- Browse Setup path
            _browseSetupFolderButton.Click += (s, e) => {
                if (_chooseSetupFolder.ShowDialog() == DialogResult.OK) {
                    // The chained assignment keeps the setting and the shown text equal.
                    InstallSettings.Settings.SetupFolder = _setupFolderTextBox.Text = _chooseSetupFolder.SelectedPath;
                }
            };

            // Button -- Browse Shortcuts path
            _browseShortcutsFolderButton.Click += (s, e) => {
                if (_chooseShortcutsFolder.ShowDialog() == DialogResult.OK) {
                    var path = _chooseShortcutsFolder.SelectedPath;
                    var programsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                    // Paths under the Programs menu become relative: picking <Programs>\Zentrix
                    // Labs\Free Video Converter gives Zentrix Labs\Free Video Converter, the same
                    // form as the default. A folder elsewhere stays absolute.
                    path = path.Replace(programsPath + "\\", "");
                    InstallSettings.Settings.ShortcutsFolder = _shortcutsFolderTextBox.Text = path;
                }
            };
        }

        /// <summary>
        /// Only styles the buttons; unlike the first page, no lookup runs on Load.
        /// </summary>
        private void OnPage04Load(object sender, EventArgs e) {
            MainForm.SetButtonProperties(_nextButton);

             MainForm.SetButtonProperties(_browseSetupFolderButton);
             MainForm.SetButtonProperties(_browseShortcutsFolderButton);
        }
        #endregion

        #region Public methods
        public void ApplyImagesResources() {
            _nextButton.BackgroundImage = ImagesResources.Next;

            _browseSetupFolderButton.BackgroundImage = ImagesResources.Browse;
            _browseShortcutsFolderButton.BackgroundImage = ImagesResources.Browse;

            // Both frames share one image because the two path rows are the same 344 by 34 size.
            _border_4_1PictureBox.BackgroundImage = _border_4_2PictureBox.BackgroundImage = ImagesResources.Border_4;
        }
        #endregion
    }
}
