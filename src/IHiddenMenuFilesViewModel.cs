/*
 * Defines one read-only shape for an environment file's server, routes, certificate flag and
 * version, plus two variants. The custom variant re-declares each property with a setter and adds
 * a color, and the original variant adds nothing, holding the settings the app is running with.
 */
namespace DeepL.ViewModels.HiddenMenu
{
    public interface IHiddenMenuEnvironmentFileViewModel
    {
        string Name { get; }

        string DisplayName { get; }

        string FilePath { get; }

        string Server { get; }

        string SentryDSN { get; }

        string SupportRoute { get; }

        string Address { get; }

        string AlternateAddress { get; }

        string AccountServiceRoute { get; }

        string DocTransRoute { get; }

        string StatisticsRoute { get; }

        string ABExperimentationRoute { get; }

        bool ABExperimentationExplicitCertificates { get; }

        string TextTranslationRoute { get; }

        string TextTranslationProRoute { get; }

        string SsoRoute { get; }

        string GlossaryRoute { get; }

        string NativeFeedbackRoute { get; }

        int Version { get; }
    }

    public interface IHiddenMenuEnvironmentFileCustomViewModel : IHiddenMenuEnvironmentFileViewModel
    {
        /// <summary>
        /// Each "new" member hides the read-only one with the same name; an implementing class can
        /// satisfy both with a single property that has a getter and a setter.
        /// </summary>
        new string Server { get; set; }

        new string SentryDSN { get; set; }

        new string SupportRoute { get; set; }

        new string Address { get; set; }

        new string AlternateAddress { get; set; }

        new string AccountServiceRoute { get; set; }

        new string DocTransRoute { get; set; }

        new string StatisticsRoute { get; set; }

        new string ABExperimentationRoute { get; set; }

        new bool ABExperimentationExplicitCertificates { get; set; }

        new string TextTranslationRoute { get; set; }

        new string TextTranslationProRoute { get; set; }

        new string SsoRoute { get; set; }

        new string GlossaryRoute { get; set; }

        new string NativeFeedbackRoute { get; set; }

        new int Version { get; set; }

        string Color { get; set; }
    }

    /// <summary>
    /// The settings the app is running with, read-only.
    /// </summary>
    public interface IHiddenMenuEnvironmentFileOriginalViewModel : IHiddenMenuEnvironmentFileViewModel
    {
    }
}
