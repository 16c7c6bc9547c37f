/*
 * Checks three hidden-menu display pieces: the developer output list, the outdated-settings
 * version dialog and timeline segments. The first two are resolved through MenuFixture, so their
 * host services are mocks, while the segments are constructed directly.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using DeepL.Utilities;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.HiddenMenu;
using DeepL.ViewModels.HiddenMenu.Display;
using Moq;
using Xunit;

namespace DeepL.ViewModels.Tests;

public class OutputTests : IDisposable
{
    private readonly MenuFixture fixture = new();

    public void Dispose() => fixture.Dispose();

    [Fact]
    public void DeveloperOutputIsNewestFirstUntilDisposed()
    {
        var output = new Subject<string>();
        fixture.Host<IDevOutput>().Setup(d => d.ObserveOutput).Returns(output);
        var devOutput = fixture.Resolve<IDevOutputViewModel>();

        output.OnNext("first");
        output.OnNext("second");
        ((IDisposable)devOutput).Dispose();
        // "third" must not appear after Dispose, so disposing ends the subscription. The items
        // that did arrive are listed newest first.
        output.OnNext("third");

        Assert.Equal(new[] { "second", "first" }, devOutput.Out);
    }

    /// <summary>
    /// The dialog shows only when the menu is available and the version is below 7: version 6 shows
    /// it once, while version 7 or an unavailable menu shows nothing.
    /// </summary>
    [Theory]
    [InlineData(true, 6, 1)]
    [InlineData(true, 7, 0)]
    [InlineData(false, 6, 0)]
    public void TheVersionDialogShowsWhenTheMenuIsAvailableAndTheVersionBelowSeven(bool available, int version, int shown)
    {
        fixture.Host<IHiddenMenuAvailable>().Setup(h => h.IsHiddenMenuAvailable).Returns(available);

        fixture.Resolve<ISettingsVersionChecker>().CheckVersionAndShowDialog(version);

        fixture.Host<IDisplayMessageBox>().Verify(m => m.ShowDialog("Outdated environment settings", It.IsAny<string>(), MessageBoxButtonInfo.Ok), Times.Exactly(shown));
    }

    [Fact]
    public void TimelineSegmentsKeepRatioAndLabelWithRandomColours()
    {
        var segments = new[] { 0.25, 0.5, 0.25 }.Select(ratio => new TimelineSegmentViewModel(ratio, "load")).ToList();

        Assert.Equal((0.25, "load"), (segments[0].Ratio, segments[0].Label));
        // Backgrounds are random, so the check only requires more than one distinct colour among
        // the three segments.
        Assert.True(segments.Select(s => s.Background).Distinct().Count() > 1);
    }
}
