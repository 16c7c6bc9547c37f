namespace DeepL.Models.ABExperimentation;

/// <summary>
/// An experiment known to the A/B flag system.
/// </summary>
public record ABExperiment(int Id, string Name);
