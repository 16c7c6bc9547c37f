namespace DeepL.Models.App;

/// <summary>
/// Where the app keeps its files.
/// </summary>
public interface IAppSpecificPaths
{
    string DeepLLocalAppDataDirectory { get; }

    string HiddenMenuFolder { get; }

    string HiddenMenuEnvironmentConfigFile { get; }

    string DeepLExeConfigFile { get; }
}
