/*
 * Lists every registry key from the manager, sorted by full name.
 */
using DeepL.ViewModels.Registry;
using System.Collections.Generic;
using System.Linq;

namespace DeepL.ViewModels.HiddenMenu
{
  class HiddenMenuRegistryViewModel : IHiddenMenuRegistryViewModel
  {
    public IEnumerable<IRegistryKeyInfo> AllRegistryKeyInfos { get; }

    public HiddenMenuRegistryViewModel(IRegistryManager registryManager)
    {
      // OrderBy is deferred: the sort runs anew on each enumeration.
      AllRegistryKeyInfos = registryManager.All.OrderBy(keyInfo => keyInfo.FullName);
    }
  }
}
