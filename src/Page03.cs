// Stand-in for the partner offer page. The offer itself is not part of these sources: this page
// only holds its place between the licence page and the folder page, with Back and Next and
// nothing offered.
using System.Drawing;
using System.Windows.Forms;

namespace OnlineInstaller
{
    public class Page03 : UserControl
    {
        private readonly Button _nextButton = new Button();
        private readonly LinkLabel _backLinkLabel = new LinkLabel();

        public Page03()
        {
            BackColor = Color.Transparent;
            Size = new Size(601, 402);

            _nextButton.FlatStyle = FlatStyle.Flat;
            _nextButton.Font = new Font("Arial", 18F, FontStyle.Bold);
            _nextButton.ForeColor = Color.White;
            _nextButton.Location = new Point(191, 344);
            _nextButton.Size = new Size(218, 41);
            _nextButton.Text = "Next";
            _nextButton.BackgroundImage = ImagesResources.Next;
            _backLinkLabel.AutoSize = true;
            _backLinkLabel.Font = new Font("Arial", 11.25F);
            _backLinkLabel.Location = new Point(95, 356);
            _backLinkLabel.Text = "Back";
            Controls.Add(_nextButton);
            Controls.Add(_backLinkLabel);

            Load += (s, e) => MainForm.SetButtonProperties(_nextButton);
            _nextButton.Click += (s, e) => (ParentForm as MainForm).MoveToNextPage();
            _backLinkLabel.Click += (s, e) => (ParentForm as MainForm).MoveToPreviousPage();
        }
    }
}
