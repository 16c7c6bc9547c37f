/*
 * Lists all known experiments, and separately the experiments currently originally in effect.
 */
using System.Collections.Generic;

namespace DeepL.Models.ABExperimentation;

public interface IABManageExperiments
{
    IEnumerable<ABExperiment> AllExperiments { get; }

    IEnumerable<ABExperiment> CurrentOriginalExperiments { get; }
}
