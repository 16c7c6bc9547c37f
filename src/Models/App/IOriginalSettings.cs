/*
 * Read-only view of the running settings: the server, the error-reporting DSN, a main and an
 * alternate address, the service routes, a certificate flag and a settings version. SettingsDto
 * carries the same fields in files.
 */
namespace DeepL.Models.App;

/// <summary>
/// The settings the app is running with.
/// </summary>
public interface IOriginalSettings
{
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
