/*
 * Lists the cultures the interface can be shown in.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DeepL.Models.Localization;

public interface ICultures
{
    IEnumerable<CultureInfo> SupportedUiLanguages { get; }
}
