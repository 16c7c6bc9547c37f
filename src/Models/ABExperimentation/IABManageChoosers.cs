/*
 * Lists the chooser names that the flag system implements.
 */
using System.Collections.Generic;

namespace DeepL.Models.ABExperimentation;

public interface IABManageChoosers
{
    IEnumerable<string> ImplementedNames { get; }
}
