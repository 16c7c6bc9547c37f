/*
 * Tells whether the hidden menu may be shown.
 */
namespace DeepL.ViewModels.HiddenMenu.Display;

public interface IHiddenMenuAvailable
{
    bool IsHiddenMenuAvailable { get; }
}
