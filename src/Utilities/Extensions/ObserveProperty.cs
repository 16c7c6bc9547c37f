/*
 * Turns PropertyChanged events into an observable. The handler is attached per subscription and
 * removed on dispose, and changes arrive on whichever thread raised the event.
 */
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;

namespace DeepL.Utilities.Extensions;

public static class ObservePropertyExtension
{
    /// <summary>
    /// Every property change of the source.
    /// </summary>
    public static IObservable<EventPattern<PropertyChangedEventArgs>> ObserveProperty(this INotifyPropertyChanged source) =>
        Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
            handler => source.PropertyChanged += handler,
            handler => source.PropertyChanged -= handler);
}
