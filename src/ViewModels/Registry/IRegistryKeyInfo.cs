/*
 * Names a registry key by its full name.
 */
namespace DeepL.ViewModels.Registry;

public interface IRegistryKeyInfo
{
    string FullName { get; }
}
