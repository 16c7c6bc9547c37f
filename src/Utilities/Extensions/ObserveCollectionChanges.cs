/*
 * Turns CollectionChanged events into an observable. Each subscription attaches its own handler
 * and disposing the subscription detaches it, so nothing is watched until someone subscribes.
 */
using System;
using System.Collections.Specialized;
using System.Reactive;
using System.Reactive.Linq;

namespace DeepL.Utilities.Extensions;

public static class ObserveCollectionChangesExtension
{
    public static IObservable<EventPattern<NotifyCollectionChangedEventArgs>> ObserveCollectionChanges(this INotifyCollectionChanged source) =>
        Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
            handler => source.CollectionChanged += handler,
            handler => source.CollectionChanged -= handler);
}
