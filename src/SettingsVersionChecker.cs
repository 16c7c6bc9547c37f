/*
 * Warns with a message box when the hidden menu is available and the given settings version is
 * lower than the expected version of 7. For example, version 6 with the menu available shows the
 * dialog, version 7 or higher does not, and no version does while the menu is unavailable.
 */
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.HiddenMenu.Display;

namespace DeepL.ViewModels.HiddenMenu
{
    internal class SettingsVersionChecker : ISettingsVersionChecker
    {
        private readonly IHiddenMenuAvailable hiddenMenuAvailable;
        private readonly IDisplayMessageBox displayMessageBox;

        public SettingsVersionChecker(IHiddenMenuAvailable hiddenMenuAvailable, IDisplayMessageBox displayMessageBox) =>
            (this.hiddenMenuAvailable, this.displayMessageBox) = (hiddenMenuAvailable, displayMessageBox);


        public int ExpectedVersion => 7;

        public void CheckVersionAndShowDialog(int version)
        {
            // The availability check comes first, so with the menu unavailable the version is
            // never compared.
            if (this.hiddenMenuAvailable.IsHiddenMenuAvailable && version < this.ExpectedVersion)
            {
                this.displayMessageBox.ShowDialog(
                    "Outdated environment settings",
                    "Your current environment settings seem to be outdated. This can invoke issues running the app. Please consider getting the newest version.",
                    MessageBoxButtonInfo.Ok);
            }
        }
    }
}
