/*
 * Builds the test environment for the hidden-menu view models: a fresh temporary folder, and one
 * Moq mock for each public interface in HiddenMenuModule's assembly outside that module's
 * namespace. The constructor makes every mock return further mocks by default and pins paths, the
 * scheduler and query parameters to fixed values. Tests call Host<T> to set up or verify a mock.
 * Their first Resolve builds the Autofac container from HiddenMenuModule plus the mock objects.
 * Dispose removes the container and then the folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Autofac;
using DeepL.Models.App;
using DeepL.Models.OptionsHandling;
using DeepL.Utilities.Scheduling;
using DeepL.ViewModels.HiddenMenu;
using DeepL.ViewModels.Settings;
using Moq;
using Newtonsoft.Json;

namespace DeepL.ViewModels.Tests;

/// <summary>
/// A temporary folder and a Moq mock for every host service, joined to the view models by
/// HiddenMenuModule as the app joins them.
/// </summary>
internal sealed class MenuFixture : IDisposable
{
    /// <summary>
    /// Created once per fixture and deleted recursively by Dispose.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;

    public string ConfigFile => Path.Combine(Folder, "environments.json");

    /// <summary>
    /// Reads back what the code under test wrote to ConfigFile; File.ReadAllText throws if that
    /// file was never written.
    /// </summary>
    public CustomEnvironmentConfiguration SavedConfiguration =>
        JsonConvert.DeserializeObject<CustomEnvironmentConfiguration>(File.ReadAllText(ConfigFile))!;

    /// <summary>
    /// Interfaces in the module's own namespace get no mock, which leaves them to whatever
    /// HiddenMenuModule registers.
    /// </summary>
    private readonly Dictionary<Type, Mock> mocks = typeof(HiddenMenuModule).Assembly.GetTypes()
        .Where(t => t.IsInterface && t.IsPublic && t.Namespace != typeof(HiddenMenuModule).Namespace)
        .ToDictionary(t => t, t => (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(t))!);

    private IContainer? container;

    public MenuFixture()
    {
        foreach (var mock in mocks.Values)
        {
            // DefaultValue.Mock makes members that have no setup return mocks for mockable types
            // instead of null, so view models can be built without each dependency being set up.
            mock.DefaultValue = DefaultValue.Mock;
        }

        Host<IAppSpecificPaths>().Setup(p => p.DeepLLocalAppDataDirectory).Returns(Folder);
        Host<IAppSpecificPaths>().Setup(p => p.HiddenMenuFolder).Returns(Folder);
        Host<IAppSpecificPaths>().Setup(p => p.HiddenMenuEnvironmentConfigFile).Returns(ConfigFile);
        // Scheduler.Immediate runs main-scheduler work at once, so tests observe results
        // synchronously.
        Host<IHaveMainScheduler>().Setup(s => s.MainScheduler).Returns(Scheduler.Immediate);
        // QueryParameterTests replaces this empty list with its own stored pairs.
        Host<IReadDeveloperOptions>().Setup(o => o.TranslatorUrlQueryParameters).Returns(ImmutableList<Tuple<string, string>>.Empty);
    }

    /// <summary>
    /// A type that has no mock throws KeyNotFoundException from the dictionary lookup.
    /// </summary>
    public Mock<T> Host<T>() where T : class => (Mock<T>)mocks[typeof(T)];

    public T Resolve<T>() where T : notnull
    {
        // The container is built on the first call and reused afterwards. Later setups still apply
        // because the registered objects are the mocks themselves.
        if (container == null)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<HiddenMenuModule>();
            foreach (var (type, mock) in mocks)
            {
                // Each mock object is registered as its own interface, so the view models built by
                // HiddenMenuModule receive mocks for those dependencies.
                builder.RegisterInstance(mock.Object).As(type);
            }
            // A CompositeDisposable is also registered, for any registration that depends on one.
            builder.RegisterInstance(new CompositeDisposable());
            container = builder.Build();
        }

        return container.Resolve<T>();
    }

    /// <summary>
    /// Writes a settings file into the folder and returns its path.
    /// </summary>
    public string WriteSettings(string name, string server = "test")
    {
        var path = Path.Combine(Folder, name);
        // The doubled braces are literal braces in the interpolated string, so
        // WriteSettings("a.json") writes {"Server":"test","Version":7}.
        File.WriteAllText(path, $"{{\"Server\":\"{server}\",\"Version\":7}}");
        return path;
    }

    /// <summary>
    /// Writes the config file in the same shape that SavedConfiguration reads back, with a selected
    /// entry that may be null and the given paths.
    /// </summary>
    public void Configure(string? selected, params string[] paths) =>
        File.WriteAllText(ConfigFile, JsonConvert.SerializeObject(new CustomEnvironmentConfiguration(selected, paths)));

    public void Dispose()
    {
        // Disposes the container first, then deletes the folder and everything in it.
        container?.Dispose();
        Directory.Delete(Folder, true);
    }
}
