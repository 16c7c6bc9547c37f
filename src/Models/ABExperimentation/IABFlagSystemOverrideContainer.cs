using System.Collections.Generic;
using DeepL.Utilities.ABExperimentation;

namespace DeepL.Models.ABExperimentation;

/// <summary>
/// Holds the variants forced by a developer, by experiment or chooser name.
/// </summary>
public interface IABFlagSystemOverrideContainer
{
    IEnumerable<string> OverriddenNames { get; }

    /// <summary>
    /// The overridden variant, or null where the name is not overridden.
    /// </summary>
    ABVariant? TryChooseVariantFor(string name);

    void Override(string name, ABVariant variant);

    void Reset(string name);
}
