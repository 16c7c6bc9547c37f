namespace DeepL.Utilities.ABExperimentation;

/// <summary>
/// The variant the flag system picks for a name, and why.
/// </summary>
public record ReasonedVariantChoice(ABVariant Choice, string Reason);
