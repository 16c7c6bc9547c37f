/*
 * Backs a developer-only settings panel. It wires commands that reset first-run and user settings,
 * open folders, log files and dev tools, copy session data and replay onboarding screens. Its
 * option properties read through one developer-options interface and write through another.
 * Changes that need a restart go through InformUserToRestart, which publishes a notification
 * event, while copy and log actions notify the notifications view model directly. Session id,
 * token and logged timestamps arrive from observables on the main scheduler, and their
 * subscriptions are held by the injected CompositeDisposable. Selecting tab index 3 starts a
 * background build of the experiment override rows, which SetAllOverridesCommand can then set all
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DeepL.Models.ABExperimentation;
using DeepL.Models.Account;
using DeepL.Models.App;
using DeepL.Models.Localization;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Routing;
using DeepL.Models.Session;
using DeepL.Models.Translator;
using DeepL.Utilities.Environment;
using DeepL.Utilities.Events;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Process;
using DeepL.Utilities.Scheduling;
using DeepL.ViewModels.Account;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Onboarding.Display;
using DeepL.ViewModels.Registry;
using DynamicData;
using Sentry;

namespace DeepL.ViewModels.HiddenMenu
{
    internal class HiddenMenuViewModel : ViewModelBase, IHiddenMenuViewModel
    {
        /// <summary>
        /// Mutable backing list behind ExperimentOverrides: LoadExperimentOverrides replaces its
        /// whole contents and SetAllOverrides walks it.
        /// </summary>
        private readonly ObservableCollection<IABExperimentOverrideViewModel> experimentOverrides = new ObservableCollection<IABExperimentOverrideViewModel>();

        private readonly IDialogConfigurationHandling dialogConfigurationHandling;
        private readonly IHiddenMenuConfigurationHandling hiddenMenuConfigurationHandling;

        private readonly IABFlagSystemOverrideContainer flagSystemOverrideContainer;
        private readonly IABManageExperiments manageExperiments;
        private readonly IABManageChoosers manageChoosers;

        /// <summary>
        /// Builds one override row from an id and a name; rows for names that have no managed
        /// experiment are created with id -1.
        /// </summary>
        private readonly Func<int, string, IABExperimentOverrideViewModel> experimentOverrideFactory;
        private readonly IRunMode runMode;
        private readonly IUserIdRepository userIdRepository;
        private readonly IReadDeveloperOptions readDeveloperOptions;
        private readonly ISetDeveloperOptions setDeveloperOptions;
        private readonly ICultures cultures;
        private readonly IServerInformation serverInformation;
        private readonly IEventPublisher eventPublisher;


        private int selectedTabIndex;
        /// <summary>
        /// Guard flag that stops a second load from starting while one is in progress; it is also
        /// exposed with change notification.
        /// </summary>
        private bool isLoadingExperimentOverrides;
        /// <summary>
        /// These backing fields are assigned directly in the constructor so the properties already
        /// hold a value before the first observable emission arrives.
        /// </summary>
        private string currentSessionId;
        private string currentSessionToken;

        public HiddenMenuViewModel(
            IHiddenMenuManageQueryParametersViewModel hiddenMenuManageQueryParametersViewModel,
            HiddenMenuEnvironmentViewModel environmentViewModel,
            INotificationsViewModel notificationsViewModel,
            HiddenMenuRegistryViewModel hiddenMenuRegistryViewModel,
            IOpenDevTools openDevTools,
            IShutdown shutdown,
            IRouter router,
            ILogTimestampsTracker logTimestampsTracker,
            IDialogConfigurationHandling dialogConfigurationHandling,
            IHiddenMenuConfigurationHandling hiddenMenuConfigurationHandling,
            IAppSpecificPaths appSpecificPaths,
            IABFlagSystemOverrideContainer flagSystemOverrideContainer,
            IABManageExperiments manageExperiments,
            IABManageChoosers manageChoosers,
            IHaveMainScheduler haveMainScheduler,
            CompositeDisposable compositeDisposable,
            IUserIdRepository userIdRepository,
            ISessionManager sessionManager,
            IReadDeveloperOptions readDeveloperOptions,
            ISetDeveloperOptions setDeveloperOptions,
            ILoginFacade loginFacade,
            Func<ITimestamp, ITimestampViewModel> timestampViewModelFactory,
            Func<string, IHiddenMenuUrlViewModel> hiddenMenuUrlViewModelFactory,
            Func<int, string, IABExperimentOverrideViewModel> experimentOverrideFactory,
            IClipboardNative clipboardNative,
            IDisplayOnboardingQuicky displayOnboardingQuicky,
            IDisplayOnboarding displayOnboarding,
            IDisplayOnboardingDocTrans displayOnboardingDocTrans,
            ICultures cultures,
            IRunMode runMode,
            IServerInformation serverInformation,
            IEventPublisher eventPublisher)
        {
            ManageQueryParameters = hiddenMenuManageQueryParametersViewModel;
            EnvironmentViewModel = environmentViewModel;
            RegistryViewModel = hiddenMenuRegistryViewModel;
            this.dialogConfigurationHandling = dialogConfigurationHandling;
            this.hiddenMenuConfigurationHandling = hiddenMenuConfigurationHandling;
            this.flagSystemOverrideContainer = flagSystemOverrideContainer;
            this.manageExperiments = manageExperiments;
            this.manageChoosers = manageChoosers;
            this.experimentOverrideFactory = experimentOverrideFactory;
            this.runMode = runMode;
            this.userIdRepository = userIdRepository;
            this.readDeveloperOptions = readDeveloperOptions;
            this.setDeveloperOptions = setDeveloperOptions;
            this.cultures = cultures;
            this.serverInformation = serverInformation;
            this.eventPublisher = eventPublisher;

            ResetIsFirstStartCommand = new SimpleCommand(ResetIsFirstRun);
            ResetUserSettingsCommand = new SimpleCommand(ResetUserSettingsExecute);
            CloseAppCommand = new SimpleCommand(shutdown.ShutdownApplication);
            OpenAppDataFolderCommand = new SimpleCommand(() => ProcessHelper.OpenFolder(appSpecificPaths.DeepLLocalAppDataDirectory));

            OpenHiddenFolderCommand = new SimpleCommand(() => ProcessHelper.OpenFolder(appSpecificPaths.HiddenMenuFolder));
            OpenLogFileCommand = new SimpleCommand(() => OpenLogFile(appSpecificPaths, notificationsViewModel));

            OpenDevToolsCommand = new SimpleCommand(openDevTools.Open);

            SendExampleSentryCrashReportCommand = new SimpleCommand(DoSendExampleSentryCrashReport);

            // Each copy command reads its property when it runs, so it copies the latest value
            // pushed by the subscriptions; the token copy can be the "[n/a]" placeholder.
            CopySessionIdCommand = new SimpleCommand(() => { clipboardNative.Copy(CurrentSessionId); notificationsViewModel.NotifyUser(new Notification("session-id copied to clipboard")); });
            CopySessionTokenCommand = new SimpleCommand(() => { clipboardNative.Copy(CurrentSessionToken); notificationsViewModel.NotifyUser(new Notification("session-token copied to clipboard")); });
            CopyUserIdCommand = new SimpleCommand(() => { clipboardNative.Copy(UserId); notificationsViewModel.NotifyUser(new Notification("client-id copied to clipboard")); });

            // Null makes the SelectedLanguage setter store no culture and report that the default
            // language is in use.
            ResetLanguageCommand = new SimpleCommand(() => SelectedLanguage = null);

            // Takes the target state as the command parameter and applies it to every loaded row.
            SetAllOverridesCommand = new SimpleCommand<ABExperimentOverride>(SetAllOverrides);

            ShowQuickyOnboardingCommand = new SimpleCommand(displayOnboardingQuicky.Display);

            ShowOnboardingCommand = new SimpleCommand(() => displayOnboarding.Display());

            ShowDocTransOnboardingCommand = new SimpleCommand(displayOnboardingDocTrans.Display);

            // The read-only wrapper tracks later changes to experimentOverrides, so callers see
            // each reload without getting a new collection.
            ExperimentOverrides = new ReadOnlyObservableCollection<IABExperimentOverrideViewModel>(experimentOverrides);

            // Turns every change in the logged timestamp list into a view model through the
            // factory, moves the changes onto the main scheduler and mirrors them into the bound
            // collection; the subscription lives until compositeDisposable is disposed.
            logTimestampsTracker.LoggedTimestamps
                .AsObservableChangeSet()
                .Transform(timestampViewModelFactory)
                .ObserveOn(haveMainScheduler.MainScheduler)
                .Bind(out var timestamps)
                .Subscribe()
                .DisposeLaterBy(compositeDisposable);

            Timestamps = timestamps;

            // This query is deferred, so blank paths are filtered and the factory is called again
            // on every enumeration rather than once here.
            AllFullPaths = router.AllFullPaths
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(hiddenMenuUrlViewModelFactory);

            // Assigning the field rather than the property raises no change notification during
            // construction.
            this.currentSessionId = sessionManager.SessionId.ToString();

            // Later session id changes use the property setter on the main scheduler, so bound
            // views are notified.
            sessionManager.ObserveSessionId
                .ObserveOn(haveMainScheduler.MainScheduler)
                .Subscribe(sessionId => this.CurrentSessionId = sessionId.ToString())
                .DisposeLaterBy(compositeDisposable);

            // The token is seeded the same way; an empty token is shown as "[n/a]" by TokenOrNotAvailable.
            this.currentSessionToken = TokenOrNotAvailable(loginFacade.CurrentToken);

            // Later tokens go through the same placeholder mapping and are applied on the main
            // scheduler.
            loginFacade.ObserveToken
                .ObserveOn(haveMainScheduler.MainScheduler)
                .Subscribe(t => this.CurrentSessionToken = TokenOrNotAvailable(t))
                .DisposeLaterBy(compositeDisposable);
        }

        public ICommand ResetIsFirstStartCommand { get; }

        public ICommand ResetUserSettingsCommand { get; }

        public ICommand CloseAppCommand { get; }
        public ICommand OpenAppDataFolderCommand { get; }

        public ICommand OpenHiddenFolderCommand { get; }

        public ICommand OpenLogFileCommand { get; }

        public ICommand OpenDevToolsCommand { get; }

        public ICommand SendExampleSentryCrashReportCommand { get; }

        public IHiddenMenuEnvironmentViewModel EnvironmentViewModel { get; }

        public IHiddenMenuRegistryViewModel RegistryViewModel { get; }

        public ReadOnlyObservableCollection<ITimestampViewModel> Timestamps { get; }

        public ICommand CopySessionIdCommand { get; }

        public ICommand CopySessionTokenCommand { get; }

        public ICommand CopyUserIdCommand { get; }

        public ICommand ResetLanguageCommand { get; }

        public ICommand SetAllOverridesCommand { get; }

        public ICommand ShowQuickyOnboardingCommand { get; }

        public ICommand ShowOnboardingCommand { get; }

        public ICommand ShowDocTransOnboardingCommand { get; }

        public IEnumerable<CultureInfo> AvailableLanguages => cultures.SupportedUiLanguages;

        public IHiddenMenuManageQueryParametersViewModel ManageQueryParameters { get; }

        public CultureInfo SelectedLanguage
        {
            get => readDeveloperOptions.Culture;
            set
            {
                // Every set, null included, stores the culture, raises change notification and
                // asks for a restart, with no check that the value actually changed.
                setDeveloperOptions.Culture = value;
                RaisePropertyChanged();
                InformUserToRestart(value is null
                    ? "Selected language set to default."
                    : $"Selected language '{value}'.");
            }
        }

        public ReadOnlyObservableCollection<IABExperimentOverrideViewModel> ExperimentOverrides { get; }

        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set
            {
                // The overrides load only when the setter reports a real change to index 3, so
                // setting 3 twice in a row loads once.
                if (SetAndRaisePropertyChanged(ref selectedTabIndex, value) && value == 3)
                {
                    LoadExperimentOverrides();
                }
            }
        }


        public bool IsLoadingExperimentOverrides
        {
            get => isLoadingExperimentOverrides;
            set => SetAndRaisePropertyChanged(ref isLoadingExperimentOverrides, value);
        }

        /// <summary>
        /// False in a debug run, so a view bound to this can keep the example crash report from
        /// being sent.
        /// </summary>
        public bool CanSendToSentry => !runMode.IsDebug;

        /// <summary>
        /// Read from the repository on every access; there is no change notification for it.
        /// </summary>
        public string UserId => userIdRepository.Id.ToString();
        public string CurrentSessionId
        {
            get => this.currentSessionId;
            // The setter is private, so only the constructor subscriptions update this value.
            private set => SetAndRaisePropertyChanged(ref this.currentSessionId, value);
        }

        public string CurrentSessionToken
        {
            get => this.currentSessionToken;
            private set => SetAndRaisePropertyChanged(ref this.currentSessionToken, value);
        }

        public bool GrpcDebugLogging
        {
            get => readDeveloperOptions.GrpcDebugLogging;
            set
            {
                // Every set asks for a restart, including a set to the value already stored.
                setDeveloperOptions.GrpcDebugLogging = value;
                RaisePropertyChanged();
                InformUserToRestart($"Grpc debug logging switched to '{value}'.");
            }
        }

        public string BetaChannelRoute
        {
            get => readDeveloperOptions.BetaChannelRoute;
            set
            {
                setDeveloperOptions.BetaChannelRoute = value;
                RaisePropertyChanged();
                // Whitespace counts as cleared for the message only: a value of "  " is stored as
                // given but reported as "BetaChannelRoute cleared."
                InformUserToRestart(!string.IsNullOrWhiteSpace(value)
                    ? $"BetaChannelRoute changed to '{value}'."
                    : $"BetaChannelRoute cleared.");
            }
        }

        public string TestBrowserAuthentication
        {
            get => readDeveloperOptions.TestBrowserAuthentication;
            set
            {
                setDeveloperOptions.TestBrowserAuthentication = value;
                RaisePropertyChanged();
                InformUserToRestart(!string.IsNullOrWhiteSpace(value)
                    ? $"BrowserAuthentication for test environment changed to '{value}'."
                    : $"BrowserAuthentication for test environment cleared.");
            }
        }

        public string XDeepLOptions
        {
            // Outside the dev and test servers the getter hides any stored value and returns
            // empty.
            get => CanUseXDeepLOptions ? readDeveloperOptions.XDeepLOptions : string.Empty;
            set
            {
                // On other servers every write stores an empty string, which overwrites any
                // earlier value; unlike the other options, no restart notice is published.
                setDeveloperOptions.XDeepLOptions = CanUseXDeepLOptions ? value : string.Empty;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive: "dev" and "test" return true, while "Dev" or any
        /// other name returns false.
        /// </summary>
        public bool CanUseXDeepLOptions =>
            serverInformation.Server switch
            {
                "dev" => true,
                "test" => true,
                _ => false,
            };

        public IEnumerable<IHiddenMenuUrlViewModel> AllFullPaths { get; }

        /// <summary>
        /// Passing NotOverridden returns every loaded row to its default, A or B forces that choice
        /// on all of them; rows not loaded yet are unaffected.
        /// </summary>
        private void SetAllOverrides(ABExperimentOverride over)
        {
            foreach (var o in experimentOverrides)
            {
                o.Override = over;
            }
        }

        private void ResetIsFirstRun()
        {
            // Marks the next start as a manual first start and clears every onboarding-shown flag,
            // so the onboarding steps can appear again after a restart.
            this.dialogConfigurationHandling.IsManualFirstStart = true;
            this.dialogConfigurationHandling.HasDocumentTranslationOnboardingBeenShown = false;
            this.dialogConfigurationHandling.HasQuickyOnboardingBeenShown = false;
            this.dialogConfigurationHandling.HasOnboardingScreenBeenShownAtStart = false;
            this.dialogConfigurationHandling.HasSavedTranslationsOnboardingBaloonBeenShown = false;
            // The quick onboarding wish is cleared too, not set, together with the shown flags.
            this.dialogConfigurationHandling.WantsToShowQuickyOnboarding = false;
            InformUserToRestart("IsFirstRun reset.");
        }

        private void ResetUserSettingsExecute()
        {
            hiddenMenuConfigurationHandling.ResetUserSettings();
            InformUserToRestart("UserSettings reset.");
        }

        /// <summary>
        /// Appends a fixed suffix, so "UserSettings reset." becomes "UserSettings reset. Please
        /// restart."
        /// </summary>
        private void InformUserToRestart(string text) => eventPublisher.Publish(new Notification(text + " Please restart."));

        private static void OpenLogFile(IAppSpecificPaths appSpecificPaths, INotificationsViewModel notificationsViewModel)
        {
            // Picks the most recently written .log file in the logs folder under the local app
            // data directory, by last write time in UTC.
            var logFile = new DirectoryInfo(Path.Combine(appSpecificPaths.DeepLLocalAppDataDirectory, "logs"))
                            .EnumerateFiles("*.log")
                            .OrderByDescending(fi => fi.LastWriteTimeUtc)
                            .FirstOrDefault();

            // With no matching file, FirstOrDefault yields null and the user gets a notice
            // instead.
            if (logFile is not null)
            {
                ProcessHelper.OpenFile(logFile.FullName);
                return;
            }

            notificationsViewModel.NotifyUser(new Notification("There is no log file to open."));
        }

        private async void LoadExperimentOverrides()
        {
            // A request that arrives while a load is running is dropped, not queued.
            if (this.IsLoadingExperimentOverrides)
            {
                return;
            }

            try
            {
                // The finally block clears the flag even when the load throws, so a later tab
                // switch can retry.
                this.IsLoadingExperimentOverrides = true;
                var loadedOverrides = await LoadExperimentOverridesAsync();
                // The list is cleared only after the new rows are ready, so it keeps its old
                // contents during the load.
                this.experimentOverrides.Clear();
                this.experimentOverrides.AddRange(loadedOverrides);
            }
            finally
            {
                this.IsLoadingExperimentOverrides = false;
            }
        }

        /// <summary>
        /// Merges two sources into one list of rows sorted by id. Managed experiments keep their
        /// real ids; names that are only overridden or only implemented get id -1. For example,
        /// experiments y (id 2) and x (id 5), overridden names y and z, and implemented names z and
        /// w give the rows z, w, y, x: y is excluded from the extra names, z is kept once, and the
        /// stable sort puts the -1 rows first in their merged order.
        /// </summary>
        private Task<IOrderedEnumerable<IABExperimentOverrideViewModel>> LoadExperimentOverridesAsync() =>
            Task.Run(() =>
            {
                // Names that already have a managed experiment are collected so they are not added
                // a second time as id -1 rows.
                var excludes = new HashSet<string>(this.manageExperiments.AllExperiments.Select(e => e.Name));

                return this.manageExperiments.AllExperiments.Select(e => this.experimentOverrideFactory(e.Id, e.Name))
                    .Concat(
                        this.flagSystemOverrideContainer.OverriddenNames.Concat(this.manageChoosers.ImplementedNames)
                            .Where(k => !excludes.Contains(k))
                            .Distinct()
                            .Select(k => this.experimentOverrideFactory(-1, k)))
                    .OrderBy(e => e.Id);
            });

        private void DoSendExampleSentryCrashReport()
        {
            try
            {
                // Throwing null raises a NullReferenceException, which is caught at once so the
                // captured event carries a real exception and stack trace without crashing the
                // app.
                throw null;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Null, empty and whitespace-only tokens all show as "[n/a]"; any other token is returned
        /// unchanged.
        /// </summary>
        private static string TokenOrNotAvailable(string token) => string.IsNullOrWhiteSpace(token) ? "[n/a]" : token;
    }
}
