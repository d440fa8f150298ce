namespace OnlineInstaller {
    partial class Page01 {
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
            this._nextButton = new System.Windows.Forms.Button();
            this._productLabel = new System.Windows.Forms.Label();
            this._productDescriptionLabel = new System.Windows.Forms.Label();
            this._languageLabel = new System.Windows.Forms.Label();
            this._languageButton = new System.Windows.Forms.Button();
            this._languagePictureBox = new System.Windows.Forms.PictureBox();
            this._productIconPictureBox = new System.Windows.Forms.PictureBox();
            this._border1_1PictureBox = new System.Windows.Forms.PictureBox();
            this._border1_2PictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._languagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._productIconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._border1_1PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._border1_2PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _nextButton
            // 
            this._nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._nextButton.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._nextButton.ForeColor = System.Drawing.Color.White;
            this._nextButton.Location = new System.Drawing.Point(191, 344);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(218, 41);
            this._nextButton.TabIndex = 0;
            this._nextButton.Text = "Next";
            this._nextButton.UseVisualStyleBackColor = true;
            // 
            // _productLabel
            // 
            this._productLabel.AutoSize = true;
            this._productLabel.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._productLabel.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this._productLabel.Location = new System.Drawing.Point(176, 142);
            this._productLabel.Name = "_productLabel";
            this._productLabel.Size = new System.Drawing.Size(314, 24);
            this._productLabel.TabIndex = 3;
            this._productLabel.Text = "ZENTRIX Free Video Converter";
            // 
            // _productDescriptionLabel
            // 
            this._productDescriptionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._productDescriptionLabel.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this._productDescriptionLabel.Location = new System.Drawing.Point(178, 176);
            this._productDescriptionLabel.Name = "_productDescriptionLabel";
            this._productDescriptionLabel.Size = new System.Drawing.Size(342, 87);
            this._productDescriptionLabel.TabIndex = 3;
            this._productDescriptionLabel.Text = "Zentrix Free Video Converter is very easy-to-use. It requires no special knowledge" +
                " to convert video files. The Wizard will help you to do all the settings when yo" +
                "u are at a loss.";
            // 
            // _languageLabel
            // 
            this._languageLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._languageLabel.Location = new System.Drawing.Point(232, 301);
            this._languageLabel.Name = "_languageLabel";
            this._languageLabel.Size = new System.Drawing.Size(138, 18);
            this._languageLabel.TabIndex = 5;
            this._languageLabel.Text = "English";
            this._languageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _languageButton
            // 
            this._languageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._languageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._languageButton.Location = new System.Drawing.Point(376, 302);
            this._languageButton.Name = "_languageButton";
            this._languageButton.Size = new System.Drawing.Size(17, 17);
            this._languageButton.TabIndex = 9;
            this._languageButton.UseVisualStyleBackColor = true;
            // 
            // _languagePictureBox
            // 
            this._languagePictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._languagePictureBox.Location = new System.Drawing.Point(204, 301);
            this._languagePictureBox.Name = "_languagePictureBox";
            this._languagePictureBox.Size = new System.Drawing.Size(22, 19);
            this._languagePictureBox.TabIndex = 4;
            this._languagePictureBox.TabStop = false;
            // 
            // _productIconPictureBox
            // 
            this._productIconPictureBox.Location = new System.Drawing.Point(96, 147);
            this._productIconPictureBox.Name = "_productIconPictureBox";
            this._productIconPictureBox.Size = new System.Drawing.Size(70, 70);
            this._productIconPictureBox.TabIndex = 2;
            this._productIconPictureBox.TabStop = false;
            // 
            // _border1_1PictureBox
            // 
            this._border1_1PictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._border1_1PictureBox.Location = new System.Drawing.Point(70, 121);
            this._border1_1PictureBox.Name = "_border1_1PictureBox";
            this._border1_1PictureBox.Size = new System.Drawing.Size(459, 153);
            this._border1_1PictureBox.TabIndex = 10;
            this._border1_1PictureBox.TabStop = false;
            // 
            // _border1_2PictureBox
            // 
            this._border1_2PictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._border1_2PictureBox.Location = new System.Drawing.Point(197, 298);
            this._border1_2PictureBox.Name = "_border1_2PictureBox";
            this._border1_2PictureBox.Size = new System.Drawing.Size(204, 25);
            this._border1_2PictureBox.TabIndex = 11;
            this._border1_2PictureBox.TabStop = false;
            // 
            // Page01
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._languageButton);
            this.Controls.Add(this._languageLabel);
            this.Controls.Add(this._languagePictureBox);
            this.Controls.Add(this._productDescriptionLabel);
            this.Controls.Add(this._productLabel);
            this.Controls.Add(this._productIconPictureBox);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._border1_1PictureBox);
            this.Controls.Add(this._border1_2PictureBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(601, 402);
            this.MinimumSize = new System.Drawing.Size(601, 402);
            this.Name = "Page01";
            this.Size = new System.Drawing.Size(601, 402);
            ((System.ComponentModel.ISupportInitialize)(this._languagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._productIconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._border1_1PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._border1_2PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _nextButton;
        private System.Windows.Forms.PictureBox _productIconPictureBox;
        private System.Windows.Forms.Label _productLabel;
        private System.Windows.Forms.Label _productDescriptionLabel;
        private System.Windows.Forms.PictureBox _languagePictureBox;
        private System.Windows.Forms.Label _languageLabel;
        private System.Windows.Forms.Button _languageButton;
        private System.Windows.Forms.PictureBox _border1_1PictureBox;
        private System.Windows.Forms.PictureBox _border1_2PictureBox;
    }
}
