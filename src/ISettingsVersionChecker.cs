namespace DeepL.ViewModels.HiddenMenu
{
    /// <summary>
    /// Compares a settings version against ExpectedVersion and may show a dialog.
    /// </summary>
    public interface ISettingsVersionChecker
    {
        /// <summary>
        /// The expected version that the settings should be at.
        /// </summary>
        int ExpectedVersion { get; }

        /// <summary>
        /// Given a version, checks it against the expected version and acts
        /// accordingly.
        /// </summary>
        /// <param name="version">The version number to check.</param>
        void CheckVersionAndShowDialog(int version);
    }
}
