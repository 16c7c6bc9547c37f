/*
 * Tells whether the app runs as a debug build.
 */
namespace DeepL.Utilities.Environment;

public interface IRunMode
{
    bool IsDebug { get; }
}
