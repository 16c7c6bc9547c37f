/*
 * Button sets a message box can show; only Ok exists.
 */
namespace DeepL.ViewModels.Dialogs.Display;

public enum MessageBoxButtonInfo
{
    Ok,
}
