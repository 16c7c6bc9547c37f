/*
 * Gives the current login token and a stream of its changes.
 */
using System;

namespace DeepL.ViewModels.Account;

public interface ILoginFacade
{
    string CurrentToken { get; }

    IObservable<string> ObserveToken { get; }
}
