using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace OnlineInstaller
{
    /// <summary>
    /// The installer window. It shows the wizard's pages one at a time, in order, and the error
    /// page in place of any of them.
    /// </summary>
    public class MainForm : Form
    {
        private readonly Control[] _pages;
        private readonly Label _errorPage = new Label();
        private readonly Stack<int> _history = new Stack<int>();
        private int _pageIndex;
        private bool _inStep;

        public MainForm()
        {
            Page01 page01 = new Page01();
            Page02 page02 = new Page02();
            Page04 page04 = new Page04();
            page01.ApplyImagesResources();
            page02.ApplyImagesResources();
            page04.ApplyImagesResources();
            _pages = new Control[] { page01, page02, new Page03(), page04, new Page05() };

            Text = "Zentrix Free Video Converter Setup";
            BackColor = Color.White;
            ClientSize = new Size(601, 402);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            _errorPage.Dock = DockStyle.Fill;
            _errorPage.Font = new Font("Arial", 11.25F);
            _errorPage.TextAlign = ContentAlignment.MiddleCenter;
            _errorPage.Visible = false;
            Controls.Add(_errorPage);
            // Only the shown page is visible, so each page's Load runs when it is first shown.
            foreach (Control page in _pages)
            {
                page.Visible = page == page01;
                Controls.Add(page);
            }
        }

        public void MoveToNextPage()
        {
            // Moves made in one handler are one step (Page02 skips the offer page with two), so
            // Back returns to the page the user came from.
            if (!_inStep)
            {
                _inStep = true;
                _history.Push(_pageIndex);
                BeginInvoke(new MethodInvoker(() => _inStep = false));
            }
            ShowPage(_pageIndex + 1);
        }

        public void MoveToPreviousPage()
        {
            ShowPage(_history.Pop());
        }

        public void MoveToErrorPageFromFirstPage()
        {
            _errorPage.Text = InstallSettings.Settings.ExceptionMessage;
            _pages[_pageIndex].Visible = false;
            _errorPage.Visible = true;
        }

        private void ShowPage(int index)
        {
            _pages[_pageIndex].Visible = false;
            _pageIndex = index;
            _pages[_pageIndex].Visible = true;
        }

        /// <summary>
        /// An image button shows its background image alone: no border, and no system colour over
        /// it when hovered or pressed.
        /// </summary>
        public static void SetButtonProperties(Button button)
        {
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = Color.Transparent;
            button.FlatAppearance.MouseDownBackColor = Color.Transparent;
        }
    }
}
