/*
 * Shows the settings the application is currently running with, read-only, next to the editable
 * custom environment files. Each property forwards straight to IOriginalSettings on every read, so
 * nothing is copied or cached, and there are no setters or change notifications. Name is the fixed
 * label "<current>", and FilePath is the application's config file path, fixed at construction.
 */
using DeepL.Models.App;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Settings;

namespace DeepL.ViewModels.HiddenMenu;

public class HiddenMenuEnvironmentFileOriginalViewModel : ViewModelBase, IHiddenMenuEnvironmentFileOriginalViewModel, IHiddenMenuEnvironmentFileViewModel
{
    /// <summary>
    /// These mirror the custom file view model's settings, except that there is no Color.
    /// </summary>
    public string Server                        => originalSettings.Server;
    public string SentryDSN                     => originalSettings.SentryDSN;
    public string SupportRoute                  => originalSettings.SupportRoute;
    public string Address                       => originalSettings.Address;
    public string AlternateAddress              => originalSettings.AlternateAddress;
    public string AccountServiceRoute           => originalSettings.AccountServiceRoute;
    public string DocTransRoute                 => originalSettings.DocTransRoute;
    public string StatisticsRoute               => originalSettings.StatisticsRoute;
    public string ABExperimentationRoute        => originalSettings.ABExperimentationRoute;
    public bool ABExperimentationExplicitCertificates => originalSettings.ABExperimentationExplicitCertificates;
    public string TextTranslationRoute          => originalSettings.TextTranslationRoute;
    public string TextTranslationProRoute       => originalSettings.TextTranslationProRoute;
    public string SsoRoute                      => originalSettings.SsoRoute;
    public string GlossaryRoute                 => originalSettings.GlossaryRoute;
    public string NativeFeedbackRoute           => originalSettings.NativeFeedbackRoute;
    public int Version            => originalSettings.Version;
    
    private readonly IOriginalSettings originalSettings;
    
    public string Name        => "<current>";
    /// <summary>
    /// For example, "&lt;current&gt; (" followed by the config file path and ")".
    /// </summary>
    public string DisplayName => $"{Name} ({FilePath})";
    public string FilePath { get; }

    public HiddenMenuEnvironmentFileOriginalViewModel(
        IOriginalSettings originalSettings,
        IAppSpecificPaths appSpecificPaths
    ) {
        // The path is read once here, so later changes reported by appSpecificPaths are not
        // reflected.
        FilePath = appSpecificPaths.DeepLExeConfigFile;
        this.originalSettings = originalSettings;
    }
}
