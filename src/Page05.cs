using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace OnlineInstaller
{
    /// <summary>
    /// The install page: it downloads the product's setup, showing the downloader's status and
    /// progress, then starts the setup with the folders and language chosen on the earlier pages.
    /// </summary>
    public class Page05 : UserControl
    {
        private readonly Label _statusLabel = new Label();
        private readonly ProgressBar _progressBar = new ProgressBar();

        public Page05()
        {
            BackColor = Color.Transparent;
            Size = new Size(601, 402);

            _statusLabel.Font = new Font("Arial", 9.75F);
            _statusLabel.ForeColor = SystemColors.ControlDarkDark;
            _statusLabel.Location = new Point(98, 159);
            _statusLabel.Size = new Size(405, 20);
            _progressBar.Location = new Point(100, 183);
            _progressBar.Size = new Size(403, 23);
            Controls.Add(_statusLabel);
            Controls.Add(_progressBar);

            // Multi-part downloads run synchronously, so the download runs off the UI thread, and
            // the downloader's events come back to it through the UI's synchronization context.
            Load += (s, e) =>
            {
                _ui = SynchronizationContext.Current;
                new Thread(Download) { IsBackground = true }.Start();
            };
        }

        private SynchronizationContext _ui;

        private void Download()
        {
            FileDownloader downloader = new FileDownloader(InstallSettings.Settings.SetupUrl);
            // The downloader raises every event unchecked, from its own threads.
            downloader.DownloadStatusMessage += message => _ui.Post(state => _statusLabel.Text = message, null);
            downloader.DownloadProgressChanged += percentage => _ui.Post(state => _progressBar.Value = percentage, null);
            downloader.DownloadException += (sender, message) => _ui.Post(state =>
            {
                InstallSettings.Settings.ExceptionMessage = message;
                (ParentForm as MainForm).MoveToErrorPageFromFirstPage();
            }, null);
            downloader.DownloadFileCompleted += fileName => _ui.Post(state => StartSetup(fileName), null);
            downloader.Init();
            downloader.StartDownload();
        }

        private void StartSetup(string fileName)
        {
            var settings = InstallSettings.Settings;
            Process.Start(fileName, string.Format("/DIR=\"{0}\" /GROUP=\"{1}\" /LANG={2}", settings.SetupFolder, settings.ShortcutsFolder, settings.Language));
            ParentForm.Close();
        }
    }
}
