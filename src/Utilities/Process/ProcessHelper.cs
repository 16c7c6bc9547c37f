/*
 * Opens a folder or a file through the shell; UseShellExecute lets the system choose the handler,
 * and the returned process handle is released at once.
 */
using System.Diagnostics;

namespace DeepL.Utilities.Process;

/// <summary>
/// Hands paths to the desktop's opener.
/// </summary>
public static class ProcessHelper
{
    public static void OpenFolder(string path) => Open(path);

    public static void OpenFile(string path) => Open(path);

    private static void Open(string path) =>
        System.Diagnostics.Process.Start(new ProcessStartInfo(path) { UseShellExecute = true })?.Dispose();
}
