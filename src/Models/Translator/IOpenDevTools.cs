/*
 * Opens the developer tools.
 */
namespace DeepL.Models.Translator;

public interface IOpenDevTools
{
    void Open();
}
