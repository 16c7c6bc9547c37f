/*
 * Lets a caller end the application.
 */
namespace DeepL.Models.App;

public interface IShutdown
{
    void ShutdownApplication();
}
