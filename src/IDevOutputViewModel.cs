/*
 * Exposes developer output as a read-only list of text lines that a view can bind to.
 */
using System.Collections.ObjectModel;

namespace DeepL.ViewModels.HiddenMenu
{
    public interface IDevOutputViewModel
    {
        ReadOnlyObservableCollection<string> Out { get; }
    }
}
