/*
 * Parses a URL string once and exposes its parts read-only.
 */
using System;

namespace DeepL.ViewModels.HiddenMenu
{
  class HiddenMenuUrlViewModel : IHiddenMenuUrlViewModel
  {
    readonly Uri uri;

    public string Scheme
    {
      get => uri.Scheme;
    }

    public string UserInfo
    {
      get => uri.UserInfo;
    }

    public string Host
    {
      get => uri.Host;
    }

    public int Port
    {
      get => uri.Port;
    }

    public string Path
    {
      get => uri.AbsolutePath;
    }

    /// <summary>
    /// Uri.Query keeps the leading "?" when a query exists.
    /// </summary>
    public string Query
    {
      get => uri.Query;
    }

    public string AbsoluteUri
    {
      get => uri.AbsoluteUri;
    }

    public HiddenMenuUrlViewModel(string uriText)
    {
      // The Uri constructor throws UriFormatException on text that is not an absolute URI, so
      // construction fails.
      uri = new Uri(uriText);
    }
  }
}
