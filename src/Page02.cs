/*
 * Shows a license text in a read-only rich text box with its own scroll thumb, and enables the
 * Next button only once an accept checkbox is ticked. While the page is built, it records a table
 * of the character index that starts each wrapped line. The thumb position and the text's scroll
 * position are kept in step through that table, each mapped proportionally onto the other.
 * Dragging the thumb or turning the wheel moves the caret to a line start and scrolls to it, and
 * caret changes in the text move the thumb back. Next advances one or two pages depending on the
 * stored country.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace OnlineInstaller
{
    public class Page02 : UserControl
    {
        public Page02()
        {
            InitializeComponent();

            InitializeEvents();

            // Overrides the FixedSingle border set in InitializeComponent.
            BorderStyle = BorderStyle.None;

            _richTextBox.ReadOnly = true;
            // The thumb travels from the text box's top to its bottom minus the thumb's own
            // height. With the designer sizes that is 116 to 285 - 38 = 247, a range of 131
            // pixels. These bounds are read after InitializeEvents has already loaded and laid out
            // the text.
            _minY = _currentY = _richTextBox.Top;
            _maxY = _richTextBox.Bottom - _scrollPictureBox.Height;
        }

        private void InitializeEvents()
        {
            Load += OnPage02Load;

            _nextButton.MouseEnter += (s, e) =>
                                          {
                                              _nextButton.BackgroundImage = ImagesResources.OverNext;
                                          };

            _nextButton.MouseLeave += (s, e) =>
            {
                _nextButton.BackgroundImage = ImagesResources.Next;
            };
            
            _nextButton.Click += (s, e) =>
            {
                // The codes are compared exactly, in lowercase. For any other country the next
                // page is skipped by advancing twice.
                if (InstallSettings.Settings.Country != "us" && InstallSettings.Settings.Country != "ru")
                {
                    (ParentForm as MainForm).MoveToNextPage();
                    (ParentForm as MainForm).MoveToNextPage();
                }
                else
                    (ParentForm as MainForm).MoveToNextPage();
            };

            _backLinkLabel.Click += (s, e) => (ParentForm as MainForm).MoveToPreviousPage();

            // The box and its caption toggle the same flag.
            _acceptButton.Click += (s, e) => SetAccept(!_accept);
            _acceptLabel.Click += (s, e) => SetAccept(!_accept);

            // The line table below reads the text's layout. Mono lays the text out to the box's
            // width only when the box has a handle as the text is set; Windows makes the handle on
            // the first position query.
            var handle = _richTextBox.Handle;
            _richTextBox.Text = ImagesResources.license;
            // A clicked link is started through the shell using the link text, and any failure to
            // start it is ignored.
            _richTextBox.LinkClicked += (s, e) =>
                                       {
                                           try
                                           {
                                               System.Diagnostics.Process.Start(e.LinkText);
                                           }
                                           catch
                                           {
                                           }
                                       };

            // Each entry is the index of the first character of a wrapped line, found where the Y
            // position of successive characters changes. If the text wraps at characters 57 and
            // 110, the table is [0, 57, 110]. The table is built only here, so it matches the
            // width and text present at this point.
            _lines.Clear();
            _lines.Add(0);

            int currentLine = _richTextBox.GetPositionFromCharIndex(0).Y;
            for (int i = 0; i < _richTextBox.Text.Length; i++)
            {
                var point = _richTextBox.GetPositionFromCharIndex(i);
                if (point.Y != currentLine)
                {
                    currentLine = point.Y;
                    _lines.Add(i);
                }
            }

            _linesCount = _lines.Count;

            // Mouse capture keeps move and up events coming to the thumb while the pointer is
            // outside it.
            _scrollPictureBox.MouseDown += OnScrollButtonMouseDown;
            _scrollPictureBox.MouseUp += OnScrollButtonMouseUp;
            _scrollPictureBox.MouseMove += OnScrollButtonMouseMove;

            _richTextBox.MouseWheel += OnRichTextBoxMouseWheel;
            _richTextBox.SelectionChanged += OnRichTextBoxSelectionChanged;
        }

        void OnRichTextBoxSelectionChanged(object sender, EventArgs e)
        {
            GetCurrentShowLines();

            double percent = (double)_currentShowMinLine / (_linesCount - _currentShowLinesCount);
            _currentY = (int)(_minY + (_maxY - _minY) * percent);
            _scrollPictureBox.Location = new Point(_scrollPictureBox.Location.X, _currentY);
        }

        void OnRichTextBoxMouseWheel(object sender, MouseEventArgs e)
        {
            GetCurrentShowLines();

            if (e.Delta > 0)
            {
                SetFirstShowLine(Math.Max(0, _currentShowMinLine - _currentShowLinesCount));
            }
            else if (e.Delta < 0)
            {
                SetFirstShowLine(_currentShowMaxLine + 1);
            }

            OnRichTextBoxSelectionChanged(null, EventArgs.Empty);
        }

        void OnPage02Load(object sender, EventArgs e)
        {
            MainForm.SetButtonProperties(_nextButton);
            MainForm.SetButtonProperties(_acceptButton);
            
            // Next starts disabled each time the page loads, until the user accepts.
            SetAccept(false);
        }

        private void SetAccept(bool value)
        {
            _accept = value;

            _acceptButton.BackgroundImage = _accept ? ImagesResources.Checked : ImagesResources.NotChecked;
            _nextButton.Enabled = _accept;
        }

        private bool _accept = false;

        #region Scroll

        void OnScrollButtonMouseDown(object sender, MouseEventArgs e)
        {
            if (!_isDrag)
            {
                Control control = sender as Control;
                _isDrag = true;
                // Screen coordinates are used because the thumb moves under the pointer during the
                // drag, which would shift any coordinates taken relative to it.
                _lastPosition = control.PointToScreen(e.Location);
                control.Capture = true;
            }
        }

        void OnScrollButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (_isDrag)
            {
                _isDrag = false;
                (sender as Control).Capture = false;
            }
        }

        void OnScrollButtonMouseMove(object sender, MouseEventArgs e)
        {
            if (_isDrag)
            {
                Control control = sender as Control;

                Point currentPoint = control.PointToScreen(e.Location);

                int diff = currentPoint.Y - _lastPosition.Y;

                if (diff != 0)
                {
                    int newY = control.Location.Y + diff;
                    // The thumb is clamped to its track. The reference point advances only when
                    // the thumb actually moves. So after reaching an end, the pointer must come
                    // back past where it left the track before the thumb follows again.
                    newY = Math.Min(_maxY, Math.Max(_minY, newY));

                    if (_currentY != newY)
                    {
                        SetCurrentScrollY(newY);
                        _lastPosition = currentPoint;
                    }
                }
            }
        }

        private void SetCurrentScrollY(int currentY)
        {
            _currentY = currentY;
            _scrollPictureBox.Location = new Point(_scrollPictureBox.Location.X, _currentY);

            
            // This reverses the mapping in OnRichTextBoxSelectionChanged. At Y 181, (181 - 116) /
            // 131 ≈ 0.496, and with 30 scrollable lines the first line becomes 14 after
            // truncation.
            double percent = (double)(_currentY - _minY) / (_maxY - _minY);
            
            GetCurrentShowLines();
            int diffLines = _linesCount - _currentShowLinesCount;

            int currentFirstLine = (int)(diffLines * percent);

            SetFirstShowLine(currentFirstLine);
        }

        private void SetFirstShowLine(int firstShownLine)
        {
            // A request for the current first line or for a negative one does nothing.
            if (firstShownLine == _currentShowMinLine)
                return;

            if (firstShownLine < 0)
                return;

            // At or past the last scrollable first line, the caret goes on the final line instead,
            // so ScrollToCaret brings the end into view. Nothing happens if the last page is
            // already showing.
            if (firstShownLine >= _linesCount - _currentShowLinesCount)
            {
                firstShownLine = _linesCount - 1;
                if (firstShownLine - _currentShowLinesCount + 1 == _currentShowMinLine)
                    return;
            }

            // The handler is detached while the caret moves, so this programmatic change does not
            // snap the thumb to a line-based position in the middle of a drag. It is attached
            // again afterwards.
            _richTextBox.SelectionChanged -= OnRichTextBoxSelectionChanged;
            _richTextBox.SelectionStart = _lines[firstShownLine];
            _richTextBox.SelectionLength = 0;
            _richTextBox.ScrollToCaret();

            _richTextBox.SelectionChanged += OnRichTextBoxSelectionChanged;
        }

        private void GetCurrentShowLines()
        {
            try
            {
                // The characters at the top-left and bottom-right corners are each found in the
                // line table by a linear search. An index at or after the last line's start falls
                // through to the last line.
                int currentFirstVisibleIndex = _richTextBox.GetCharIndexFromPosition(new Point(0, 0));

                int ln = _linesCount - 1;
                for (int i = 0; i < _linesCount - 1; i++)
                {
                    if (_lines[i] <= currentFirstVisibleIndex && currentFirstVisibleIndex < _lines[i + 1])
                    {
                        ln = i;
                        break;
                    }
                }
                
                currentFirstVisibleIndex = _richTextBox.GetCharIndexFromPosition(new Point(_richTextBox.Width, _richTextBox.Height));

                int ln1 = _linesCount - 1;
                for (int i = 0; i < _linesCount - 1; i++)
                {
                    if (_lines[i] <= currentFirstVisibleIndex && currentFirstVisibleIndex < _lines[i + 1])
                    {
                        ln1 = i;
                        break;
                    }
                }

                // The visible count includes both end lines. If a position query throws, all three
                // fields keep their previous values.
                _currentShowMinLine = ln;
                _currentShowMaxLine = ln1;
                _currentShowLinesCount = _currentShowMaxLine - _currentShowMinLine + 1;
            }
            catch (Exception)
            {

            }
        }

        private bool _isDrag;
        private Point _lastPosition;
        /// <summary>
        /// Track bounds for the thumb's Y in the page's coordinates; _currentY holds its present
        /// position.
        /// </summary>
        private int _minY;
        private int _maxY;
        private int _currentY;
        /// <summary>
        /// Character index at which each wrapped line starts, filled once in InitializeEvents and
        /// indexed by line number.
        /// </summary>
        private List<int> _lines = new List<int>();
        private int _currentShowMinLine;
        private int _currentShowMaxLine;
        private int _currentShowLinesCount;
        private int _linesCount;

        #endregion

        #region Designer

        /// <summary>
        /// Sets the images of the Next button, frame and thumb. The accept box's image is set by
        /// SetAccept instead.
        /// </summary>
        public void ApplyImagesResources()
        {
            _nextButton.BackgroundImage = ImagesResources.Next;
            _border_2PictureBox.BackgroundImage = ImagesResources.Border_2;
            _scrollPictureBox.BackgroundImage = ImagesResources.Scroll;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._nextButton = new System.Windows.Forms.Button();
            this._backLinkLabel = new System.Windows.Forms.LinkLabel();
            this._acceptLabel = new System.Windows.Forms.Label();
            this._acceptButton = new System.Windows.Forms.Button();
            this._richTextBox = new System.Windows.Forms.RichTextBox();
            this._scrollPictureBox = new System.Windows.Forms.PictureBox();
            this._border_2PictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._scrollPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._border_2PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _nextButton
            // 
            this._nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._nextButton.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._nextButton.ForeColor = System.Drawing.Color.White;
            this._nextButton.Location = new System.Drawing.Point(190, 346);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(218, 41);
            this._nextButton.TabIndex = 1;
            this._nextButton.Text = "Next";
            this._nextButton.UseVisualStyleBackColor = true;
            // 
            // _backLinkLabel
            // 
            this._backLinkLabel.AutoSize = true;
            this._backLinkLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._backLinkLabel.Location = new System.Drawing.Point(91, 356);
            this._backLinkLabel.Name = "_backLinkLabel";
            this._backLinkLabel.Size = new System.Drawing.Size(41, 17);
            this._backLinkLabel.TabIndex = 2;
            this._backLinkLabel.TabStop = true;
            this._backLinkLabel.Text = "Back";
            // 
            // _acceptLabel
            // 
            this._acceptLabel.AutoSize = true;
            this._acceptLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._acceptLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._acceptLabel.Location = new System.Drawing.Point(124, 313);
            this._acceptLabel.Name = "_acceptLabel";
            this._acceptLabel.Size = new System.Drawing.Size(141, 16);
            this._acceptLabel.TabIndex = 5;
            this._acceptLabel.Text = "I accept the agreement";
            // 
            // _acceptButton
            // 
            this._acceptButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._acceptButton.Location = new System.Drawing.Point(95, 312);
            this._acceptButton.Name = "_acceptButton";
            this._acceptButton.Size = new System.Drawing.Size(17, 17);
            this._acceptButton.TabIndex = 6;
            this._acceptButton.UseVisualStyleBackColor = true;
            // 
            // _richTextBox
            // 
            this._richTextBox.BackColor = System.Drawing.Color.White;
            this._richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._richTextBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._richTextBox.Location = new System.Drawing.Point(83, 116);
            this._richTextBox.Name = "_richTextBox";
            this._richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this._richTextBox.Size = new System.Drawing.Size(422, 169);
            this._richTextBox.TabIndex = 8;
            this._richTextBox.Text = "";
            // 
            // _scrollPictureBox
            // 
            this._scrollPictureBox.BackColor = System.Drawing.Color.White;
            this._scrollPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._scrollPictureBox.Location = new System.Drawing.Point(509, 116);
            this._scrollPictureBox.Name = "_scrollPictureBox";
            this._scrollPictureBox.Size = new System.Drawing.Size(8, 38);
            this._scrollPictureBox.TabIndex = 9;
            this._scrollPictureBox.TabStop = false;
            // 
            // _border_2PictureBox
            // 
            this._border_2PictureBox.Location = new System.Drawing.Point(70, 104);
            this._border_2PictureBox.Name = "_border_2PictureBox";
            this._border_2PictureBox.Size = new System.Drawing.Size(459, 192);
            this._border_2PictureBox.TabIndex = 7;
            this._border_2PictureBox.TabStop = false;
            // 
            // Page02
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._scrollPictureBox);
            this.Controls.Add(this._richTextBox);
            this.Controls.Add(this._acceptButton);
            this.Controls.Add(this._acceptLabel);
            this.Controls.Add(this._backLinkLabel);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._border_2PictureBox);
            this.MaximumSize = new System.Drawing.Size(601, 402);
            this.MinimumSize = new System.Drawing.Size(601, 402);
            this.Name = "Page02";
            this.Size = new System.Drawing.Size(599, 400);
            ((System.ComponentModel.ISupportInitialize)(this._scrollPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._border_2PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private IContainer components;
        private Button _nextButton;
        private LinkLabel _backLinkLabel;
        private Label _acceptLabel;
        private Button _acceptButton;
        private PictureBox _border_2PictureBox;
        private RichTextBox _richTextBox;
        private PictureBox _scrollPictureBox;

        #endregion
    }
}
