/*
 * Edits one environment settings file. Every property reads from an in-memory SettingsDto, and
 * each setter replaces that record with a modified copy and then writes the whole record back to
 * the file path as indented JSON. Write failures are only logged, so the in-memory value still
 * changes and the property change is still raised. Name is taken from the file on disk at
 * construction, and DisplayName combines it with the full path.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using DeepL.Utilities.Logging;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Settings;
using Newtonsoft.Json;

namespace DeepL.ViewModels.HiddenMenu;

public class HiddenMenuEnvironmentFileCustomViewModel : ViewModelBase, IHiddenMenuEnvironmentFileCustomViewModel, IHiddenMenuEnvironmentFileViewModel
{
    private readonly ILogger logger;

    public string Server
    {
        get => settings.Server;
        set => Setter(s => s with { Server = value });
    }

    public string SentryDSN
    {
        get => settings.SentryDSN;
        set => Setter(s => s with { SentryDSN = value });
    }

    public string SupportRoute
    {
        get => settings.SupportRoute;
        set => Setter(s => s with { SupportRoute = value });
    }

    public string Address
    {
        get => settings.Address;
        set => Setter(s => s with { Address = value });
    }

    public string AlternateAddress
    {
        get => settings.AlternateAddress;
        set => Setter(s => s with { AlternateAddress = value });
    }

    public string AccountServiceRoute
    {
        get => settings.AccountServiceRoute;
        set => Setter(s => s with { AccountServiceRoute = value });
    }

    public string DocTransRoute
    {
        get => settings.DocTransRoute;
        set => Setter(s => s with { DocTransRoute = value });
    }

    public string StatisticsRoute
    {
        get => settings.StatisticsRoute;
        set => Setter(s => s with { StatisticsRoute = value });
    }

    public string ABExperimentationRoute
    {
        get => settings.ABExperimentationRoute;
        set => Setter(s => s with { ABExperimentationRoute = value });
    }
    public bool ABExperimentationExplicitCertificates
    {
        get => settings.ABExperimentationExplicitCertificates;
        set => Setter(s => s with { ABExperimentationExplicitCertificates = value });
    }

    public string TextTranslationRoute
    {
        get => settings.TextTranslationRoute;
        set => Setter(s => s with { TextTranslationRoute = value });
    }
    public string TextTranslationProRoute
    {
        get => settings.TextTranslationProRoute;
        set => Setter(s => s with { TextTranslationProRoute = value });
    }

    public string SsoRoute
    {
        get => settings.SsoRoute;
        set => Setter(s => s with { SsoRoute = value });
    }

    public string GlossaryRoute
    {
        get => settings.GlossaryRoute;
        set => Setter(s => s with { GlossaryRoute = value });
    }

    public string NativeFeedbackRoute
    {
        get => settings.NativeFeedbackRoute;
        set => Setter(s => s with { NativeFeedbackRoute = value });
    }

    public int Version
    {
        get => settings.Version;
        set => Setter(s => s with { Version = value });
    }

    public string Color
    {
        get => settings.Color;
        set => Setter(s => s with { Color = value });
    }
    
    /// <summary>
    /// Replaced, never mutated, by Setter, and it holds the current values even when the last file
    /// write failed.
    /// </summary>
    private SettingsDto settings;

    public string Name { get; }
    /// <summary>
    /// With an empty Name, this yields just a space followed by the parenthesised path.
    /// </summary>
    public string DisplayName => Name + " (" + FilePath + ")";

    private readonly string filePath;

    public string FilePath => filePath;

    public HiddenMenuEnvironmentFileCustomViewModel(
        string filePath,
        SettingsDto settings,
        ILogger logger
    ) {
        this.filePath = filePath;
        this.settings = settings;
        this.logger = logger;
        // Name is the file name with its extension, for example dev.settings.json for a path
        // ending in it. It stays empty if the file does not exist at construction.
        Name          = File.Exists(this.filePath) ? new FileInfo(this.filePath).Name : "";
    }

    /// <summary>
    /// CallerMemberName fills in the calling property's name, for example Server, so the change
    /// notification names the property that was set.
    /// </summary>
    private void Setter(Func<SettingsDto, SettingsDto> change, [CallerMemberName] string callerMemberName = "")
    {
        // The record is swapped before writing so that the file receives the new value, and the
        // swap is kept even if the write throws.
        settings = change(settings);
        try
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(settings, Formatting.Indented));
        }
        catch (Exception)
        {
            logger.Warning($"[{nameof(HiddenMenuEnvironmentFileCustomViewModel)}] Couldn't write to {filePath}.");
        }
        RaisePropertyChanged(callerMemberName);
    }
}
