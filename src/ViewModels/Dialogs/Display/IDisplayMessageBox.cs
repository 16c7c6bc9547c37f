/*
 * Shows a message box with a title, text and buttons.
 */
namespace DeepL.ViewModels.Dialogs.Display;

public interface IDisplayMessageBox
{
    void ShowDialog(string title, string text, MessageBoxButtonInfo buttons);
}
