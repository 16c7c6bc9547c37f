/*
 * Copies text to the clipboard.
 */
namespace DeepL.Utilities.Process;

public interface IClipboardNative
{
    void Copy(string text);
}
