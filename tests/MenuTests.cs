/*
 * Drives IHiddenMenuViewModel, resolved through MenuFixture, and checks its effects on the mocked
 * host services. Each test sets up mocks, resolves the menu, changes properties or executes
 * commands, and then verifies the expected setters, calls and messages. Two helpers separate the
 * two ways a message reaches the user: published as an event through IEventPublisher, or shown
 * through INotificationsViewModel. The tests cover developer options, reset flags, session values,
 * app actions, crash reports, routes, registry keys and timestamps.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using DeepL.Models.Account;
using DeepL.Models.App;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Routing;
using DeepL.Models.Session;
using DeepL.Models.Translator;
using DeepL.Utilities.Environment;
using DeepL.Utilities.Events;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Process;
using DeepL.ViewModels.Account;
using DeepL.ViewModels.HiddenMenu;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Onboarding.Display;
using DeepL.ViewModels.Registry;
using Moq;
using Sentry;
using Xunit;

namespace DeepL.ViewModels.Tests;

public class MenuTests : IDisposable
{
    private readonly MenuFixture fixture = new();

    public void Dispose() => fixture.Dispose();

    /// <summary>
    /// Moq compares a constant argument with Equals, so this matches only when a Notification
    /// carrying the same text compares equal to the one published.
    /// </summary>
    private void VerifyPublished(string text) => fixture.Host<IEventPublisher>().Verify(p => p.Publish(new Notification(text)));

    /// <summary>
    /// Same matching as above, but checks the notifications view model instead of the event
    /// publisher.
    /// </summary>
    private void VerifyNotified(string text) => fixture.Host<INotificationsViewModel>().Verify(n => n.NotifyUser(new Notification(text)));

    /// <summary>
    /// Only dev and test servers keep the option text. On prod, both the value read and the value
    /// written back are empty.
    /// </summary>
    [Theory]
    [InlineData("dev", "opt")]
    [InlineData("test", "opt")]
    [InlineData("prod", "")]
    public void XOptionsOnlyOnDevAndTestServers(string server, string expected)
    {
        fixture.Host<IServerInformation>().Setup(s => s.Server).Returns(server);
        fixture.Host<IReadDeveloperOptions>().Setup(o => o.XDeepLOptions).Returns("opt");
        var menu = fixture.Resolve<IHiddenMenuViewModel>();

        Assert.Equal(expected, menu.XDeepLOptions);
        menu.XDeepLOptions = "opt";
        // Writing "opt" must store the expected value, so on prod the setter stores an empty
        // string instead of "opt".
        fixture.Host<ISetDeveloperOptions>().VerifySet(o => o.XDeepLOptions = expected);
    }

    [Fact]
    public void DeveloperOptionsAreSetAndAskForARestart()
    {
        var options = fixture.Host<ISetDeveloperOptions>();
        var menu = fixture.Resolve<IHiddenMenuViewModel>();

        menu.SelectedLanguage = new CultureInfo("de");
        // Resetting the language writes a null Culture and publishes the default-language message,
        // in addition to the message for "de".
        menu.ResetLanguageCommand.Execute(null);
        menu.GrpcDebugLogging = true;
        // A single space is reported as cleared in the message below, yet the option still
        // receives the space itself.
        menu.BetaChannelRoute = " ";
        menu.TestBrowserAuthentication = "user";

        options.VerifySet(o => o.Culture = new CultureInfo("de"));
        options.VerifySet(o => o.Culture = null);
        options.VerifySet(o => o.GrpcDebugLogging = true);
        options.VerifySet(o => o.BetaChannelRoute = " ");
        options.VerifySet(o => o.TestBrowserAuthentication = "user");
        VerifyPublished("Selected language 'de'. Please restart.");
        VerifyPublished("Selected language set to default. Please restart.");
        VerifyPublished("Grpc debug logging switched to 'True'. Please restart.");
        VerifyPublished("BetaChannelRoute cleared. Please restart.");
        VerifyPublished("BrowserAuthentication for test environment changed to 'user'. Please restart.");
    }

    [Fact]
    public void ResetsSetTheFlagsAndAskForARestart()
    {
        var flags = fixture.Host<IDialogConfigurationHandling>();
        var menu = fixture.Resolve<IHiddenMenuViewModel>();

        // Resetting first start must set IsManualFirstStart and clear five onboarding flags, as
        // verified below.
        menu.ResetIsFirstStartCommand.Execute(null);
        menu.ResetUserSettingsCommand.Execute(null);

        flags.VerifySet(f => f.IsManualFirstStart = true);
        flags.VerifySet(f => f.HasDocumentTranslationOnboardingBeenShown = false);
        flags.VerifySet(f => f.HasQuickyOnboardingBeenShown = false);
        flags.VerifySet(f => f.HasOnboardingScreenBeenShownAtStart = false);
        flags.VerifySet(f => f.HasSavedTranslationsOnboardingBaloonBeenShown = false);
        flags.VerifySet(f => f.WantsToShowQuickyOnboarding = false);
        VerifyPublished("IsFirstRun reset. Please restart.");
        fixture.Host<IHiddenMenuConfigurationHandling>().Verify(h => h.ResetUserSettings());
        VerifyPublished("UserSettings reset. Please restart.");
    }

    [Fact]
    public void SessionValuesFollowTheirSourcesAndAreCopied()
    {
        var sessionId = Guid.NewGuid();
        var userId = Guid.NewGuid();
        var sessionIds = new Subject<Guid>();
        var tokens = new Subject<string>();
        fixture.Host<ISessionManager>().Setup(s => s.ObserveSessionId).Returns(sessionIds);
        // A blank current token is shown as "[n/a]" until the token stream emits a value.
        fixture.Host<ILoginFacade>().Setup(l => l.CurrentToken).Returns(" ");
        fixture.Host<ILoginFacade>().Setup(l => l.ObserveToken).Returns(tokens);
        fixture.Host<IUserIdRepository>().Setup(u => u.Id).Returns(userId);
        var clipboard = fixture.Host<IClipboardNative>();
        var menu = fixture.Resolve<IHiddenMenuViewModel>();

        Assert.Equal("[n/a]", menu.CurrentSessionToken);
        // Emitting on the subjects after Resolve checks that the menu follows its sources, so the
        // copies pick up these later values.
        tokens.OnNext("token");
        sessionIds.OnNext(sessionId);
        menu.CopySessionTokenCommand.Execute(null);
        menu.CopySessionIdCommand.Execute(null);
        menu.CopyUserIdCommand.Execute(null);

        clipboard.Verify(c => c.Copy("token"));
        VerifyNotified("session-token copied to clipboard");
        // Guids are copied in their default ToString form.
        clipboard.Verify(c => c.Copy(sessionId.ToString()));
        VerifyNotified("session-id copied to clipboard");
        clipboard.Verify(c => c.Copy(userId.ToString()));
        // The user id is announced as the client-id.
        VerifyNotified("client-id copied to clipboard");
    }

    [Fact]
    public void AppActionsReachTheApp()
    {
        // Creates a logs directory with no file in it; the notification below shows that an empty
        // logs folder still counts as having no log file.
        Directory.CreateDirectory(Path.Combine(fixture.Folder, "logs"));
        var menu = fixture.Resolve<IHiddenMenuViewModel>();

        menu.CloseAppCommand.Execute(null);
        menu.OpenDevToolsCommand.Execute(null);
        menu.ShowQuickyOnboardingCommand.Execute(null);
        menu.ShowOnboardingCommand.Execute(null);
        menu.ShowDocTransOnboardingCommand.Execute(null);
        menu.OpenLogFileCommand.Execute(null);

        fixture.Host<IShutdown>().Verify(s => s.ShutdownApplication());
        fixture.Host<IOpenDevTools>().Verify(d => d.Open());
        fixture.Host<IDisplayOnboardingQuicky>().Verify(d => d.Display());
        fixture.Host<IDisplayOnboarding>().Verify(d => d.Display());
        fixture.Host<IDisplayOnboardingDocTrans>().Verify(d => d.Display());
        VerifyNotified("There is no log file to open.");
    }

    [Fact]
    public void AnExampleCrashReportIsANullReferenceOfferedOutsideDebugRuns()
    {
        // With IsDebug true, CanSendToSentry must be false, yet executing the command directly
        // still produces an event.
        fixture.Host<IRunMode>().Setup(r => r.IsDebug).Returns(true);
        var menu = fixture.Resolve<IHiddenMenuViewModel>();
        SentryEvent? sent = null;
        // The BeforeSend callback stores the event and returns null, which drops it instead of
        // sending it. Disposing the result of Init shuts the SDK down again.
        using (SentrySdk.Init(o =>
               {
                   o.Dsn = "http://key@localhost/1";
                   o.SendClientReports = false;
                   o.SetBeforeSend((e, _) => { sent = e; return null; });
               }))
        {
            menu.SendExampleSentryCrashReportCommand.Execute(null);
        }

        Assert.False(menu.CanSendToSentry);
        // The captured event must carry a NullReferenceException.
        Assert.IsType<NullReferenceException>(sent?.Exception);
    }

    [Fact]
    public void RouteUrlsDropBlankPathsAndShowTheirParts()
    {
        // Whitespace and empty entries are expected to be dropped, leaving two URLs.
        fixture.Host<IRouter>().Setup(r => r.AllFullPaths).Returns(new[] { "https://user@example.com:8443/api?x=1", " ", "", "http://example.com/v1" });

        var urls = fixture.Resolve<IHiddenMenuViewModel>().AllFullPaths.ToList();

        Assert.Equal(2, urls.Count);
        Assert.Equal(("https", "user", "example.com", 8443, "/api", "?x=1"), (urls[0].Scheme, urls[0].UserInfo, urls[0].Host, urls[0].Port, urls[0].Path, urls[0].Query));
        // With no explicit port, an http URL reports port 80, and a URL with no query has an empty
        // Query.
        Assert.Equal(("http", 80, "/v1", ""), (urls[1].Scheme, urls[1].Port, urls[1].Path, urls[1].Query));
    }

    [Fact]
    public void RegistryKeysAreSortedByFullName()
    {
        // Keys are supplied in the order b, a, c and must come out as a, b, c.
        var keys = new[] { "HKCU\\b", "HKCU\\a", "HKCU\\c" }.Select(n => Mock.Of<IRegistryKeyInfo>(k => k.FullName == n));
        fixture.Host<IRegistryManager>().Setup(r => r.All).Returns(keys);

        var registry = fixture.Resolve<IHiddenMenuViewModel>().RegistryViewModel;

        Assert.Equal(new[] { "HKCU\\a", "HKCU\\b", "HKCU\\c" }, registry.AllRegistryKeyInfos.Select(k => k.FullName));
    }

    [Fact]
    public void TimestampsFollowTheTrackerAndSubtract()
    {
        var start = new DateTimeOffset(2026, 1, 2, 3, 4, 5, TimeSpan.FromHours(1));
        // Two timestamps 90 seconds apart, whose Label and Stamp come from Mock.Of property
        // expressions.
        var stamps = new[] { ("start", start), ("end", start.AddSeconds(90)) }.Select(t => Mock.Of<ITimestamp>(s => s.Label == t.Item1 && s.Stamp == t.Item2));
        fixture.Host<ILogTimestampsTracker>().Setup(t => t.LoggedTimestamps).Returns(stamps);

        var timestamps = fixture.Resolve<IHiddenMenuViewModel>().Timestamps;

        Assert.Equal(new[] { "start", "end" }, timestamps.Select(t => t.Label));
        // Timestamp is expected in round-trip "o" format, which keeps the +01:00 offset.
        Assert.Equal("2026-01-02T03:04:05.0000000+01:00", timestamps[0].Timestamp);
        Assert.Equal(TimeSpan.FromSeconds(90), timestamps[1].Subtract(timestamps[0]));
        // Subtracting a timestamp view-model mock that has no setup gives TimeSpan.Zero.
        Assert.Equal(TimeSpan.Zero, timestamps[1].Subtract(Mock.Of<ITimestampViewModel>()));
    }
}
