/*
 * Exposes one A/B experiment, identified by Id and Name, to the hidden menu so its variant can be
 * forced or cleared. Reading and writing the override both go through the override container by
 * Name. ChoiceAndReason asks the flag system for the effective choice. ContainedInOriginal checks
 * the experiment manager's original list by Id. Nothing is cached, so every getter queries its
 * service again.
 */
using System.Linq;
using DeepL.Models.ABExperimentation;
using DeepL.Utilities.ABExperimentation;
using DeepL.ViewModels.Helper;

namespace DeepL.ViewModels.HiddenMenu;

internal class ABExperimentOverrideViewModel : ViewModelBase, IABExperimentOverrideViewModel
{
    public int Id { get; }
    public string Name { get; }

    public ABExperimentOverride Override
    {
        // Any result other than A or B, including no override at all, is shown as NotOverridden.
        get => flagSystemOverrideContainer.TryChooseVariantFor(Name) switch
        {
            ABVariant.A => ABExperimentOverride.A,
            ABVariant.B => ABExperimentOverride.B,
            _           => ABExperimentOverride.NotOverridden,
        };
        set
        {
            // NotOverridden, or any other value, clears the stored override instead of recording
            // one.
            if (value is ABExperimentOverride.A or ABExperimentOverride.B)
            {
                flagSystemOverrideContainer.Override(Name, value == ABExperimentOverride.B ? ABVariant.B : ABVariant.A);
            }
            else
            {
                flagSystemOverrideContainer.Reset(Name);
            }

            RaisePropertyChanged();
        }
    }

    public string ChoiceAndReason
    {
        get
        {
            var reasonedVariantChoice = flagSystem.ChooseReasonablyAVariantFor(Name);
            // For example, a choice B with reason Override gives "B (Override)".
            return $"{reasonedVariantChoice.Choice} ({reasonedVariantChoice.Reason})";
        }
    }

    public bool ContainedInOriginal => manageExperiments.CurrentOriginalExperiments.Any(e => e.Id == Id);

    private readonly IABFlagSystemOverrideContainer flagSystemOverrideContainer;
    private readonly IABFlagSystem flagSystem;
    private readonly IABManageExperiments manageExperiments;

    public ABExperimentOverrideViewModel(int id, string name, IABFlagSystemOverrideContainer flagSystemOverrideContainer, IABFlagSystem flagSystem, IABManageExperiments manageExperiments)
    {
        this.flagSystemOverrideContainer = flagSystemOverrideContainer;
        this.flagSystem = flagSystem;
        this.manageExperiments = manageExperiments;
        Id = id;
        Name = name;
    }
}
