using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace OnlineInstaller.Tests
{
    /// <summary>
    /// The install page and FileDownloader, against the download stand-in, which serves
    /// stubs/www with byte ranges, and without them under /single/.
    /// </summary>
    public class DownloadTests
    {
        const string DownloadServer = "http://download.zentrix.example/";

        [Fact]
        public void InstallDownloadsTheSetupAndStartsItWithTheChoices()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Installed " + Guid.NewGuid().ToString("N"));
            string record = Path.Combine(folder, "setup.log");
            InstallSettings.Settings.SetupFolder = folder;
            InstallSettings.Settings.ShortcutsFolder = "Zentrix Labs";
            using (var form = Installer.Start())
            {
                form.GoToFolderPage();
                // The install page can be done, and the window closed, before Press returns.
                var installPage = form.Page<Page05>();
                bool shown = false;
                installPage.VisibleChanged += (s, e) => shown |= installPage.Visible;
                form.Page<Page04>().Press("_nextButton");
                Assert.True(shown);
                // The installer closes once it has started the setup.
                Installer.WaitFor(() => form.IsDisposed);
            }
            Installer.WaitFor(() => File.Exists(record) && new FileInfo(record).Length > 0);
            Assert.Equal("GROUP=Zentrix Labs\nLANG=de\n", File.ReadAllText(record));
        }

        [Fact]
        public void AMissingSetupShowsTheErrorPageWithTheServersMessage()
        {
            string setupUrl = InstallSettings.Settings.SetupUrl;
            InstallSettings.Settings["SetupUrl"] = DownloadServer + "missing.exe";
            try
            {
                // The form is left open: the one-part download tried after the failed request for
                // the headers reports the error again, later.
                var form = Installer.Start();
                form.GoToFolderPage();
                form.Page<Page04>().Press("_nextButton");
                var errorPage = form.Field<Label>("_errorPage");
                Installer.WaitFor(() => errorPage.Visible);
                Assert.Contains("404", errorPage.Text);
                form.Hide();
            }
            finally
            {
                InstallSettings.Settings["SetupUrl"] = setupUrl;
            }
        }

        [Fact]
        public void ARangedDownloadComesInPartsAndMatchesTheServedFile()
        {
            byte[] served = Serve("parts.bin", 700 * 1024);
            var downloader = new FileDownloader(DownloadServer + "parts.bin");
            Assert.Contains("Multipart download started", Run(downloader));
            Assert.Equal(served, File.ReadAllBytes(downloader.ResultFileName));
        }

        [Fact]
        public void APartThatComesShortEndsInAnError()
        {
            Serve("shrunk.bin", 700 * 1024);
            var downloader = new FileDownloader(DownloadServer + "shrunk.bin");
            // The served file shrinks after its headers were read, so its last part comes short.
            downloader.DownloadStatusMessage += message => { if (message == "Multipart download started") Serve("shrunk.bin", 600 * 1024); };
            Run(downloader, fails: true);
        }

        [Fact]
        public void APartAlreadyOnDiskIsKeptForResume()
        {
            byte[] served = Serve("resumed.bin", 600 * 1024);
            byte[] kept = new byte[262144];
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "0.262144.resumed"), kept);
            var downloader = new FileDownloader(DownloadServer + "resumed.bin");
            Run(downloader);
            byte[] result = File.ReadAllBytes(downloader.ResultFileName);
            Assert.Equal(kept, result.Take(kept.Length));
            Assert.Equal(served.Skip(kept.Length), result.Skip(kept.Length));
        }

        [Fact]
        public void WithoutRangesTheFileComesInOnePart()
        {
            byte[] served = Serve("whole.bin", 300 * 1024);
            var downloader = new FileDownloader(DownloadServer + "single/whole.bin");
            Assert.Contains("Singlepart download started", Run(downloader));
            Assert.Equal(served, File.ReadAllBytes(downloader.ResultFileName));
        }

        [Fact]
        public void DownloadFileAsyncWritesTheBytesOfTheRange()
        {
            byte[] served = Serve("range.bin", 100 * 1024);
            string local = Path.GetTempFileName();
            new FileDownloader(DownloadServer + "range.bin").DownloadFileAsync(DownloadServer + "range.bin", local, 1000, 5000);
            Assert.Equal(served.Skip(1000).Take(4000), File.ReadAllBytes(local));
        }

        /// <summary>
        /// Puts a file of random bytes where the download stand-in serves it.
        /// </summary>
        static byte[] Serve(string name, int size)
        {
            var bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(Installer.ServedFolder, name), bytes);
            return bytes;
        }

        /// <summary>
        /// Downloads as the install page does, and returns the status messages; it ends in an error
        /// only where it fails.
        /// </summary>
        static List<string> Run(FileDownloader downloader, bool fails = false)
        {
            var messages = new List<string>();
            var done = new ManualResetEvent(false);
            string error = null;
            downloader.DownloadStatusMessage += message => { lock (messages) messages.Add(message); };
            downloader.DownloadProgressChanged += percentage => { };
            downloader.DownloadException += (sender, message) => { error = message; done.Set(); };
            downloader.DownloadFileCompleted += fileName => done.Set();
            downloader.Init();
            downloader.StartDownload();
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            if (fails) Assert.NotNull(error);
            else Assert.Null(error);
            return messages;
        }
    }
}
