/*
 * Gives the server the app talks to.
 */
namespace DeepL.Models.Routing;

public interface IServerInformation
{
    string Server { get; }
}
