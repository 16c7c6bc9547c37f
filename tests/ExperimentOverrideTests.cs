/*
 * Exercises the experiment-override part of the hidden menu against Moq mocks supplied by
 * MenuFixture. One test drives the whole menu: selecting tab 3 starts a load, the test polls until
 * it finishes, and then a single command must override every listed name. The other tests build
 * ABExperimentOverrideViewModel directly through Create, so setups and verifications act on the
 * same mocks the view model receives. Together they pin how an override value maps to Override or
 * Reset calls, how a read-back variant maps back to an override, and that membership in the
 * original set is matched by id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DeepL.Models.ABExperimentation;
using DeepL.Utilities.ABExperimentation;
using DeepL.ViewModels.HiddenMenu;
using Moq;
using Xunit;

namespace DeepL.ViewModels.Tests;

public class ExperimentOverrideTests : IDisposable
{
    /// <summary>
    /// xUnit creates one instance per test, so each test gets its own temporary folder and
    /// container, and Dispose releases them.
    /// </summary>
    private readonly MenuFixture fixture = new();

    public void Dispose() => fixture.Dispose();

    /// <summary>
    /// Passes the fixture's own mock objects, so setups made before Create and verifications made
    /// after it act on the instances the view model calls.
    /// </summary>
    private ABExperimentOverrideViewModel Create(int id, string name) =>
        new(id, name, fixture.Host<IABFlagSystemOverrideContainer>().Object, fixture.Host<IABFlagSystem>().Object, fixture.Host<IABManageExperiments>().Object);

    [Fact]
    public async Task TabThreeLoadsExperimentsThenOtherNamesAndSetAllOverridesEach()
    {
        fixture.Host<IABManageExperiments>().Setup(m => m.AllExperiments).Returns(new[] { new ABExperiment(5, "five"), new ABExperiment(2, "two") });
        fixture.Host<IABFlagSystemOverrideContainer>().Setup(c => c.OverriddenNames).Returns(new[] { "two", "forced" });
        fixture.Host<IABManageChoosers>().Setup(c => c.ImplementedNames).Returns(new[] { "forced", "chooser" });
        var menu = fixture.Resolve<IHiddenMenuViewModel>();

        // Selecting index 3 starts loading the overrides in this test, and the loop then polls
        // every 10 ms until IsLoadingExperimentOverrides drops.
        menu.SelectedTabIndex = 3;
        while (menu.IsLoadingExperimentOverrides)
        {
            await Task.Delay(10);
        }
        menu.SetAllOverridesCommand.Execute(ABExperimentOverride.B);

        // The two names that have no experiment come first with id -1, each listed once although
        // "forced" is both overridden and implemented. The experiments follow sorted by id, 2
        // before 5, even though they were supplied as 5 then 2.
        Assert.Equal(new[] { "-1 forced", "-1 chooser", "2 two", "5 five" }, menu.ExperimentOverrides.Select(o => $"{o.Id} {o.Name}"));
        // Times.Once for each name shows that the shared "forced" is overridden only once, and
        // that override B maps to ABVariant.B.
        foreach (var name in new[] { "forced", "chooser", "two", "five" })
        {
            fixture.Host<IABFlagSystemOverrideContainer>().Verify(c => c.Override(name, ABVariant.B), Times.Once);
        }
    }

    /// <summary>
    /// A and B must each call Override once and never Reset, while NotOverridden must call Reset
    /// once and never Override.
    /// </summary>
    [Theory]
    [InlineData(ABExperimentOverride.A, 1, 0)]
    [InlineData(ABExperimentOverride.B, 1, 0)]
    [InlineData(ABExperimentOverride.NotOverridden, 0, 1)]
    public void SettingAnOverrideOverridesOrResets(ABExperimentOverride value, int overrides, int resets)
    {
        var container = fixture.Host<IABFlagSystemOverrideContainer>();

        Create(1, "exp").Override = value;

        // The expected variant is B for B and A otherwise. For NotOverridden the expected count is
        // zero, so the variant chosen there does not matter.
        container.Verify(c => c.Override("exp", value == ABExperimentOverride.B ? ABVariant.B : ABVariant.A), Times.Exactly(overrides));
        container.Verify(c => c.Reset("exp"), Times.Exactly(resets));
    }

    /// <summary>
    /// This is the reverse mapping: a null variant from TryChooseVariantFor reads back as
    /// NotOverridden.
    /// </summary>
    [Theory]
    [InlineData(ABVariant.A, ABExperimentOverride.A)]
    [InlineData(ABVariant.B, ABExperimentOverride.B)]
    [InlineData(null, ABExperimentOverride.NotOverridden)]
    public void AVariantReadBackMapsToAnOverride(ABVariant? variant, ABExperimentOverride expected)
    {
        fixture.Host<IABFlagSystemOverrideContainer>().Setup(c => c.TryChooseVariantFor("exp")).Returns(variant);

        Assert.Equal(expected, Create(1, "exp").Override);
    }

    [Fact]
    public void ChoiceAndReasonAndContainedInOriginalByIdNotName()
    {
        // ChoiceAndReason is expected to show the variant followed by the reason in parentheses;
        // for example, B with "override" gives "B (override)".
        fixture.Host<IABFlagSystem>().Setup(f => f.ChooseReasonablyAVariantFor("exp")).Returns(new ReasonedVariantChoice(ABVariant.B, "override"));
        fixture.Host<IABManageExperiments>().Setup(m => m.CurrentOriginalExperiments).Returns(new[] { new ABExperiment(1, "other") });

        Assert.Equal("B (override)", Create(1, "exp").ChoiceAndReason);
        // Id 1 matches the original experiment even though the names differ ("exp" against
        // "other"). Name "other" with id 2 does not match, so only the id counts.
        Assert.True(Create(1, "exp").ContainedInOriginal);
        Assert.False(Create(2, "other").ContainedInOriginal);
    }
}
