using System;
using System.Reactive.Disposables;

namespace DeepL.Utilities.Extensions;

public static class DisposeLaterByExtension
{
    /// <summary>
    /// Adds the disposable to the composite, so that it is disposed with it, and returns it.
    /// </summary>
    public static T DisposeLaterBy<T>(this T disposable, CompositeDisposable compositeDisposable) where T : IDisposable
    {
        compositeDisposable.Add(disposable);
        return disposable;
    }
}
