using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.HiddenMenu;
using Moq;
using Xunit;

namespace DeepL.ViewModels.Tests;

public class EnvironmentTests
{
    [Fact]
    public void AddShowsTheFileAndSavesItsPath()
    {
        using var fixture = new MenuFixture();
        var path = fixture.WriteSettings("dev.settings.json", "dev");
        fixture.Host<IDisplayOpenFileDialog>().Setup(d => d.Show(It.IsAny<string>(), ".settings.json", fixture.Folder)).Returns(path);
        var environments = fixture.Resolve<IHiddenMenuViewModel>().EnvironmentViewModel;

        environments.Add.Execute(null);

        Assert.Equal(path, environments.DisplayedEnvironment.FilePath);
        Assert.Equal("dev", environments.DisplayedEnvironment.Server);
        Assert.Equal(new[] { path }, fixture.SavedConfiguration.EnvironmentPaths);
    }
}
