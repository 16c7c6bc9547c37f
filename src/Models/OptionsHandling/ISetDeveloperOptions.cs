/*
 * Write-only counterpart of the developer options reader, with the same six members, so a consumer
 * can be given setting rights alone.
 */
using System;
using System.Collections.Immutable;
using System.Globalization;

namespace DeepL.Models.OptionsHandling;

public interface ISetDeveloperOptions
{
    CultureInfo Culture { set; }
    bool GrpcDebugLogging { set; }
    string BetaChannelRoute { set; }
    string TestBrowserAuthentication { set; }
    string XDeepLOptions { set; }
    ImmutableList<Tuple<string, string>> TranslatorUrlQueryParameters { set; }
}
