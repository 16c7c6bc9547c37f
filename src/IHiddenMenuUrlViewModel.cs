/*
 * Splits one URL into its parts, such as scheme, host, port, path and query, for display next to
 * its absolute form.
 */
namespace DeepL.ViewModels.HiddenMenu
{
    public interface IHiddenMenuUrlViewModel
    {
        string Scheme { get; }

        string UserInfo { get; }

        string Host { get; }

        int Port { get; }

        string Path { get; }

        string Query { get; }

        string AbsoluteUri { get; }
    }
}
