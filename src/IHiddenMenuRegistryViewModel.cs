/*
 * Exposes the registry key information shown in the panel as a plain sequence.
 */
using System.Collections.Generic;
using DeepL.ViewModels.Registry;

namespace DeepL.ViewModels.HiddenMenu
{
    public interface IHiddenMenuRegistryViewModel
    {
        IEnumerable<IRegistryKeyInfo> AllRegistryKeyInfos { get; }
    }
}
