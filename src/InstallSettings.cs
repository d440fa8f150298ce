namespace OnlineInstaller
{
    /// <summary>
    /// The choices made on the wizard's pages (language, country, folders) and the setup's
    /// address, held in the application settings for the install page to read.
    /// </summary>
    static class InstallSettings
    {
        public static Properties.Settings Settings
        {
            get { return Properties.Settings.Default; }
        }
    }
}
