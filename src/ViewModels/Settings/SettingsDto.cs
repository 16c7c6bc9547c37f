/*
 * The fields of IOriginalSettings plus Color, as init-only properties so a file's contents stay
 * fixed once read. Being a record, two instances with equal fields compare equal, which is how the
 * tests check a rewritten file in one assertion.
 */
namespace DeepL.ViewModels.Settings;

/// <summary>
/// The contents of an environment settings file.
/// </summary>
public record SettingsDto
{
    public string Server { get; init; }
    public string SentryDSN { get; init; }
    public string SupportRoute { get; init; }
    public string Address { get; init; }
    public string AlternateAddress { get; init; }
    public string AccountServiceRoute { get; init; }
    public string DocTransRoute { get; init; }
    public string StatisticsRoute { get; init; }
    public string ABExperimentationRoute { get; init; }
    public bool ABExperimentationExplicitCertificates { get; init; }
    public string TextTranslationRoute { get; init; }
    public string TextTranslationProRoute { get; init; }
    public string SsoRoute { get; init; }
    public string GlossaryRoute { get; init; }
    public string NativeFeedbackRoute { get; init; }
    public int Version { get; init; }
    public string Color { get; init; }
}
