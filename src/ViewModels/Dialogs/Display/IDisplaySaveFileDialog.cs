namespace DeepL.ViewModels.Dialogs.Display;

public interface IDisplaySaveFileDialog
{
    /// <summary>
    /// The chosen path, or null when the user cancels.
    /// </summary>
    string Show(string title, string extension, string initialDirectory);
}
