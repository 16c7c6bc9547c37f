/*
 * Defines what a view model for the hidden menu must expose to its view. It offers command objects
 * for the actions, nested view models for the environment, registry and query-parameter sections,
 * and plain state properties. Properties with setters can be written back through a binding, while
 * get-only ones can only be read by consumers. The interface itself requires no order of calls and
 * no shared state between its members.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using DeepL.ViewModels.HiddenMenu.Display;
namespace DeepL.ViewModels.HiddenMenu
{
    public interface IHiddenMenuViewModel
    {
        // Commands triggering actions
        ICommand ResetIsFirstStartCommand { get; }
        ICommand ResetUserSettingsCommand { get; }
        ICommand CloseAppCommand { get; }
        ICommand OpenAppDataFolderCommand { get; }
        ICommand OpenHiddenFolderCommand { get; }
        ICommand OpenLogFileCommand { get; }
        ICommand OpenDevToolsCommand { get; }
        ICommand SendExampleSentryCrashReportCommand { get; }
        ICommand CopySessionIdCommand { get; }
        ICommand CopySessionTokenCommand { get; }
        ICommand CopyUserIdCommand { get; }
        ICommand ResetLanguageCommand { get; }
        ICommand SetAllOverridesCommand { get; }
        ICommand ShowQuickyOnboardingCommand { get; }
        ICommand ShowOnboardingCommand { get; }
        ICommand ShowDocTransOnboardingCommand { get; }

        IHiddenMenuEnvironmentViewModel EnvironmentViewModel { get; }
        IHiddenMenuRegistryViewModel RegistryViewModel { get; }
        /// <summary>
        /// ReadOnlyObservableCollection lets a view react when the implementation adds or removes
        /// items, but it stops consumers from changing the list themselves.
        /// </summary>
        ReadOnlyObservableCollection<ITimestampViewModel> Timestamps { get; }
        IEnumerable<CultureInfo> AvailableLanguages { get; }
        IHiddenMenuManageQueryParametersViewModel ManageQueryParameters { get; }

        CultureInfo SelectedLanguage { get; set; }
        ReadOnlyObservableCollection<IABExperimentOverrideViewModel> ExperimentOverrides { get; }
        int SelectedTabIndex { get; set; }
        bool IsLoadingExperimentOverrides { get; set; }
        IEnumerable<IHiddenMenuUrlViewModel> AllFullPaths { get; }
        bool CanSendToSentry { get; }
        string UserId { get; }
        string CurrentSessionId { get; }
        string CurrentSessionToken { get; }
        bool GrpcDebugLogging { get; set; }
        string BetaChannelRoute { get; set; }
        string TestBrowserAuthentication { get; set; }
        string XDeepLOptions { get; set; }
        /// <summary>
        /// Only a getter is declared here, so consumers cannot change this flag, even though
        /// XDeepLOptions itself is writable.
        /// </summary>
        bool CanUseXDeepLOptions { get; }
    }
}
