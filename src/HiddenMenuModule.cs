/*
 * Registers the hidden menu's view models with Autofac so that resolving one builds its whole
 * graph from the services the caller registered. Registrations with As are reachable only through
 * their interface. HiddenMenuEnvironmentViewModel and HiddenMenuRegistryViewModel are registered
 * under their own type, which is why the tests resolve HiddenMenuEnvironmentViewModel by class.
 * Each registration keeps Autofac's default lifetime of one instance per dependency, so every
 * Resolve call builds a fresh view model.
 */
using Autofac;

namespace DeepL.ViewModels.HiddenMenu;

/// <summary>
/// Registers the hidden menu's view models. The caller registers the app's services and a
/// CompositeDisposable.
/// </summary>
public class HiddenMenuModule : Module
{
    /// <summary>
    /// Order does not matter here: Autofac wires the constructor arguments when Build runs, not
    /// while these registrations are made.
    /// </summary>
    protected override void Load(ContainerBuilder builder)
    {
        // The root view model, resolved by the console host as the Menu root and by the tests to
        // reach EnvironmentViewModel.
        builder.RegisterType<HiddenMenuViewModel>().As<IHiddenMenuViewModel>();
        // Registered by class, with no interface, so consumers must ask for
        // HiddenMenuEnvironmentViewModel itself.
        builder.RegisterType<HiddenMenuEnvironmentViewModel>();
        builder.RegisterType<HiddenMenuRegistryViewModel>();
        builder.RegisterType<HiddenMenuEnvironmentFileOriginalViewModel>().As<IHiddenMenuEnvironmentFileOriginalViewModel>();
        builder.RegisterType<HiddenMenuEnvironmentFileCustomViewModel>().As<IHiddenMenuEnvironmentFileCustomViewModel>();
        builder.RegisterType<HiddenMenuManageQueryParametersViewModel>().As<IHiddenMenuManageQueryParametersViewModel>();
        builder.RegisterType<HiddenMenuQueryParameterViewModel>().As<IHiddenMenuQueryParameterViewModel>();
        builder.RegisterType<HiddenMenuUrlViewModel>().As<IHiddenMenuUrlViewModel>();
        builder.RegisterType<ABExperimentOverrideViewModel>().As<IABExperimentOverrideViewModel>();
        builder.RegisterType<TimestampViewModel>().As<ITimestampViewModel>();
        builder.RegisterType<DevOutputViewModel>().As<IDevOutputViewModel>();
        // Resolved by the console host before the menu, with the version read from host.json.
        builder.RegisterType<SettingsVersionChecker>().As<ISettingsVersionChecker>();
    }
}
