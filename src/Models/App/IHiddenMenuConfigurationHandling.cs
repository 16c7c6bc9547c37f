/*
 * Lets the hidden menu reset the user's settings.
 */
namespace DeepL.Models.App;

public interface IHiddenMenuConfigurationHandling
{
    void ResetUserSettings();
}
