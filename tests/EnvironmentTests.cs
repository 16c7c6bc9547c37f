/*
 * Exercises the environment part of the hidden menu through MenuFixture, which writes settings
 * files into a folder, hands out mocks of the host services, seeds the saved configuration
 * (selected path first, then the list) and exposes what was saved last. Each test resolves view
 * models from that container and checks both the view model and the saved configuration, because
 * the two must stay in step after every command. Notifications go through IEventPublisher and load
 * failures through ILogger, so failures are asserted on those mocks.
 */
using System.IO;
using System.Linq;
using DeepL.Models.App;
using DeepL.Utilities.Events;
using DeepL.Utilities.Logging;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.HiddenMenu;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Settings;
using Moq;
using Newtonsoft.Json;
using Xunit;

namespace DeepL.ViewModels.Tests;

public class EnvironmentTests
{
    /// <summary>
    /// The dialog is set up only for the ".settings.json" extension and the fixture folder as
    /// initial directory, so Add must ask with exactly those. The second Add reuses the same path
    /// after its contents were made invalid: a notification is published and the list still holds
    /// one entry.
    /// </summary>
    [Fact]
    public void AddShowsTheFileAndSavesItsPathOrTellsItFailed()
    {
        using var fixture = new MenuFixture();
        var path = fixture.WriteSettings("dev.settings.json", "dev");
        fixture.Host<IDisplayOpenFileDialog>().Setup(d => d.Show(It.IsAny<string>(), ".settings.json", fixture.Folder)).Returns(path);
        var environments = fixture.Resolve<IHiddenMenuViewModel>().EnvironmentViewModel;

        environments.Add.Execute(null);

        Assert.Equal(path, environments.DisplayedEnvironment.FilePath);
        Assert.Equal("dev", environments.DisplayedEnvironment.Server);
        Assert.Equal(new[] { path }, fixture.SavedConfiguration.EnvironmentPaths);

        File.WriteAllText(path, "not json");
        environments.Add.Execute(null);
        fixture.Host<IEventPublisher>().Verify(p => p.Publish(new Notification("Adding config file failed!")));
        Assert.Single(environments.Environments);
    }

    /// <summary>
    /// The second Resolve builds a new view model from the saved configuration, so the selection
    /// must survive through the saved path and come back as both selected and displayed.
    /// </summary>
    [Fact]
    public void SelectionIsSavedRestoredAndCleared()
    {
        using var fixture = new MenuFixture();
        var first = fixture.WriteSettings("a.settings.json");
        var second = fixture.WriteSettings("b.settings.json");
        fixture.Configure(null, first, second);
        var environments = fixture.Resolve<HiddenMenuEnvironmentViewModel>();

        environments.DisplayedEnvironment = environments.Environments[1];
        environments.Select.Execute(null);
        var restored = fixture.Resolve<HiddenMenuEnvironmentViewModel>();

        Assert.Equal(second, fixture.SavedConfiguration.SelectedEnvironmentPath);
        Assert.Equal(second, restored.SelectedEnvironment.FilePath);
        Assert.Same(restored.SelectedEnvironment, restored.DisplayedEnvironment);
        restored.Deselect.Execute(null);
        Assert.Null(fixture.SavedConfiguration.SelectedEnvironmentPath);
    }

    /// <summary>
    /// The missing file is both listed and selected, yet only the good file survives: it is dropped
    /// from the list and the saved list, the selection is cleared, and the error is logged with the
    /// path and the FileNotFoundException as values.
    /// </summary>
    [Fact]
    public void AFileThatFailsToLoadIsSkippedAndDropped()
    {
        using var fixture = new MenuFixture();
        var good = fixture.WriteSettings("good.settings.json");
        var missing = Path.Combine(fixture.Folder, "missing.settings.json");
        fixture.Configure(missing, missing, good);

        var environments = fixture.Resolve<HiddenMenuEnvironmentViewModel>();

        Assert.Equal(new[] { good }, environments.Environments.Select(e => e.FilePath));
        Assert.Null(environments.SelectedEnvironment);
        Assert.Equal(new[] { good }, fixture.SavedConfiguration.EnvironmentPaths);
        Assert.Null(fixture.SavedConfiguration.SelectedEnvironmentPath);
        fixture.Host<ILogger>().Verify(l => l.Error(It.IsAny<string>(), missing, It.IsAny<FileNotFoundException>()));
    }

