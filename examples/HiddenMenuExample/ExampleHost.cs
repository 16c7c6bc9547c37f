// The stand-in for the app that shows the hidden menu: it implements the services that the view
// models take, fills them from <folder>/host.json, and prints what the app would show.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using DeepL.Models.ABExperimentation;
using DeepL.Models.Account;
using DeepL.Models.App;
using DeepL.Models.Localization;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Routing;
using DeepL.Models.Session;
using DeepL.Models.Translator;
using DeepL.Utilities;
using DeepL.Utilities.ABExperimentation;
using DeepL.Utilities.Environment;
using DeepL.Utilities.Events;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Process;
using DeepL.Utilities.Scheduling;
using DeepL.ViewModels.Account;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.HiddenMenu;
using DeepL.ViewModels.HiddenMenu.Display;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Onboarding.Display;
using DeepL.ViewModels.Registry;
using Newtonsoft.Json;

namespace HiddenMenuExample;

/// <summary>
/// A labelled moment read from host.json; Timeline turns the gaps between consecutive entries into
/// segments.
/// </summary>
public record Timestamp(string Label, DateTimeOffset Stamp) : ITimestamp;

/// <summary>
/// Built on each read of All from a plain key name; as a record it compares by FullName.
/// </summary>
public record RegistryKeyInfo(string FullName) : IRegistryKeyInfo;

