/*
 * Manages the list of custom environment settings files in the hidden menu and which of them is
 * selected, and saves both to a JSON configuration file. The constructor loads that configuration,
 * builds one file view model per stored path through the factory, and wires up the commands. Every
 * change to the list or to the selection calls SaveConfiguration, which rewrites the file from the
 * current list. DisplayedEnvironment is the entry the commands act on, while SelectedEnvironment
 * is the one stored as chosen; Select copies the first into the second.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Windows.Input;
using DeepL.Models.App;
using DeepL.Utilities.Events;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Logging;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Settings;
using Newtonsoft.Json;

namespace DeepL.ViewModels.HiddenMenu;

internal class HiddenMenuEnvironmentViewModel : ViewModelBase, IHiddenMenuEnvironmentViewModel
{
    public ICommand Add { get; }
    public ICommand Copy { get; }
    public ICommand Remove { get; }
    public ICommand Delete { get; }
    public ICommand Select { get; }
    public ICommand Deselect { get; }

    public IHiddenMenuEnvironmentFileOriginalViewModel Original { get; }

    public ReadOnlyObservableCollection<IHiddenMenuEnvironmentFileCustomViewModel> Environments { get; }

    public IHiddenMenuEnvironmentFileCustomViewModel? SelectedEnvironment
    {
        get => selectedEnvironment;
        set
        {
            // A non-null value that is not in Environments is ignored, but the notification still
            // fires so bindings re-read the unchanged value; only accepted values are saved.
            if (value == null || Environments.Contains(value))
            {
                selectedEnvironment = value;
                SaveConfiguration();
            }
            RaisePropertyChanged();
        }
    }

    private IHiddenMenuEnvironmentFileCustomViewModel? selectedEnvironment;

    public IHiddenMenuEnvironmentFileCustomViewModel? DisplayedEnvironment
    {
        get => displayedEnvironment;
        set => SetAndRaisePropertyChanged(ref displayedEnvironment, value);
    }

    private IHiddenMenuEnvironmentFileCustomViewModel? displayedEnvironment;
    
    public string[] Colors { get; }

    /// <summary>
    /// Rebuilt by SaveConfiguration; after construction it only supplies the stored paths and
    /// selection.
    /// </summary>
    private CustomEnvironmentConfiguration configuration;

    private readonly IAppSpecificPaths appSpecificPaths;
    private readonly Func<string, SettingsDto, IHiddenMenuEnvironmentFileCustomViewModel> hiddenMenuSettingsFileViewModelFactory;
    private readonly IEventPublisher eventPublisher;

    public HiddenMenuEnvironmentViewModel(
        IDisplaySaveFileDialog displaySaveFileDialog,
        IDisplayOpenFileDialog displayOpenFileDialog,
        IAppSpecificPaths appSpecificPaths,
        ILogger logger,
        Func<string, SettingsDto, IHiddenMenuEnvironmentFileCustomViewModel> hiddenMenuSettingsFileViewModelFactory,
        IHiddenMenuEnvironmentFileOriginalViewModel original,
        IEventPublisher eventPublisher,
        CompositeDisposable compositeDisposable
    ) {
        this.eventPublisher = eventPublisher;
        try
        {
            // A missing, unreadable or invalid file, or JSON that deserializes to null, falls back
            // to an empty configuration with no selection.
            configuration = JsonConvert.DeserializeObject<CustomEnvironmentConfiguration>(File.ReadAllText(appSpecificPaths.HiddenMenuEnvironmentConfigFile)) ?? throw new Exception("Deserialization failed.");
        }
        catch (Exception)
        {
            configuration = new CustomEnvironmentConfiguration(null, Array.Empty<string>());
        }

        // Collects the names of all public properties typed Color, for example Red, to offer as
        // environment colors.
        Colors = typeof(System.Drawing.Color).GetProperties().Where(pi => pi.PropertyType == typeof(System.Drawing.Color)).Select(pi => pi.Name).ToArray();
        
        this.appSpecificPaths = appSpecificPaths;
        this.hiddenMenuSettingsFileViewModelFactory = hiddenMenuSettingsFileViewModelFactory;

        var environments = GetEnvironments();
        Environments = new ReadOnlyObservableCollection<IHiddenMenuEnvironmentFileCustomViewModel>(environments);
        // Assigned to the field rather than the property, so no save happens yet; a stored
        // selection whose file failed to load stays null.
        selectedEnvironment = Environments.FirstOrDefault(e => e.FilePath == configuration.SelectedEnvironmentPath);
        // Falls back to the first loaded environment, or to null when none loaded.
        DisplayedEnvironment = environments.FirstOrDefault(e => e.FilePath == configuration.SelectedEnvironmentPath) ?? environments.FirstOrDefault();

        // Every add or remove from here on rewrites the configuration file.
        environments
            .ObserveCollectionChanges()
            .Subscribe(e => SaveConfiguration())
            .DisposeLaterBy(compositeDisposable);

        Add = new SimpleCommand(
            () =>
            {
                var path = displayOpenFileDialog.Show("Add new settings from …", ".settings.json", appSpecificPaths.HiddenMenuFolder);
                if (path != null)
                {
                    try
                    {
                        // The file must deserialize before it is added; any failure is printed and
                        // reported, and the list is left unchanged.
                        var settings = JsonConvert.DeserializeObject<SettingsDto>(File.ReadAllText(path)) ?? throw new Exception("Deserialization failed.");
                        var viewModel = hiddenMenuSettingsFileViewModelFactory(path, settings);
                        environments.Add(viewModel);
                        DisplayedEnvironment = viewModel;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        InformUserAboutError("Adding config file failed!");
                    }
                }
            }
        );
        
        Remove = new SimpleCommand(
            () =>
            {
                if (DisplayedEnvironment != null)
                {
                    var index = environments.IndexOf(DisplayedEnvironment);
                    environments.Remove(DisplayedEnvironment);
                    // Shows the entry that moved into the removed slot, or null if there is none.
                    // For example, removing b from [a, b, c] at index 1 shows c, while removing c
                    // at index 2 leaves a count of 2 and shows nothing. The file on disk is kept.
                    DisplayedEnvironment = environments.Count > index
                        ? environments[index]
                        : null;
                }
            }
        );

        Delete = new SimpleCommand(()
                                   =>
        {
            if (DisplayedEnvironment != null)
            {
                var environmentToDelete = DisplayedEnvironment;
                var index               = environments.IndexOf(DisplayedEnvironment);
                // The entry is removed and the configuration saved before the file is deleted, so
                // a failed delete leaves the file on disk but out of the list.
                environments.Remove(environmentToDelete);
                DisplayedEnvironment = environments.Count > index
                    ? environments[index]
                    : null;
                try
                {
                    File.Delete(environmentToDelete.FilePath);
                }
                catch (Exception)
                {
                    InformUserAboutError($"Failed to delete environment file {environmentToDelete.FilePath}.");
                }
            }
        });

        Copy = new SimpleCommand(
            () =>
            {
                var environmentToCopy = DisplayedEnvironment;
                if (environmentToCopy != null)
                {
                    var targetPath = displaySaveFileDialog.Show("Copy settings to …", ".settings.json", new FileInfo(environmentToCopy.FilePath).DirectoryName!);
                    if (targetPath != null)
                    {
                        try
                        {
                            // File.Copy does not overwrite, so an existing target throws and is
                            // reported as a failed copy. The copy is then read back from disk to
                            // build its view model.
                            File.Copy(environmentToCopy.FilePath, targetPath);
                            var viewModel = hiddenMenuSettingsFileViewModelFactory(targetPath, JsonConvert.DeserializeObject<SettingsDto>(File.ReadAllText(targetPath)) ??
                                                                                               throw new Exception("Deserialization failed."));
                            environments.Add(viewModel);
                            DisplayedEnvironment = viewModel;
                        }
                        catch (Exception)
                        {
                            InformUserAboutError("Copying config file failed!");
                        }
                    }
                    else
                    {
                        InformUserAboutError("No environment config file selected!");
                    }
                }
                else
                {
                    InformUserAboutError("No environment config file selected!");
                }
            });
        // Selecting with nothing displayed passes null, which clears the selection.
        Select = new SimpleCommand(() => SelectedEnvironment   = DisplayedEnvironment);
        Deselect = new SimpleCommand(() => SelectedEnvironment = null);
        Original = original;

        // Saving once here drops paths that failed to load from the stored list, and clears a
        // stored selection that no longer matches a loaded file.
        SaveConfiguration();

        ObservableCollection<IHiddenMenuEnvironmentFileCustomViewModel> GetEnvironments()
        {
            var viewModels = new ObservableCollection<IHiddenMenuEnvironmentFileCustomViewModel>();
            // Each path is loaded on its own, so a failing file is logged and skipped without
            // stopping the rest.
            foreach (var path in configuration.EnvironmentPaths)
            {
                try
                {
                    var settings = JsonConvert.DeserializeObject<SettingsDto>(File.ReadAllText(path)) ?? throw new Exception("Deserialization failed.");
                    viewModels.Add(this.hiddenMenuSettingsFileViewModelFactory(path, settings));
                }
                catch (Exception e)
                {
                    logger.Error("Could not load/create hidden menu settings file '{Filename}': {Exception}", path, e);
                }
            }

            return viewModels;
        }
    }

    
    private void InformUserAboutError(string errorText)
    {
        // Errors reach the user as Notification events rather than as exceptions.
        eventPublisher.Publish(new Notification(errorText));
    }

    private void SaveConfiguration()
    {
        try
        {
            var environmentPaths = Environments.Select(e => e.FilePath).ToList();
            // The selection is stored only if its path is still in the list; with no selection,
            // the check against "" fails and null is stored. For example, removing the selected
            // file writes a null selection.
            configuration = environmentPaths.Contains(SelectedEnvironment?.FilePath ?? "")
                ? new CustomEnvironmentConfiguration(SelectedEnvironment?.FilePath, environmentPaths)
                : new CustomEnvironmentConfiguration(null, environmentPaths);
                
            File.WriteAllText(appSpecificPaths.HiddenMenuEnvironmentConfigFile, JsonConvert.SerializeObject(configuration, Formatting.Indented));
        }
        catch (Exception)
        {
            // Failures are reported to the user rather than thrown, so the setter and the
            // collection subscription that call this carry on.
            InformUserAboutError("[HiddenMenuEnvironmentViewModel] Failed to save environment configuration.");
        }
    }
}
