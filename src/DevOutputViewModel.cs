/*
 * Mirrors the dev output stream into a read-only list for display, kept subscribed until Dispose
 * is called.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using DeepL.Utilities;

namespace DeepL.ViewModels.HiddenMenu;

internal class DevOutputViewModel : IDevOutputViewModel, IDisposable
{
    public ReadOnlyObservableCollection<string> Out { get; }
    private readonly IDisposable subscription;

    public DevOutputViewModel(IDevOutput devOutput)
    {
        var outCollection = new ObservableCollection<string>();
        // Inserting at index 0 keeps the newest message at the top.
        subscription = devOutput.ObserveOutput.Subscribe(message => outCollection.Insert(0, message));

        Out          = new ReadOnlyObservableCollection<string>(outCollection);
    }

    public void Dispose() => subscription.Dispose();
}
