/*
 * The two variants an experiment can resolve to.
 */
namespace DeepL.Utilities.ABExperimentation;

public enum ABVariant
{
    A,
    B,
}