    /// <summary>
    /// With a, b and c shown and b displayed, removing index 1 lets c slide into it, so c is
    /// displayed next. Delete must also remove b's file while Remove keeps it.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemoveAndDeleteShowTheEntryThatSlidIntoPlace(bool delete)
    {
        using var fixture = new MenuFixture();
        var paths = new[] { "a", "b", "c" }.Select(n => fixture.WriteSettings(n + ".settings.json")).ToArray();
        fixture.Configure(null, paths);
        var environments = fixture.Resolve<HiddenMenuEnvironmentViewModel>();
        environments.DisplayedEnvironment = environments.Environments[1];

        (delete ? environments.Delete : environments.Remove).Execute(null);

        Assert.Equal(paths[2], environments.DisplayedEnvironment.FilePath);
        Assert.Equal(new[] { paths[0], paths[2] }, fixture.SavedConfiguration.EnvironmentPaths);
        Assert.Equal(!delete, File.Exists(paths[1]));
    }

    /// <summary>
    /// The first copy is added after the source and displayed. A second copy to the same target
    /// publishes the copy failure, and with nothing displayed a different notice is published
    /// instead.
    /// </summary>
    [Fact]
    public void CopyAddsTheCopyOrTellsWhyItCannot()
    {
        using var fixture = new MenuFixture();
        var source = fixture.WriteSettings("a.settings.json", "dev");
        var target = Path.Combine(fixture.Folder, "copy.settings.json");
        fixture.Configure(null, source);
        var dialog = fixture.Host<IDisplaySaveFileDialog>();
        dialog.Setup(d => d.Show(It.IsAny<string>(), ".settings.json", fixture.Folder)).Returns(target);
        var publisher = fixture.Host<IEventPublisher>();
        var environments = fixture.Resolve<HiddenMenuEnvironmentViewModel>();

        environments.Copy.Execute(null);
        Assert.Equal(target, environments.DisplayedEnvironment.FilePath);
        Assert.Equal("dev", environments.DisplayedEnvironment.Server);
        Assert.Equal(new[] { source, target }, fixture.SavedConfiguration.EnvironmentPaths);

        environments.Copy.Execute(null);
        publisher.Verify(p => p.Publish(new Notification("Copying config file failed!")));

        environments.DisplayedEnvironment = null;
        environments.Copy.Execute(null);
        publisher.Verify(p => p.Publish(new Notification("No environment config file selected!")));
    }

    /// <summary>
    /// Setting one property writes the whole settings object, so Server and Version set at
    /// construction reach the file too. The display name is the file name followed by the full path
    /// in brackets.
    /// </summary>
    [Fact]
    public void SettingACustomPropertyRewritesTheWholeFile()
    {
        using var fixture = new MenuFixture();
        var path = fixture.WriteSettings("dev.settings.json");
        var environment = new HiddenMenuEnvironmentFileCustomViewModel(path, new SettingsDto { Server = "test", Version = 7 }, fixture.Host<ILogger>().Object);

        environment.Address = "https://example.com";

        Assert.Equal(new SettingsDto { Server = "test", Version = 7, Address = "https://example.com" }, JsonConvert.DeserializeObject<SettingsDto>(File.ReadAllText(path)));
        Assert.Equal("dev.settings.json (" + path + ")", environment.DisplayName);
    }

    /// <summary>
    /// The directory does not exist, so the write fails; the value must still change,
    /// PropertyChanged must still fire, and the warning message must name the path.
    /// </summary>
    [Fact]
    public void AFailedWriteIsLoggedAndStillRaisesTheChange()
    {
        using var fixture = new MenuFixture();
        var path = Path.Combine(fixture.Folder, "no", "such.settings.json");
        var environment = new HiddenMenuEnvironmentFileCustomViewModel(path, new SettingsDto(), fixture.Host<ILogger>().Object);

        Assert.PropertyChanged(environment, nameof(environment.Color), () => environment.Color = "Red");

        Assert.Equal("Red", environment.Color);
        fixture.Host<ILogger>().Verify(l => l.Warning(It.Is<string>(m => m.Contains(path)), It.IsAny<object[]>()));
    }

    /// <summary>
    /// The original entry is named after the host's config file and shows the values from
    /// IOriginalSettings.
    /// </summary>
    [Fact]
    public void TheOriginalShowsTheCurrentSettings()
    {
        using var fixture = new MenuFixture();
        fixture.Host<IAppSpecificPaths>().Setup(p => p.DeepLExeConfigFile).Returns("host.json");
        fixture.Host<IOriginalSettings>().Setup(s => s.Server).Returns("prod");

        var original = fixture.Resolve<IHiddenMenuViewModel>().EnvironmentViewModel.Original;

        Assert.Equal("<current> (host.json)", original.DisplayName);
        Assert.Equal("prod", original.Server);
    }
}
