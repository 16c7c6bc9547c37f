using System.Collections.Generic;

namespace DeepL.ViewModels.Settings;

/// <summary>
/// The custom environment files listed in the hidden menu, and the selected one.
/// </summary>
public record CustomEnvironmentConfiguration(string SelectedEnvironmentPath, IReadOnlyList<string> EnvironmentPaths);
