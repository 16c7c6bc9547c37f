/*
 * Lists the registry keys the app uses.
 */
using System.Collections.Generic;

namespace DeepL.ViewModels.Registry;

public interface IRegistryManager
{
    IEnumerable<IRegistryKeyInfo> All { get; }
}
