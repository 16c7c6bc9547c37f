/*
 * Reads the developer options, including the culture and the query parameters added to translator
 * URLs as name and value pairs.
 */
using System;
using System.Collections.Immutable;
using System.Globalization;

namespace DeepL.Models.OptionsHandling;

public interface IReadDeveloperOptions
{
    CultureInfo Culture { get; }
    bool GrpcDebugLogging { get; }
    string BetaChannelRoute { get; }
    string TestBrowserAuthentication { get; }
    string XDeepLOptions { get; }
    ImmutableList<Tuple<string, string>> TranslatorUrlQueryParameters { get; }
}
