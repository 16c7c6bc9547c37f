/*
 * Declares the three override states for an experiment and the row contract used to list
 * experiments and set their overrides.
 */
namespace DeepL.ViewModels.HiddenMenu
{
    public enum ABExperimentOverride
    {
        /// <summary>
        /// Zero is the default, so a row that is never set counts as not overridden.
        /// </summary>
        NotOverridden = 0,
        A = 1,
        B = 2,
    }

    public interface IABExperimentOverrideViewModel
    {
        /// <summary>
        /// Rows built for names without a managed experiment carry -1 here.
        /// </summary>
        int Id { get; }

        string Name { get; }

        ABExperimentOverride Override { get; set; }

        string ChoiceAndReason { get; }

        bool ContainedInOriginal { get; }
    }
}