/// <summary>
/// One instance stands behind every interface listed, since Program registers it with
/// AsImplementedInterfaces. Members that share a name across interfaces (the three Display methods,
/// Id, CurrentToken) are explicit, while Show answers both file dialogs because they have the same
/// signature.
/// </summary>
public class ExampleHost : IOriginalSettings, IAppSpecificPaths, IShutdown, IDialogConfigurationHandling, IHiddenMenuConfigurationHandling,
    ICultures, IReadDeveloperOptions, ISetDeveloperOptions, IRouter, IServerInformation, ISessionManager, IOpenDevTools, IUserIdRepository,
    ILoginFacade, IDevOutput, IRunMode, IEventPublisher, ILogger, ILogTimestampsTracker, IClipboardNative, IHaveMainScheduler,
    INotificationsViewModel, IDisplayOnboardingQuicky, IDisplayOnboarding, IDisplayOnboardingDocTrans, IRegistryManager,
    IDisplaySaveFileDialog, IDisplayOpenFileDialog, IDisplayMessageBox, IHiddenMenuAvailable, IABFlagSystemOverrideContainer,
    IABManageExperiments, IABManageChoosers, IABFlagSystem
{
    /// <summary>
    /// Always absolute, because Load resolves it with Path.GetFullPath before the constructor runs.
    /// </summary>
    private readonly string folder;
    /// <summary>
    /// Each line Log writes is pushed here; a Subject does not replay, so subscribers only see
    /// lines logged after they subscribe.
    /// </summary>
    private readonly Subject<string> output = new();
    /// <summary>
    /// Fed by the Token setter.
    /// </summary>
    private readonly Subject<string> tokens = new();
    /// <summary>
    /// Fed by the SessionId setter.
    /// </summary>
    private readonly Subject<Guid> sessionIds = new();
    private string token;
    private Guid sessionId;

    /// <summary>
    /// Private so that Load is the only way in, which guarantees host.json has been applied and the
    /// HiddenMenu folder exists.
    /// </summary>
    private ExampleHost(string folder) => this.folder = folder;

    /// <summary>
    /// The path is made absolute first, because DeepLExeConfigFile and HiddenMenuFolder are built
    /// from it. A missing host.json throws from File.ReadAllText. Properties absent from the JSON
    /// keep their initial values, and setting Token or SessionId here fires the subjects before
    /// anyone can have subscribed.
    /// </summary>
    public static ExampleHost Load(string folder)
    {
        var host = new ExampleHost(Path.GetFullPath(folder));
        JsonConvert.PopulateObject(File.ReadAllText(host.DeepLExeConfigFile), host);
        Directory.CreateDirectory(host.HiddenMenuFolder);
        return host;
    }

    // The current settings, read from host.json.
    public string Server { get; set; }
    public string SentryDSN { get; set; }
    public string SupportRoute { get; set; }
    public string Address { get; set; }
    public string AlternateAddress { get; set; }
    public string AccountServiceRoute { get; set; }
    public string DocTransRoute { get; set; }
    public string StatisticsRoute { get; set; }
    public string ABExperimentationRoute { get; set; }
    public bool ABExperimentationExplicitCertificates { get; set; }
    public string TextTranslationRoute { get; set; }
    public string TextTranslationProRoute { get; set; }
    public string SsoRoute { get; set; }
    public string GlossaryRoute { get; set; }
    public string NativeFeedbackRoute { get; set; }
    /// <summary>
    /// Handed to the settings version check at startup.
    /// </summary>
    public int Version { get; set; }

    public bool IsDebug { get; set; }
    public bool IsHiddenMenuAvailable { get; set; }
    public Guid UserId { get; set; }
    public List<string> Languages { get; set; } = new();
    public List<string> RegistryKeys { get; set; } = new();
    public List<ABExperiment> Experiments { get; set; } = new();
    public List<ABExperiment> OriginalExperiments { get; set; } = new();
    public List<string> Choosers { get; set; } = new();
    /// <summary>
    /// Backs both the override container and the flag system, so an override set through one shows
    /// at once in the other.
    /// </summary>
    public Dictionary<string, ABVariant> Overrides { get; set; } = new();
    /// <summary>
    /// Timeline reads these in list order and assumes the first and last entries bound the whole
    /// span.
    /// </summary>
    public List<Timestamp> Timestamps { get; set; } = new();

    /// <summary>
    /// The setter stores the value and pushes that same value in one expression, so observers never
    /// see a stale field.
    /// </summary>
    public Guid SessionId
    {
        get => sessionId;
        set => sessionIds.OnNext(sessionId = value);
    }

    public string Token
    {
        get => token;
        set => tokens.OnNext(token = value);
    }

    // The developer options and the first-start flags, kept in memory.
    public CultureInfo Culture { get; set; }
    public bool GrpcDebugLogging { get; set; }
    public string BetaChannelRoute { get; set; }
    public string TestBrowserAuthentication { get; set; }
    public string XDeepLOptions { get; set; }
    /// <summary>
    /// Starts as the empty list rather than null, so readers can enumerate it even when host.json
    /// does not set it.
    /// </summary>
    public ImmutableList<Tuple<string, string>> TranslatorUrlQueryParameters { get; set; } = ImmutableList<Tuple<string, string>>.Empty;
    public bool IsManualFirstStart { get; set; }
    /// <summary>
    /// These flags start true, so no onboarding counts as pending until a command clears one.
    /// </summary>
    public bool HasDocumentTranslationOnboardingBeenShown { get; set; } = true;
    public bool HasQuickyOnboardingBeenShown { get; set; } = true;
    public bool HasOnboardingScreenBeenShownAtStart { get; set; } = true;
    public bool HasSavedTranslationsOnboardingBaloonBeenShown { get; set; } = true;
    public bool WantsToShowQuickyOnboarding { get; set; } = true;

    /// <summary>
    /// Program's input loop stops once this is true.
    /// </summary>
    public bool IsShutDown { get; private set; }

    /// <summary>
    /// The timeline a view draws from the logged timestamps: a segment for each gap, in proportion to the whole.
    /// </summary>
    public IEnumerable<TimelineSegmentViewModel> Timeline => Timestamps.Skip(1).Select((t, i) =>
        new TimelineSegmentViewModel((t.Stamp - Timestamps[i].Stamp) / (Timestamps[^1].Stamp - Timestamps[0].Stamp), t.Label));

    /// <summary>
    /// Everything lives under this folder: for folder /x, host.json is /x/host.json and the
    /// environment list is /x/HiddenMenu/environments.json.
    /// </summary>
    public string DeepLLocalAppDataDirectory => folder;
    public string HiddenMenuFolder => Path.Combine(folder, "HiddenMenu");
    public string HiddenMenuEnvironmentConfigFile => Path.Combine(HiddenMenuFolder, "environments.json");
    public string DeepLExeConfigFile => Path.Combine(folder, "host.json");

    /// <summary>
    /// The twelve route settings in a fixed order; Server is not among them, and a route missing
    /// from host.json appears as null.
    /// </summary>
    public IEnumerable<string> AllFullPaths => new[]
    {
        Address, AlternateAddress, SupportRoute, AccountServiceRoute, DocTransRoute, StatisticsRoute, ABExperimentationRoute,
        TextTranslationRoute, TextTranslationProRoute, SsoRoute, GlossaryRoute, NativeFeedbackRoute,
    };

    /// <summary>
    /// Names are turned into cultures on each enumeration, so an unknown name throws only when the
    /// list is read.
    /// </summary>
    public IEnumerable<CultureInfo> SupportedUiLanguages => Languages.Select(CultureInfo.GetCultureInfo);
    public IEnumerable<IRegistryKeyInfo> All => RegistryKeys.Select(name => new RegistryKeyInfo(name));
    public IEnumerable<ABExperiment> AllExperiments => Experiments;
    public IEnumerable<ABExperiment> CurrentOriginalExperiments => OriginalExperiments;
    public IEnumerable<string> ImplementedNames => Choosers;
    public IEnumerable<ITimestamp> LoggedTimestamps => Timestamps;
    public IEnumerable<string> OverriddenNames => Overrides.Keys;
    public IObservable<Guid> ObserveSessionId => sessionIds;
    public IObservable<string> ObserveToken => tokens;
    public IObservable<string> ObserveOutput => output;
    /// <summary>
    /// The immediate scheduler runs scheduled work synchronously on the calling thread, so the
    /// console needs no dispatcher.
    /// </summary>
    public IScheduler MainScheduler => Scheduler.Immediate;
    Guid IUserIdRepository.Id => UserId;
    string ILoginFacade.CurrentToken => Token;

    /// <summary>
    /// Returns null for any name without an override.
    /// </summary>
    public ABVariant? TryChooseVariantFor(string name) => Overrides.TryGetValue(name, out var variant) ? variant : null;
    /// <summary>
    /// Replaces any earlier override for the same name.
    /// </summary>
    public void Override(string name, ABVariant variant) => Overrides[name] = variant;
    /// <summary>
    /// Removing a name that has no override does nothing.
    /// </summary>
    public void Reset(string name) => Overrides.Remove(name);

    /// <summary>
    /// Consults only the overrides: with B overridden the result is (B, "override"), and with none
    /// it is (A, "default"), whatever Experiments holds.
    /// </summary>
    public ReasonedVariantChoice ChooseReasonablyAVariantFor(string name) =>
        Overrides.TryGetValue(name, out var variant) ? new(variant, "override") : new(ABVariant.A, "default");

    /// <summary>
    /// Sets the flag after printing so the main loop ends after the current line.
    /// </summary>
    public void ShutdownApplication()
    {
        Console.WriteLine("shutdown");
        IsShutDown = true;
    }

    public void ResetUserSettings() => Console.WriteLine("user settings reset");
    public void Open() => Console.WriteLine("dev tools opened");
    public void Copy(string text) => Console.WriteLine($"clipboard: {text}");
    public void NotifyUser(Notification notification) => Console.WriteLine($"notification: {notification.Text}");
    void IDisplayOnboardingQuicky.Display() => Console.WriteLine("onboarding shown: quicky");
    void IDisplayOnboarding.Display() => Console.WriteLine("onboarding shown: onboarding");
    void IDisplayOnboardingDocTrans.Display() => Console.WriteLine("onboarding shown: document translation");
    public void ShowDialog(string title, string text, MessageBoxButtonInfo buttons) => Console.WriteLine($"dialog: {title}: {text}");

    /// <summary>
    /// Only Notification events are shown, routed through NotifyUser; events of any other type are
    /// dropped.
    /// </summary>
    public void Publish<TEvent>(TEvent @event)
    {
        if (@event is Notification notification)
        {
            NotifyUser(notification);
        }
    }

    /// <summary>
    /// The file dialog: the path is the next input line, an empty line cancels.
    /// </summary>
    public string Show(string title, string extension, string initialDirectory)
    {
        // Title, extension and initial directory are not used to filter the answer.
        Console.WriteLine($"file dialog: {title}");
        // Blocks for the next line of standard input; at the end of input this is null and counts
        // as cancel.
        var path = Console.ReadLine();
        return string.IsNullOrEmpty(path) ? null : path;
    }

    public void Warning(string messageTemplate, params object[] propertyValues) => Log("warning", messageTemplate, propertyValues);
    public void Error(string messageTemplate, params object[] propertyValues) => Log("error", messageTemplate, propertyValues);

    /// <summary>
    /// Fills the template's {Name} holes with the values in order, prints the line and passes it to the developer output.
    /// </summary>
    private void Log(string level, string messageTemplate, object[] propertyValues)
    {
        // Counts the values consumed so far, so each hole takes the next one in order.
        var index = 0;
        // Each {Name} hole takes the next value whatever its name. "Loading {Path} failed" with
        // ["a.json"] becomes "error: Loading a.json failed"; holes beyond the values stay as
        // written, extra values are ignored, and a null value prints as nothing.
        var line = $"{level}: " + Regex.Replace(messageTemplate, @"\{\w+\}", hole => index < propertyValues.Length ? $"{propertyValues[index++]}" : hole.Value);
        Console.WriteLine(line);
        // Published after printing, so subscribers to ObserveOutput get the exact line the console
        // showed.
        output.OnNext(line);
    }
}
