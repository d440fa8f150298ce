/*
 * Drives the wizard through the private controls of its pages and checks what each page shows and
 * what it stores in the shared settings. The welcome page takes its language from the country the
 * tracking service reports. The tests also cover the language menu, the licence page's acceptance
 * and scroll thumb, the page order around the offer page for each country, and the folder page's
 * browse dialogs. Each test opens its own window with Installer.Start and disposes of it. Tests
 * that change the proxy or a service point put it back in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace OnlineInstaller.Tests
{
    /// <summary>
    /// The wizard's pages, against the tracking stand-in, whose table answers DE for this
    /// machine's address.
    /// </summary>
    public class WizardTests
    {
        [Fact]
        public void MainOpensTheWindowOnTheWelcomePage()
        {
            MainForm form = null;
            bool onWelcomePage = false;
            // Main is non-public and static, so reflection finds it. It runs on its own STA
            // thread, as Windows Forms needs, so this thread stays free to wait for its window.
            var program = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            // InvokeRequired is true only for a form created on another thread, which picks Main's
            // window over any form that other tests left open on this thread.
            Installer.WaitFor(() => (form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(open => open.InvokeRequired)) != null);
            // The window must be inspected and closed on the thread that created it, so the work
            // is sent there with Invoke.
            form.Invoke(new MethodInvoker(() =>
            {
                // A set product icon shows that the constructor applied the page's images before
                // the page was shown.
                onWelcomePage = form.ShownPage() is Page01 && form.Page<Page01>().Field<PictureBox>("_productIconPictureBox").Image != null;
                form.Close();
            }));
            program.Join();
            Assert.True(onWelcomePage);
        }

        [Fact]
        public void TheCountryFromTheTrackingServiceChoosesTheLanguage()
        {
            using (var form = Installer.Start())
            {
                var page = form.Page<Page01>();
                var items = page.Field<ContextMenuStrip>("_contextMenu").Items.Cast<ToolStripItem>().ToList();
                // The lookup answers DE, which is stored lowercase as the country. Because de is
                // also a language code, it becomes the language.
                Assert.Equal("de", InstallSettings.Settings.Country);
                Assert.Equal("de", InstallSettings.Settings.Language);
                Assert.Equal("Deutsch", page.Field<Label>("_languageLabel").Text);
                // The menu lists 39 languages in ordinal order of their codes. Each has a flag
                // image, and only the chosen one is bold.
                Assert.Equal(39, items.Count);
                Assert.Equal(items.Select(item => (string)item.Tag).OrderBy(code => code, StringComparer.Ordinal), items.Select(item => (string)item.Tag));
                Assert.Equal(new[] { "Deutsch" }, items.Where(item => item.Font.Bold).Select(item => item.Text));
                Assert.All(items, item => Assert.NotNull(item.Image));
            }
        }

        /// <summary>
        /// Both countries keep English. For ca this holds even though ca is also Catalan's code, so
        /// the language is not chosen from the country code alone.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.2", "us")]
        // Canada's code is also Catalan's.
        [InlineData("127.0.0.4", "ca")]
        public void ACountryThatIsNoLanguageKeepsEnglish(string address, string country)
        {
            // The table answers US for calls from 127.0.0.2, CA for calls from 127.0.0.4.
            var servicePoint = ServicePointManager.FindServicePoint(new Uri("http://track.caltafen.example/getCountry/"), WebRequest.DefaultWebProxy);
            // Every connection to the service starts from the given local address, so the service
            // sees the call as coming from it. The binding is set on the service point for that
            // host only.
            servicePoint.BindIPEndPointDelegate = (point, remote, retries) => new IPEndPoint(IPAddress.Parse(address), 0);
            try
            {
                using (var form = Installer.Start())
                {
                    Assert.Equal(country, InstallSettings.Settings.Country);
                    Assert.Equal("en", InstallSettings.Settings.Language);
                    Assert.Equal("English", form.Page<Page01>().Field<Label>("_languageLabel").Text);
                }
            }
            finally
            {
                // The service point outlives the test, so the binding is removed here; otherwise
                // later calls would still come from that address.
                servicePoint.BindIPEndPointDelegate = null;
            }
        }

        [Fact]
        public void WithoutTheTrackingServiceTheErrorPageSaysNoInternetAccess()
        {
            var proxy = WebRequest.DefaultWebProxy;
            // Nothing listens on this port of this machine.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                // No request gets through this proxy, so the country lookup fails while the window
                // is being built, and the error page is already shown when Start returns.
                using (var form = Installer.Start())
                {
                    var errorPage = form.Field<Label>("_errorPage");
                    // ShownPage requires exactly one visible control, so this also checks that the
                    // welcome page was hidden.
                    Assert.Same(errorPage, form.ShownPage());
                    Assert.Equal("No Internet access", errorPage.Text);
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void PickingALanguageInTheMenuChangesLabelFlagSettingAndBoldItem()
        {
            using (var form = Installer.Start())
            {
                var page = form.Page<Page01>();
                var menu = page.Field<ContextMenuStrip>("_contextMenu");
                var flag = page.Field<PictureBox>("_languagePictureBox");
                page.Press("_languageLabel");
                Assert.True(menu.Visible);

                // The flag is cleared first, so the check below proves that picking a language set
                // it again.
                flag.BackgroundImage = null;
                // ItemClicked is raised directly with the French item, as a click on that item
                // would raise it.
                menu.Raise("OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items.Cast<ToolStripItem>().Single(item => (string)item.Tag == "fr")));
                Assert.Equal("Français", page.Field<Label>("_languageLabel").Text);
                Assert.Equal("fr", InstallSettings.Settings.Language);
                Assert.NotNull(flag.BackgroundImage);
                Assert.Equal(new[] { "Français" }, menu.Items.Cast<ToolStripItem>().Where(item => item.Font.Bold).Select(item => item.Text));
            }
        }

        [Fact]
        public void TheLicencePageShowsTheAgreementAndNextFollowsAcceptance()
        {
            using (var form = Installer.Start())
            {
                form.Page<Page01>().Press("_nextButton");
                var page = form.Page<Page02>();
                var next = page.Field<Button>("_nextButton");
                Assert.Same(page, form.ShownPage());
                Assert.Equal(ImagesResources.license, page.Field<RichTextBox>("_richTextBox").Text);
                // Next stays disabled until the agreement is accepted. Pressing the label accepts
                // it, and pressing the button afterwards takes the acceptance back.
                Assert.False(next.Enabled);
                page.Press("_acceptLabel");
                Assert.True(next.Enabled);
                page.Press("_acceptButton");
                Assert.False(next.Enabled);
                // Back on the licence page pops MainForm's history and returns to the welcome
                // page.
                page.Press("_backLinkLabel");
                Assert.IsType<Page01>(form.ShownPage());
            }
        }

        [Fact]
        public void TheThumbAndTheWheelScrollTheTextAndTheThumbFollowsTheCaret()
        {
            using (var form = Installer.Start())
            {
                form.Page<Page01>().Press("_nextButton");
                var page = form.Page<Page02>();
                var text = page.Field<RichTextBox>("_richTextBox");
                var thumb = page.Field<PictureBox>("_scrollPictureBox");
                // The index of the character at the top-left corner shows how far the text has
                // scrolled.
                Func<int> firstShown = () => text.GetCharIndexFromPosition(new Point(0, 0));
                int top = thumb.Top;

                // Dragging from y 4 to y 64 moves the thumb 60 pixels down, one to one with the
                // mouse, and scrolls the text away from its start.
                thumb.Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 4, 4, 0));
                thumb.Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 4, 64, 0));
                thumb.Raise("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 4, 64, 0));
                Assert.Equal(top + 60, thumb.Top);
                int dragged = firstShown();
                Assert.True(dragged > 0);

                // A wheel delta of -120 is one notch down, so the text scrolls further.
                text.Raise("OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
                Assert.True(firstShown() > dragged);

                // Putting the caret at the end scrolls to the bottom. Moving it back one character
                // then changes the selection again, and the thumb must end at the page's _maxY.
                text.SelectionStart = text.TextLength;
                text.ScrollToCaret();
                text.SelectionStart = text.TextLength - 1;
                Assert.Equal(page.Field<int>("_maxY"), thumb.Top);
            }
        }

        [Fact]
        public void ForUsTheOfferPageStandsBetweenTheLicenceAndTheFolderPages()
        {
            using (var form = Installer.Start())
            {
                // The country is set after Start because the window's own lookup sets it while
                // starting. With us, the licence page's Next leads to the offer page.
                InstallSettings.Settings.Country = "us";
                form.GoToFolderPage();
                Assert.IsType<Page03>(form.ShownPage());
                form.Page<Page03>().Press("_nextButton");
                Assert.IsType<Page04>(form.ShownPage());
                // Back follows the pages that were actually shown: from the folder page to the
                // offer page, then to the licence page.
                form.Page<Page04>().Press("_backLinkLabel");
                Assert.IsType<Page03>(form.ShownPage());
                form.Page<Page03>().Press("_backLinkLabel");
                Assert.IsType<Page02>(form.ShownPage());
            }
        }

        [Fact]
        public void OtherCountriesSkipTheOfferPageAndBackReturnsToTheLicence()
        {
            using (var form = Installer.Start())
            {
                // With DE the licence page skips the offer page with two moves. They count as one
                // step, so Back returns straight to the licence page.
                form.GoToFolderPage();
                Assert.IsType<Page04>(form.ShownPage());
                form.Page<Page04>().Press("_backLinkLabel");
                Assert.IsType<Page02>(form.ShownPage());
            }
        }

        [Fact]
        public void BrowseShowsTheChosenFoldersAndStoresThem()
        {
            string setupFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Setup folder")).FullName;
            string shortcutsFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Shortcuts folder")).FullName;
            using (var form = Installer.Start())
            {
                form.GoToFolderPage();
                var page = form.Page<Page04>();
                page.Field<FolderBrowserDialog>("_chooseSetupFolder").SelectedPath = setupFolder;
                page.Field<FolderBrowserDialog>("_chooseShortcutsFolder").SelectedPath = shortcutsFolder;
                // The browse dialogs are modal, so the OK press is scheduled on a timer before the
                // button that opens the dialog is pressed.
                ConfirmNextDialog();
                page.Press("_browseSetupFolderButton");
                ConfirmNextDialog();
                page.Press("_browseShortcutsFolderButton");

                // Each chosen folder shows in its text box and is stored in the settings.
                Assert.Equal(setupFolder, page.Field<TextBox>("_setupFolderTextBox").Text);
                Assert.Equal(setupFolder, InstallSettings.Settings.SetupFolder);
                // Off Windows there is no Programs menu folder for the path to be relative to.
                Assert.Equal(shortcutsFolder, page.Field<TextBox>("_shortcutsFolderTextBox").Text);
                Assert.Equal(shortcutsFolder, InstallSettings.Settings.ShortcutsFolder);
            }
        }

        /// <summary>
        /// Presses OK in the next dialog that is shown, as the user would.
        /// </summary>
        static void ConfirmNextDialog()
        {
            // A Forms timer ticks on the UI thread inside the dialog's modal loop, so it can still
            // run while the dialog blocks the Press call.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Modal);
                // Ticks that come before the dialog opens find no modal form and wait for the next
                // tick.
                if (dialog == null) return;
                // Disposing of the timer stops it, so each call confirms only one dialog.
                timer.Dispose();
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
        }
    }
}
