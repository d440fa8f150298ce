/*
 * Shows the first installer page: product details, a Next button and a language picker built from
 * a fixed table of codes and display names. The constructor wires events and sets the language to
 * "en". On Load the page styles its buttons and asks UserGeoLocator for the user's country. A
 * non-empty answer sets InstallSettings.Settings.Country, may replace the language and builds the
 * picker menu; an empty answer sends the parent MainForm to its error page. Picking a menu item
 * updates the label, the flag, the bold item and InstallSettings.Settings.Language, and every
 * lookup by Language assumes it is a key of _languages.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;

namespace OnlineInstaller {
    public partial class Page01 : UserControl {
        /// <summary>
        /// Maps language code to display name and stays sorted by code, so the menu lists entries
        /// in code order (ar, bg, bs, ca, ...) rather than by name; adding a code twice throws.
        /// </summary>
        private SortedList<string, string> _languages = new SortedList<string, string>();
        /// <summary>
        /// One menu shared by the arrow button, label and flag. It is filled only by
        /// CompleteLanguagesContextMenu, so it stays empty until the country lookup returns a
        /// non-empty result.
        /// </summary>
        private ContextMenuStrip _contextMenu = new ContextMenuStrip();
        /// <summary>
        /// Country codes that are also the code of a language not spoken there: Argentina, the
        /// Bahamas, Canada, Ethiopia, Montserrat, Sierra Leone, Suriname, El Salvador and the U.S.
        /// Virgin Islands.
        /// </summary>
        private static readonly string[] _countriesOfOtherLanguages = { "ar", "bs", "ca", "et", "ms", "sl", "sr", "sv", "vi" };

        public Page01() {
            InitializeComponent();
            // InitializeEvents uses the controls that InitializeComponent creates, so it must come
            // second; it also sets the starting language.
            InitializeEvents();

            // This line because bug from Visual Studio designer
            this.BorderStyle = BorderStyle.None;
        }

        #region Private methods

        private void InitializeEvents() {
            this.Load += OnPage01Load;
            // Hover swaps between the two Next images; ApplyImagesResources sets the resting image
            // beforehand.
            _nextButton.MouseEnter += (s, e) => { _nextButton.BackgroundImage = ImagesResources.OverNext; };
            _nextButton.MouseLeave += (s, e) => { _nextButton.BackgroundImage = ImagesResources.Next; };

            // Open page
            _nextButton.Click += (s, e) => { (this.ParentForm as MainForm).MoveToNextPage(); };

            // Open select language context menu
            _languageButton.Click += (s, e) => { OpenSelectLanguageCMS(); };
            // The label and flag open the same menu as the arrow button, so the whole picker area
            // responds to a click.
            _languageLabel.Click += (s, e) => { OpenSelectLanguageCMS(); };
            _languagePictureBox.Click += (s, e) => { OpenSelectLanguageCMS(); };

            // Select language context menu
            _contextMenu.ItemClicked += OnContextMenuItemClicked;

            //
            // Add all languages
            //

            _languages.Add("sq", "Albanian");
            _languages.Add("ar", "Arabic");
            _languages.Add("bs", "Bosanski");
            _languages.Add("ca", "Català");
            _languages.Add("cs", "Čeština");
            _languages.Add("da", "Dansk");
            _languages.Add("de", "Deutsch");
            _languages.Add("en", "English");
            _languages.Add("es", "Español");
            _languages.Add("et", "Estonian");
            _languages.Add("fr", "Français");
            _languages.Add("el", "Greek");
            _languages.Add("hr", "Hrvatski");
            _languages.Add("id", "Indonesia");
            _languages.Add("it", "Italiano");
            _languages.Add("lv", "Latviešu");
            _languages.Add("lt", "Lietuvių");
            _languages.Add("hu", "Magyar");
            _languages.Add("ms", "Malay");
            _languages.Add("nl", "Nederlands");
            _languages.Add("nb", "Norsk");
            _languages.Add("pl", "Polski");
            _languages.Add("pt", "Português");
            _languages.Add("ro", "Română");
            _languages.Add("sk", "Slovenčina");
            _languages.Add("sl", "Slovenski");
            _languages.Add("fi", "Suomi");
            _languages.Add("sv", "Svenska");
            _languages.Add("th", "Thai");
            _languages.Add("tr", "Türkçe");
            _languages.Add("vi", "Vietnam");
            _languages.Add("bg", "български");
            _languages.Add("mk", "Македонски");
            _languages.Add("ru", "Русский");
            _languages.Add("sr", "Српски");
            _languages.Add("he", "עברית");
            _languages.Add("ko", "한국어");
            _languages.Add("zh", "中文(简体)");
            _languages.Add("ja", "日本語");

            // Set before any lookup, so ApplyImagesResources and the menu find a valid key even
            // when the country gives no language.
            InstallSettings.Settings.Language = "en";
        }

        /// <summary>
        /// Runs from Load, and an empty result is treated as no Internet access. For example, "DE"
        /// is stored as Country "de" and also becomes the language, while "CA" stores Country "ca"
        /// and keeps "en".
        /// </summary>
        public void GetUserCountryByZugo() {
            string result = UserGeoLocator.GetUserCountryByCaltafen();
            if (result != "") {
                InstallSettings.Settings.Country = result = result.ToLower();
                // The lowercased country code is used as a language code only when it matches a
                // key and names no other language than the country's. Otherwise the default stays,
                // but Country is still stored.
                if (_languages.ContainsKey(result) && Array.IndexOf(_countriesOfOtherLanguages, result) < 0) { InstallSettings.Settings.Language = result; }
                // The menu is built only after the language is final, so the bold item, label and
                // flag all match it.
                CompleteLanguagesContextMenu();
            } else {
                // The page must be hosted on a MainForm, since the as-cast yields null otherwise;
                // the message is stored before the page switch.
                InstallSettings.Settings.ExceptionMessage = "No Internet access";
                (this.ParentForm as MainForm).MoveToErrorPageFromFirstPage();
            }
        }

        private void OpenSelectLanguageCMS() {
            // Anchored at the button's bottom-right corner and opened below-left, so the menu's
            // right edge lines up with the button's.
            _contextMenu.Show(_languageButton, new System.Drawing.Point(_languageButton.Size.Width, _languageButton.Size.Height), ToolStripDropDownDirection.BelowLeft);
        }

        private void OnContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            // Change text and language
            _languageLabel.Text = e.ClickedItem.Text;
            // Tag holds the language code set by CompleteLanguagesContextMenu, while Text holds
            // the display name.
            InstallSettings.Settings.Language = e.ClickedItem.Tag.ToString();
            // The bold item moves to the language picked.
            foreach (ToolStripItem item in _contextMenu.Items) { item.Font = new System.Drawing.Font(_languageLabel.Font, item == e.ClickedItem ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular); }

            // Change flag image - Select new image
            try {
                // GetObject returns null for a code with no flag resource, which clears the image;
                // the catch keeps a resource error from undoing a selection that is already
                // stored.
                _languagePictureBox.BackgroundImage = (System.Drawing.Image)FlagsImagesResources.ResourceManager.GetObject(InstallSettings.Settings.Language);
            } catch {}         
        }

        private void OnPage01Load(object sender, EventArgs e) {
            MainForm.SetButtonProperties(_nextButton);
            MainForm.SetButtonProperties(_languageButton);

            _productIconPictureBox.Image = ImagesResources.ProductIcon;
            // The lookup runs synchronously inside the Load handler, so the page finishes loading
            // only after it returns.
            GetUserCountryByZugo();
        }

        /// <summary>
        /// Clears the menu before filling it, so repeated calls do not duplicate items.
        /// </summary>
        private void CompleteLanguagesContextMenu() {
            // Set minimum size
            _contextMenu.MinimumSize = new System.Drawing.Size((_languageButton.Location.X - _languagePictureBox.Location.X) + _languageButton.Width, 0);

            // Clear
            _contextMenu.Items.Clear();
            // The label font is reused so the menu matches the label; bold copies are derived from
            // it.
            System.Drawing.Font currentFont = _languageLabel.Font;
            _contextMenu.Font = currentFont;

            // Create all languages
            for (int i = 0; i < _languages.Keys.Count; i++) {
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Text = _languages[_languages.Keys[i]];
                toolStripMenuItem.Font = currentFont;
                // Bold marks the current language; OnContextMenuItemClicked moves it to the item
                // picked.
                if (InstallSettings.Settings.Language == _languages.Keys[i]) { toolStripMenuItem.Font = new System.Drawing.Font(toolStripMenuItem.Font, System.Drawing.FontStyle.Bold); }
                // The code in Tag is what OnContextMenuItemClicked stores as the language.
                toolStripMenuItem.Tag = _languages.Keys[i];

                toolStripMenuItem.AutoSize = false;
                // Items are 2 pixels narrower than the menu minimum. With the designer layout the
                // minimum is (376 - 204) + 17 = 189, so items are 187 wide, spanning from the flag
                // to the arrow button's right edge.
                toolStripMenuItem.Width = _contextMenu.MinimumSize.Width - 2;

                // Set images language - Flags
                try {
                    // Flag resources are named by language code; a failed lookup leaves the item
                    // without an image.
                    toolStripMenuItem.Image = (System.Drawing.Image)FlagsImagesResources.ResourceManager.GetObject(_languages.Keys[i]);
                } catch {}

                _contextMenu.Items.Add(toolStripMenuItem);
            }

            // Throws if Language is not a key. The constructor and GetUserCountryByZugo only
            // assign keys.
            _languageLabel.Text = _languages[InstallSettings.Settings.Language];

            // Change flag image - Select new image
            _languagePictureBox.BackgroundImage = (System.Drawing.Image)FlagsImagesResources.ResourceManager.GetObject(InstallSettings.Settings.Language);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Sets the resting images that the hover handlers swap and the border images, then syncs
        /// the label and flag with Language. It works before Load because the constructor has
        /// already set a valid key.
        /// </summary>
        public void ApplyImagesResources() {
            _nextButton.BackgroundImage = ImagesResources.Next;
            _languageButton.BackgroundImage = ImagesResources.ArrowDown;
            // Removing the border leaves only the arrow image visible on the flat button.
            _languageButton.FlatAppearance.BorderSize = 0;

            _border1_1PictureBox.Image = ImagesResources.Border_1_1;
            _border1_2PictureBox.BackgroundImage = ImagesResources.Border_1_2;

            _languageLabel.Text = _languages[InstallSettings.Settings.Language];

            // Change flag image - Select new image
            _languagePictureBox.BackgroundImage = (System.Drawing.Image)FlagsImagesResources.ResourceManager.GetObject(InstallSettings.Settings.Language);
        }
        #endregion
    }
}
