/*
 * Picks a variant for a name, together with the reason.
 */
namespace DeepL.Utilities.ABExperimentation;

public interface IABFlagSystem
{
    ReasonedVariantChoice ChooseReasonablyAVariantFor(string name);
}
