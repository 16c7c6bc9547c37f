namespace DeepL.Models.App;

/// <summary>
/// The flags that decide which first-start dialogs and onboardings show.
/// </summary>
public interface IDialogConfigurationHandling
{
    bool IsManualFirstStart { get; set; }
    bool HasDocumentTranslationOnboardingBeenShown { get; set; }
    bool HasQuickyOnboardingBeenShown { get; set; }
    bool HasOnboardingScreenBeenShownAtStart { get; set; }
    bool HasSavedTranslationsOnboardingBaloonBeenShown { get; set; }
    bool WantsToShowQuickyOnboarding { get; set; }
}
